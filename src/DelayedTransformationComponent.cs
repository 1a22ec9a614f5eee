/// <summary>
/// Allow to delay the transformation which happens after a certain amount of time.
/// </summary>
public class DelayedTransformationComponent : TransformationComponent
{
    /// <summary>
    /// Half a second of blocked transformations after dependencies initialize.
    /// </summary>
    private const float DEFAULT_DELAY = 0.5f;

    [UnityEngine.SerializeField]
    private float m_Delay = DEFAULT_DELAY;

    /* This boolean has to be in conjonction with IsTransformationPossible method cause this script shouldn't block 
     * the transformation process but just manage the delay. */
    private bool m_IsInteractable = true;

    /// <summary>
    /// Delay id returned by the DelayManagerService.
    /// </summary>
    private int m_DelayCallID = -1;

    #region Inheritance Methods
    /// <summary>
    /// <see cref="InteractiveComponentBase.InitializeDependencies"/>
    /// </summary>
    public override void InitializeDependencies()
    {
        base.InitializeDependencies();
        // Blocks interaction first, so the item is locked from initialization until the timer runs
        // out.
        DisableInteraction();
        // The id is kept so pre-destruction can cancel the pending callback.
        m_DelayCallID = DelayCall.BySeconds(m_Delay, EnableInteraction);
    }

    /// <summary>
    /// <see cref="InteractiveComponentBase.StartPreDestruction(bool)"/>
    /// </summary>
    /// <param name="detachGameplayDependencies"></param>
    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);
        // Cancels first so the callback cannot fire on a destroyed component. Interaction is then
        // turned back on, leaving the component interactable.
        DelayCall.CancelWithID(m_DelayCallID);
        EnableInteraction();
    }

    /// <summary>
    /// Override the bool to be shortcut if the interaction is not enabled.
    /// </summary>
    /// <param name="otherTransformationComponent"><see cref="TransformationComponent.IsTransformationPossible(TransformationComponent, GameEnums.eActionType, bool) otherTransformationComponent"/></param>
    /// <param name="actionType"><see cref="TransformationComponent.IsTransformationPossible(TransformationComponent, GameEnums.eActionType, bool) actionType"/></param>
    /// <param name="isReflectedCheck"><see cref="TransformationComponent.IsTransformationPossible(TransformationComponent, GameEnums.eActionType, bool) isReflectedCheck"/></param>
    /// <returns>true if the transformation can be performed</returns>
    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
    {
        // Short-circuits while the delay runs; after that the base rules decide.
        return m_IsInteractable && base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck);
    }
    #endregion Inheritance Methods

    #region Utils
    /// <summary>
    /// <see cref="DelayCall.DelayedDelegate"/>
    /// </summary>
    private void EnableInteraction()
    {
        m_IsInteractable = true;
        // -1 marks that no delayed call is pending.
        m_DelayCallID = -1;
    }

    /// <summary>
    /// Called when the script is initialized.
    /// </summary>
    private void DisableInteraction()
    {
        m_IsInteractable = false;
    }
    #endregion Utils
}
