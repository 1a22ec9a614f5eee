using TelraTia.Extensions;
using UnityEngine;
using DG.Tweening;
using static GameEnums;

/// <summary>
/// Process state for the toaster.
/// </summary>
public class ToasterProcessorProcessState : ContainerTransformationProcessState
{
    #region classes and enumerators

    #endregion

    #region Constants

    protected const float TOAST_MOVEMENT_DURATION = 0.25f;

    protected const float TOAST_MOVEMENT_AMOUNT = 0.3f;

    /// <summary>
    /// The down target is an absolute local position, 0.3 on X, not an offset. Up moves to −0.3 on
    /// X.
    /// </summary>
    private static readonly Vector3 TOAST_MOVEMENT_AMOUNT_DOWN = new Vector3(TOAST_MOVEMENT_AMOUNT, 0, 0);

    private static readonly Vector3 TOAST_MOVEMENT_AMOUNT_UP = new Vector3(-TOAST_MOVEMENT_AMOUNT, 0, 0);

    #endregion

    #region Protected Fields

    [SerializeField]
    protected Transform m_Handle;

    /// <summary>
    /// The toasting animation that happens during this process.
    /// </summary>
    protected Sequence m_Sequence;

    #endregion

    #region Fields

    #endregion

    #region Public Methods

    /// <summary>
    /// OnDestroy method.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        KillTweens();
    }

    /// <summary>
    /// Ends this state.
    /// </summary>
    public override void OnEnd()
    {
        base.OnEnd();
        
        // This must match the subscription in ProcessTransformation, otherwise handlers pile up
        // across runs.
        ContainerTransformationComponent t_ContainerTransfromableObject = CurrentProcessorContext.TransformationComponent as ContainerTransformationComponent;
        t_ContainerTransfromableObject.m_OnContainedObjectTransformationComplete -= OnContainedObjectTransformationComplete;
    }

    #endregion

    #region Overriden

    /// <summary>
    /// Called when the process should start the transformation.
    /// </summary>
    protected override void StartTransformation()
    {
        base.StartTransformation();

        AnimateToastsDown();
    }

    /// <summary>
    /// Called when we should process the transformation.
    /// </summary>
    protected override void ProcessTransformation()
    {
        base.ProcessTransformation();

        ContainerTransformationComponent t_ContainerTransfromationComponent = CurrentProcessorContext.TransformationComponent as ContainerTransformationComponent;
        // The handler is attached before processing, so items that finish immediately still
        // trigger steam and sound.
        t_ContainerTransfromationComponent.m_OnContainedObjectTransformationComplete += OnContainedObjectTransformationComplete;

        t_ContainerTransfromationComponent.ProcessContainerTransformation(eActionType.COOKING);

        AnimateToastsUp();
    }

    #endregion

    #region Private Functions

    /// <summary>
    /// Animates the toasts down.
    /// </summary>
    protected void AnimateToastsDown() {        
        // Kill any previous tweeners.
        KillTweens();

        // Create a new sequence.
        m_Sequence = DOTween.Sequence();

        if (CurrentProcessorContext != null && CurrentProcessorContext.ObjectsToBeTransformed != null)
        {
            for (int i = 0; i < CurrentProcessorContext.ObjectsToBeTransformed.Count; ++i)
            {
                InteractiveObject t_CurrentObjectToBeTransformed = CurrentProcessorContext.ObjectsToBeTransformed[i];
                if (t_CurrentObjectToBeTransformed != null)
                {
                    //Create a sequence of moves
                    m_Sequence.Insert(0, t_CurrentObjectToBeTransformed.transform.DOLocalMove(TOAST_MOVEMENT_AMOUNT_DOWN, TOAST_MOVEMENT_DURATION));
                }
            }
        }

        // Rotate the handle down.
        m_Sequence.Insert(0, m_Handle.DOLocalRotate(new Vector3(0, 0, -45), TOAST_MOVEMENT_DURATION, RotateMode.Fast));
    }

    /// <summary>
    /// Animates the toasts up.
    /// </summary>
    protected void AnimateToastsUp()
    {
        // Kill existing tweeners.
        KillTweens();

        // Create a new sequence.
        m_Sequence = DOTween.Sequence();

        // Create a sequence of movements upwards for each food to be transformed.
        for (int i = 0; i < CurrentProcessorContext.ObjectsToBeTransformed.Count; ++i)
        {
            // Unlike the down animation, entries are not checked for null, so a destroyed object
            // in the list would fail here.
            m_Sequence.Insert(0, CurrentProcessorContext.ObjectsToBeTransformed[i].transform.DOLocalMove(TOAST_MOVEMENT_AMOUNT_UP, TOAST_MOVEMENT_DURATION).SetEase(Ease.OutBack));
        }

        // Reset the rotatino of the handle.
        m_Handle.localEulerAngles = Vector3.zero;

        // Play the sequence.
        m_Sequence.Play();
    }

    /// <summary>
    /// Kills all relevant tweeners.
    /// </summary>
    protected void KillTweens()
    {
        if (m_Sequence != null)
        {
            m_Sequence.Kill();
            m_Sequence = null;
        }
    }

    #endregion

    #region Event Handling
    private void OnContainedObjectTransformationComplete(InteractiveObject newObject) {
        // A null new object means no replacement was produced, so no steam or sound plays.
        if (newObject != null) {            
            VisualBehaviourComponent t_visualBehaviourComponent = newObject.GetInteractiveComponent<VisualBehaviourComponent>();

            if(t_visualBehaviourComponent)
            {
                t_visualBehaviourComponent.TryPlaySteamEffect();
            }

            AudioManager.Instance.TryPlay3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_KI_Toaster");
        }
    }

    #endregion
}
