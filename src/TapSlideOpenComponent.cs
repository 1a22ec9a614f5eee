/*
 * Animates an object between closed and opened poses with DOTween. It moves a visual container
 * between two local positions and, when enabled, also rotates it and raises a drawer base. Open
 * and Close either snap straight to the target pose or build a sequence, and both paths raise the
 * opened or closed callback so listeners can track completion. Any running sequence is killed
 * before a new one starts. Initialize fills derived values the open and close paths read, and
 * InitializationIntegrityCheck reports missing references.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;

//**********************************************************************
public class TapSlideOpenComponent : BaseTapOpenComponent
{
    #region VARIABLES

    //------------------------------------------------------------------
    protected const float DRAWER_RAISE_DURATION = 0.5f;
    /// <summary>
    /// Drawer tween lengths are fixed in seconds, independent of m_AnimationDuration; the two
    /// factors scale m_AnimationDuration to place tweens within the opening sequence.
    /// </summary>
    protected const float DRAWER_LOWER_DURATION = 0.35f;
    protected const float ROTATION_DELAY_FACTOR = 0.5f;
    protected const float DRAWER_RAISE_DELAY_FACTOR = 0.45f;

    //References
    [Header("Tap Slide Open - Components")]

    [SerializeField]
    protected Transform m_VisualContainer = null;
    /// <summary>
    /// When true, the container also rotates between the closed and opened euler angles.
    /// </summary>
    [SerializeField]
    [Space]
    protected bool m_RotateOnOpened = false;

    //------------------------------------------------------------------

    //Properties
    [Header("TSO - Drawer Parameters")]

    [FormerlySerializedAs("m_HasDrawers")]
    [SerializeField]
    protected bool m_HasAnimatedDrawers = false;
    /// <summary>
    /// The drawer fields are read only when m_HasAnimatedDrawers is true.
    /// </summary>
    [Header("TSO - Drawer Components")]
    [Tooltip("This transform should be the transform of the surface, not just the mesh.")]
    [SerializeField]
    protected Transform m_DrawerBaseTransform = null;

    //------------------------------------------------------------------
    protected Sequence m_AnimationSequence = null;

    [Header("Tap Slide Open - Properties")]
    [SerializeField]
    protected Vector3 m_OpenedLocalPosition = Vector3.zero;
    [SerializeField]
    protected Vector3 m_ClosedLocalPosition = Vector3.zero;
    [SerializeField]
    protected float m_AnimationDuration = 1f;
    /// <summary>
    /// A negative value means use m_AnimationDuration: Initialize turns -1 with a 0.8 opening
    /// duration into 0.8.
    /// </summary>
    [SerializeField]
    protected float m_ClosingAnimationDuration = -1f;
    [SerializeField]
    protected Vector3 m_OpenedLocalEulerAngles = Vector3.zero;
    [SerializeField]
    protected Vector3 m_ClosedLocalEulerAngles = Vector3.zero;

    [SerializeField]
    protected Vector3 m_DrawerRaiseLocalOffset = Vector3.zero;

    /// <summary>
    /// Set in Initialize when drawers are animated: the base's local position at that moment, and
    /// that position plus the raise offset, e.g. (0, 0, 0) plus (0, 0.2, 0) gives (0, 0.2, 0).
    /// </summary>
    protected Vector3 m_InitialDrawerBaseLocalPosition = Vector3.zero;
    protected Vector3 m_DrawerBaseMoveDestination = Vector3.zero;

    #endregion

    //------------------------------------------------------------------
    public float AnimationDuration { get { return m_AnimationDuration; } }

    //------------------------------------------------------------------
    public override void Initialize(InteractiveObject interactiveObject)
    {
        if (m_ClosingAnimationDuration < 0f)
        {
            m_ClosingAnimationDuration = m_AnimationDuration;
        }

        if (m_HasAnimatedDrawers)
        {
            m_InitialDrawerBaseLocalPosition         = m_DrawerBaseTransform.localPosition;
            m_DrawerBaseMoveDestination     = m_DrawerBaseTransform.localPosition + m_DrawerRaiseLocalOffset;
        }

        base.Initialize(interactiveObject);
    }

    //------------------------------------------------------------------
    public override void Close()
    {
        // The public close without arguments always animates.
        Close(false);
    }

    //------------------------------------------------------------------
    protected override void Open(bool snap)
    {
        base.Open(snap);

        // Stopped first so an earlier sequence cannot keep tweening the same transforms.
        StopAnimation();

        if (snap)
        {
            m_VisualContainer.localPosition = m_OpenedLocalPosition;

            if (m_RotateOnOpened)
            {
                m_VisualContainer.localEulerAngles = m_OpenedLocalEulerAngles;
            }

            if (m_HasAnimatedDrawers)
            {
                m_DrawerBaseTransform.localPosition = m_DrawerBaseMoveDestination;
            }

            // A snap raises the opened callback at once, inside this call.
            TriggerOpenedCallback();
        }
        else
        {
            m_AnimationSequence = DOTween.Sequence();
            m_AnimationSequence.Append(m_VisualContainer.DOLocalMove(m_OpenedLocalPosition, m_AnimationDuration));

            if (m_RotateOnOpened)
            {
                // Rotation starts halfway and takes the other half, ending with the move: a 1 s
                // duration rotates from 0.5 s to 1 s.
                float timePosition = m_AnimationDuration * ROTATION_DELAY_FACTOR;
                float tweenDuration = m_AnimationDuration * ROTATION_DELAY_FACTOR;
                m_AnimationSequence.Insert(timePosition, m_VisualContainer.DOLocalRotate(m_OpenedLocalEulerAngles, tweenDuration, RotateMode.Fast));
            }

            if (m_HasAnimatedDrawers)
            {
                // With drawers, the opened callback fires when the drawer starts rising, not when
                // the sequence ends: with 1 s it fires at 0.45 s, and the drawer finishes at 0.95
                // s.
                float timePosition = m_AnimationDuration * DRAWER_RAISE_DELAY_FACTOR;
                m_AnimationSequence.InsertCallback(timePosition, TriggerOpenedCallback);
                m_AnimationSequence.Insert(timePosition, m_DrawerBaseTransform.DOLocalMove(m_DrawerBaseMoveDestination, DRAWER_RAISE_DURATION));
            }
            else
            {
                // Without drawers, completion waits for the whole sequence.
                m_AnimationSequence.OnComplete(TriggerOpenedCallback);
            }
        }
    }

    //------------------------------------------------------------------
    protected override void Close(bool snap)
    {
        base.Close(snap);

        StopAnimation();

        if (snap)
        {
            m_VisualContainer.localPosition = m_ClosedLocalPosition;

            if (m_RotateOnOpened)
            {
                m_VisualContainer.localEulerAngles = m_ClosedLocalEulerAngles;
            }

            if (m_HasAnimatedDrawers)
            {
                m_DrawerBaseTransform.localPosition = m_InitialDrawerBaseLocalPosition;
            }

            TriggerClosedCallback();
        }
        else
        {
            m_AnimationSequence = DOTween.Sequence();
            m_AnimationSequence.Append(m_VisualContainer.DOLocalMove(m_ClosedLocalPosition, m_ClosingAnimationDuration));

            if (m_RotateOnOpened)
            {
                float tweenDuration = m_ClosingAnimationDuration * ROTATION_DELAY_FACTOR;
                // Join starts the rotation together with the closing move rather than after it,
                // lasting half the closing duration; the drawer lowers alongside as well in 0.35
                // s.
                m_AnimationSequence.Join(m_VisualContainer.DOLocalRotate(m_ClosedLocalEulerAngles, tweenDuration, RotateMode.Fast));
            }

            if (m_HasAnimatedDrawers)
            {
                m_AnimationSequence.Join(m_DrawerBaseTransform.DOLocalMove(m_InitialDrawerBaseLocalPosition, DRAWER_LOWER_DURATION));
            }

            // The closed callback always waits for the sequence to end, unlike opening with
            // drawers.
            m_AnimationSequence.OnComplete(TriggerClosedCallback);
        }
    }

    //------------------------------------------------------------------
    protected override void StopAnimation()
    {
        base.StopAnimation();

        if (m_AnimationSequence != null)
        {
            // Killing without completing means the old sequence's completion callback does not
            // run.
            m_AnimationSequence.Kill(false);
            m_AnimationSequence = null;
        }
    }

    //------------------------------------------------------------------
    override public void InitializationIntegrityCheck(bool isExecutingOffline)
    {
        base.InitializationIntegrityCheck(isExecutingOffline);

        if (m_VisualContainer == null)
        {
            // These checks only log, and the component keeps running.
            Debug.LogErrorFormat("[Tap Component Error] The component {0} of {1} has missing references.", this.name, this.GetDebugParentName());
        }

        if (m_HasAnimatedDrawers && m_DrawerBaseTransform == null)
        {
            Debug.LogErrorFormat("[Tap Component Error] The component {0} of {1} has drawer, but has missing drawer reference(s).", this.name, this.GetDebugParentName());
        }
    }
}
