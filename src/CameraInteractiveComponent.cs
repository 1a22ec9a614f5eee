/*
 * Passes touches on this object's collider to the camera interactive object service. Initialize
 * registers a new TouchableComponent with the configured priority and multi-touch setting, and
 * with touch swallowing turned off. OnDestroy cleans that component up. OnTouchBegan always
 * returns true.
 */
using UnityEngine;

/// <summary>
/// Camera interactive component.
/// </summary>
[RequireComponent (typeof(Collider))]
public class CameraInteractiveComponent : BaseInteractiveComponent, ITouchable
{
    protected TouchableComponent m_TouchableComponent;
    /// <summary>
    /// Subclasses can change these defaults before Initialize runs, because RegisterTouchComponent
    /// reads them when it registers the handler.
    /// </summary>
    protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.High;
    protected bool m_HandleMultipleTouch = true;
        
    protected override void OnDestroy ()
    {
        base.OnDestroy ();
            
        m_TouchableComponent.CleanUp ();
    }
        
    /// <summary>
    /// Initializes the component.
    /// </summary>
    public override void Initialize (InteractiveObject interactiveObject)
    {
        base.Initialize (interactiveObject);
            
        RegisterTouchComponent ();
    }
    
    protected void RegisterTouchComponent ()
    {
        m_TouchableComponent.CleanUp ();
        m_TouchableComponent = new TouchableComponent (this, true);
        m_TouchableComponent.RegisterTouchComponent (m_TouchPriority);
        m_TouchableComponent.getTouchHandler ().m_swallowsTouches = false;
        m_TouchableComponent.getTouchHandler ().m_HandleMultipleTouch = m_HandleMultipleTouch;
    }
    
    #region ITouchable implementation
        
    public virtual bool OnTouchBegan (TouchEvent evt)
    {
        GameServices.Instance.CameraInteractiveObjectService.OnTouchBegan (evt);
            
        return true;
    }
        
    public virtual void OnTouchMoved (TouchEvent evt)
    {
        GameServices.Instance.CameraInteractiveObjectService.OnTouchMoved (evt);
    }
        
    public virtual void OnTouchEnded (TouchEvent evt)
    {
        // Only the ended handler checks that the services instance and camera service exist, so a
        // touch that ends after they are gone is ignored here.
        if (!GameServices.IsInstanceNull && GameServices.Instance.CameraInteractiveObjectService != null) {
            GameServices.Instance.CameraInteractiveObjectService.OnTouchEnded (evt);
        }
    }
        
    #endregion
}
