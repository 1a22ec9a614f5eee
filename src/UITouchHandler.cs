/*
 * Turns touch events from a TouchHandler into four callbacks: touch down, drag, click and release.
 * A move adds its delta length to a running total. Once that total divided by Screen.width passes
 * the threshold ratio, moves are reported as drags and the end of the touch is no longer a click.
 * Initialize must run first to create the touchable component that ActivateTouch registers and
 * DeactivateTouch cleans up.
 */
using UnityEngine;

/// <summary>
/// Wrapper class for TouchHandler
/// Simply listens to provided touch functions and responds accordingly
/// </summary>
public class UITouchHandler : MonoBehaviour, ITouchable
{
    #region Class Variables
    
    [Header("Parameters")]
    // the threshold to consider a click as a drag
    [SerializeField]
    private float m_DragThresholdAsScreenWidthRatio = 0.05f;

    [SerializeField]
    private TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Lowest;

    /// <summary>
    /// Copied onto the TouchHandler only in Initialize, so changing this or m_HandleMultipleTouch
    /// later has no effect until Initialize runs again.
    /// </summary>
    [SerializeField]
    private bool m_SwallowTouches = true;
    
    // toggles to select the option to handle multi-touch in a single frame or not
    [SerializeField]
    private bool m_HandleMultipleTouch;


    public delegate void ScreenClickedDelegate(Vector2 clickedPosition);
    public delegate void ScreenDraggedDelegate(Vector2 deltaPosition);
    public delegate void ScreenTouchDownDelegate(Vector2 TouchPosition);
    public delegate void ScreenReleaseDelegate(Vector2 TouchPosition);

    public ScreenClickedDelegate m_ScreenClickeDelegate;
    public ScreenDraggedDelegate m_ScreenDraggedDelegate;
    public ScreenTouchDownDelegate m_ScreenTouchDownDelegate;
    public ScreenReleaseDelegate m_ScreenReleaseDelegate;
    
    private TouchableComponent m_TouchableComponent;
    
    private bool m_IsTouching;
    private float m_DraggedDistance;
    #endregion

    #region Monobehaviour Functions
    private void OnDestroy()
    {
        DeactivateTouch();
        m_ScreenClickeDelegate = null;
        m_ScreenDraggedDelegate = null;
        m_ScreenTouchDownDelegate = null;
        m_ScreenReleaseDelegate = null;
    }
    #endregion

    #region ITouchable Functions
    public void Initialize(bool activateImmediately = false)
    {
        // CleanUp is called on the old component, if there is one, before it is replaced.
        m_TouchableComponent.CleanUp();
        // A fresh component replaces the old one on each call; touch is registered only if
        // activateImmediately is set or ActivateTouch is called afterwards.
        m_TouchableComponent = new TouchableComponent(this, true);
        
        TouchHandler handler = m_TouchableComponent.getTouchHandler();

        handler.m_swallowsTouches = m_SwallowTouches;
        handler.m_HandleMultipleTouch = m_HandleMultipleTouch;

        if (activateImmediately)
        {
            ActivateTouch();
        }
    }

    public void ActivateTouch()
    {
        // Does nothing before Initialize has created the component.
        if (m_TouchableComponent != null)
        {
            m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
            ResetParameters();
        }
    }

    public void DeactivateTouch()
    {
        m_TouchableComponent.CleanUp();
        ResetParameters();
    }
    
    public bool OnTouchBegan(TouchEvent evt)
    {
        ResetParameters();
        m_IsTouching = true;

        m_ScreenTouchDownDelegate?.Invoke(evt.position);
        // Always returns true for every touch it receives.
        return true;
    }

    public void OnTouchMoved(TouchEvent evt)
    {
        if (m_IsTouching)
        {
            // Each move adds the length of its delta, so back-and-forth motion counts toward the
            // threshold even if the finger ends where it began; three 20 pixel moves reach 60 and
            // pass a 54 pixel threshold on the third.
            m_DraggedDistance += evt.deltaPosition.magnitude;
            if (IsDragging(m_DraggedDistance))
            {
                m_ScreenDraggedDelegate?.Invoke(evt.deltaPosition);
            }
        }
    }

    public void OnTouchEnded(TouchEvent evt)
    {
        if (m_IsTouching)
        {
            // A drag skips the click and leaves the flags set; OnTouchBegan clears them when the
            // next touch starts. The release callback fires in both cases.
            if (!IsDragging(m_DraggedDistance))
            {
                m_ScreenClickeDelegate?.Invoke(evt.position);
                ResetParameters();
            }

            m_ScreenReleaseDelegate?.Invoke(evt.position);
        }
    }
    #endregion

    #region PrivateFunctions
    private void ResetParameters()
    {
        m_IsTouching = false;
        m_DraggedDistance = 0;
    }
    
    private bool IsDragging(float currentDragDistance)
    {
        return currentDragDistance / Screen.width > m_DragThresholdAsScreenWidthRatio;
    }
    #endregion
}
