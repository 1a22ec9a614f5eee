/*
 * Adds a lid animation to a liquid pitcher. The first Fill slides and rotates the lid toward an
 * open anchor, and a pause-aware timer restarted on every Fill moves the lid back to rest once
 * 1.75 s pass without another fill. Stack changes stop any animations that report completion to
 * this component. Initialize must run before Fill, because it subscribes the timer and computes
 * the lid offset.
 */
using DG.Tweening;
using UnityEngine;

public class TeapotTransformationComponent : LiquidPitcherTransformationComponent
{
    protected const float STAY_OPEN_DELAY = 1.75f;
    protected const float MOVE_DURATION = 0.5f;

    [SerializeField]
    protected Transform m_Lid;

    [SerializeField]
    protected Transform m_LidOpenAnchor;

    protected StackableComponent m_StackableComponent;
    protected Sequence m_LidTween;
    /// <summary>
    /// Stays true from the first Fill until ReplaceLid, so further fills only restart the timer
    /// instead of restarting the open tween.
    /// </summary>
    protected bool m_Playing;

    protected Timer m_Timer = new Timer(STAY_OPEN_DELAY, false);

    protected Vector3 m_MoveToLoc;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        KillTween();

        m_Timer.Stop();
        m_Timer.m_OnDone -= ReplaceLid;
        m_Timer = null;
    }

    protected override void Update()
    {
        base.Update();

        m_Timer.Update();
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        m_StackableComponent = InteractiveObject.GetInteractiveComponent<StackableComponent>();

        m_StackableComponent.m_OnStackablesChanged += OnDetached;

        m_Timer.IsHandlingPauseManager = true;
        m_Timer.m_OnDone += ReplaceLid;

        // Offset between anchor and lid, taken once at start-up in the lid parent's local space and
        // then applied as local move targets.
        m_MoveToLoc = m_Lid.parent.InverseTransformVector(m_LidOpenAnchor.transform.position - m_Lid.transform.position);
    }

    public override void Fill(Color color, bool instant)
    {
        base.Fill(color, instant);

        if (!m_Playing)
        {
            m_Playing = true;

            KillTween();
            m_LidTween = DG.Tweening.DOTween.Sequence();
            // Open timeline: X and Z move over 0–0.5 s, Y moves over 0.25–0.75 s, and the world
            // rotation turns to the anchor's angles over FILL_DURATION.
            m_LidTween.Insert(0, m_Lid.DOLocalMoveX(m_MoveToLoc.x, MOVE_DURATION));
            m_LidTween.Insert(0, m_Lid.DOLocalMoveZ(m_MoveToLoc.z, MOVE_DURATION));
            m_LidTween.Insert(0.25f, m_Lid.DOLocalMoveY(m_MoveToLoc.y, MOVE_DURATION));
            m_LidTween.Insert(0, m_Lid.DORotate(m_LidOpenAnchor.eulerAngles, FILL_DURATION));
        }

        // Restarted on every fill, so the lid closes 1.75 s after the last one.
        m_Timer.Start();
    }

    protected void OnDetached()
    {
        // Runs on each stack change: every related animation loses this component's completion
        // handler and is stopped.
        for (int i = 0; i < m_TransformationDatas.Count; i++)
        {
            BaseTransformationAnimationComponent otherAnimationComponent = m_TransformationDatas[i].TransformationAnimationComponent;

            if (otherAnimationComponent != null)
            {
                otherAnimationComponent.m_OnPlayComplete -= CompleteProcessTransformation;
                otherAnimationComponent.Stop();
            }
        }
    }

    protected void ReplaceLid()
    {
        // Closing the lid also ends the fill state.
        m_IsFilling = false;
        m_IsAddingTopLayer = false;

        KillTween();

        m_LidTween = DG.Tweening.DOTween.Sequence();
        // Close timeline: Y drops first over 0–0.5 s, then X and Z return over 0.25–0.75 s. The
        // rest pose is taken as local position and rotation zero.
        m_LidTween.Insert(0, m_Lid.DOLocalMoveY(0, MOVE_DURATION));
        m_LidTween.Insert(0.25f, m_Lid.DOLocalMoveX(0, MOVE_DURATION));
        m_LidTween.Insert(0.25f, m_Lid.DOLocalMoveZ(0, MOVE_DURATION));
        m_LidTween.Insert(0, m_Lid.DOLocalRotate(Vector3.zero, FILL_DURATION));

        m_Playing = false;
    }

    protected void KillTween()
    {
        if (m_LidTween != null)
        {
            m_LidTween.Kill();
            m_LidTween = null;
        }
    }
}
