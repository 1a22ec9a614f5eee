/*
 * Ties a tap-opened object's open and closed states to an activity button visual, switching the
 * visual on when opened and off when closed.
 */
using UnityEngine;

/// <summary>
/// Component for opening and closing an activity button upon tap
/// </summary>
public class TapOpenActivityButtonComponent : BaseTapOpenComponent
{
    #region Fields

    [Header("Tap Open Activity Button Component - Components")]
    [SerializeField]
    protected ActivityButtonVisualHandler m_ActivityButtonVisualHandler;

    #endregion

    #region Public Methods

    public override void Initialize(InteractiveObject interactiveObject)
    {
        // The visual handler is set up before base initialization runs, and it is cleaned up only
        // after base pre-destruction has finished.
        m_ActivityButtonVisualHandler.Initialize(true);

        base.Initialize(interactiveObject);
    }

    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);

        m_ActivityButtonVisualHandler.CleanUp();
    }

    #endregion

    #region Protected Methods

    protected override void Open(bool snap)
    {
        // Base opening runs first, and snap is not passed on to the handler.
        base.Open(snap);

        m_ActivityButtonVisualHandler.SetOnStatus(true);
    }

    protected override void Close(bool snap)
    {
        base.Close(snap);

        m_ActivityButtonVisualHandler.SetOnStatus(false);
    }

    #endregion
}
