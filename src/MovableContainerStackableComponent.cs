/*
 * Container whose ability to receive items follows the open state of the tap-open component found
 * at initialization. While that component is opened or opening, the container receives items. The
 * reference is cleared on pre-destruction and on destroy, after which the receiving flag is no
 * longer overridden.
 */
using UnityEngine;

public class MovableContainerStackableComponent : StackableComponent
{

    #region Private variables
    //--------------------------------------------------
    protected BaseTapOpenComponent m_TapOpenComponent;
    //--------------------------------------------------
    #endregion

	#region Unity methods
	//--------------------------------------------------
	protected override void OnDestroy()
    {
        base.OnDestroy();
        // Dropped here as well as in StartPreDestruction, so neither teardown path leaves the
        // reference set.
        m_TapOpenComponent = null;
    }
    //--------------------------------------------------
    #endregion

    #region Initialization/Destruction methods
    //--------------------------------------------------
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        // Keep a reference to a BaseTapOpenComponent for basic interactions
        m_TapOpenComponent = interactiveObject.GetInteractiveComponent<BaseTapOpenComponent>();
    }

    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);
        m_TapOpenComponent = null;
    }
    //--------------------------------------------------
    #endregion

    #region BaseStackable methods
    //--------------------------------------------------
    protected override void OnReceivingItemStatusChanged()
    {
        // Reapply the change of MovableContainer depending on the BaseTapOpenComponent open state
        if (m_TapOpenComponent != null)
        {
            // Overrides whatever value was set before this call, and the base then reacts to the
            // final value. Without a tap-open component, the value is left as it was.
            if (m_TapOpenComponent.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.OPENED || 
                m_TapOpenComponent.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.OPENING)
            {
                m_IsReceivingItem = true;
            }
            else
            {
                m_IsReceivingItem = false;
            }
        }

        base.OnReceivingItemStatusChanged();
    }
    //--------------------------------------------------
    #endregion
}
