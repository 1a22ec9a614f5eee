/*
 * Plays a list of per-piece animations on a plant, either at once or after a delay. Each
 * AnimationData entry either tweens a PlantPiece toward an end local scale and position or swaps
 * visibility between two GameObjects. Animate goes through a Timer when there is a delay. The
 * Timer is created in Start, or lazily on the first Animate, is ticked from Update, and calls
 * OnDelayDone, which runs the same DoAnimation pass as an undelayed Animate. SnapAnimate applies
 * the same end states with zero duration, and OnDestroy unsubscribes and drops the Timer, the only
 * runtime state.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PlantAnimationNode : MonoBehaviour
{

    /// <summary>
    /// A value of zero or less makes Animate skip the timer and run DoAnimation in the same call.
    /// </summary>
    [SerializeField]
    protected float m_DelayBeforePlaying;
    [SerializeField]
    protected List<AnimationData> m_AnimationDatas;

    /// <summary>
    /// Built once by InitiateTimer from m_DelayBeforePlaying; it is null before Start and after
    /// OnDestroy, which is why Update checks it.
    /// </summary>
    protected Timer m_Timer;

    protected void Start()
    {
        InitiateTimer();
    }

    protected void OnDestroy()
    {
        // Unsubscribes OnDelayDone before dropping the reference so the timer stops calling back
        // into this component.
        m_Timer.m_OnDone -= OnDelayDone;
        m_Timer = null;
    }

    protected void Update()
    {
        if (m_Timer != null)
        {
            m_Timer.Update();
        }
    }

    public void InitiateTimer()
    {
        // This guard keeps Start and Animate from both creating a timer and subscribing
        // OnDelayDone twice, which would run the animation twice per delay.
        if (m_Timer == null)
        {
            m_Timer = new Timer(m_DelayBeforePlaying, false);
            m_Timer.m_OnDone += OnDelayDone;
            m_Timer.IsHandlingPauseManager = true;
        }
    }

    public void Animate() {
        // Example: a delay of 1.5 starts the timer and the tweens begin when it reports done,
        // while a delay of 0 tweens immediately.
        if (m_DelayBeforePlaying > 0f) {
            // Animate can be called before Start has run, so the timer is created here if needed.
            if (m_Timer == null) {
                InitiateTimer();
            }
            m_Timer.Start();
        } else {
            DoAnimation();
        }
    }

    public void SnapAnimate()
    {
        // Mirrors DoAnimation but passes a zero duration and true as the last argument, so pieces
        // are set to their end values instead of tweening; SWAPPING entries behave the same in
        // both methods.
        for (int i = 0; i < m_AnimationDatas.Count; i++)
        {
            if (m_AnimationDatas[i].PlantAnimationType == GameEnums.ePlantAnimationType.TWEENING)
            {
                if (m_AnimationDatas[i].PlantPiece != null)
                {
                    // Ease.Unset falls back to Linear, because the serialized EaseType can be set
                    // to Unset even though the field defaults to Linear.
                    Ease easeType = (m_AnimationDatas[i].EaseType == Ease.Unset) ? Ease.Linear : m_AnimationDatas[i].EaseType;
                    m_AnimationDatas[i].PlantPiece.DoScale(m_AnimationDatas[i].EndLocalScale, 0f, easeType, true);
                    m_AnimationDatas[i].PlantPiece.DoTranslate(m_AnimationDatas[i].EndLocalPosition, 0f, easeType, true);
                }
            }

            if (m_AnimationDatas[i].PlantAnimationType == GameEnums.ePlantAnimationType.SWAPPING)
            {
                if (m_AnimationDatas[i].ToShow != null)
                {
                    m_AnimationDatas[i].ToShow.SetActive(true);
                }
                if (m_AnimationDatas[i].ToHide != null)
                {
                    m_AnimationDatas[i].ToHide.SetActive(false);
                }
            }
        }
    }

    protected void DoAnimation()
    {
        // Each entry is handled by its type; a TWEENING entry without a PlantPiece and a SWAPPING
        // entry's null targets are skipped without error.
        for (int i = 0; i < m_AnimationDatas.Count; i++)
        {
            if (m_AnimationDatas[i].PlantAnimationType == GameEnums.ePlantAnimationType.TWEENING)
            {
                if (m_AnimationDatas[i].PlantPiece != null)
                {
                    Ease easeType = (m_AnimationDatas[i].EaseType == Ease.Unset) ? Ease.Linear : m_AnimationDatas[i].EaseType;
                    // The scale and position tweens start together and share the entry's Duration
                    // and ease.
                    m_AnimationDatas[i].PlantPiece.DoScale(m_AnimationDatas[i].EndLocalScale, m_AnimationDatas[i].Duration, easeType, false);
                    m_AnimationDatas[i].PlantPiece.DoTranslate(m_AnimationDatas[i].EndLocalPosition, m_AnimationDatas[i].Duration, easeType, false);
                }
            }

            if (m_AnimationDatas[i].PlantAnimationType == GameEnums.ePlantAnimationType.SWAPPING)
            {
                if (m_AnimationDatas[i].ToShow != null)
                {
                    // Show runs before hide, so if ToShow and ToHide are the same object it ends
                    // inactive.
                    m_AnimationDatas[i].ToShow.SetActive(true);
                }
                if (m_AnimationDatas[i].ToHide != null)
                {
                    m_AnimationDatas[i].ToHide.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Timer callback that runs the same pass as an undelayed Animate.
    /// </summary>
    protected void OnDelayDone()
    {
        DoAnimation();
    }

    /// <summary>
    /// One serialized animation step edited in the inspector; the loops above read only the fields
    /// that match PlantAnimationType.
    /// </summary>
    [Serializable]
    public class AnimationData
    {
        [SerializeField]
        protected PlantPiece m_PlantPiece;
        [SerializeField]
        protected GameEnums.ePlantAnimationType m_PlantAnimationType = GameEnums.ePlantAnimationType.TWEENING;

        [Header("TWEENING PARAMETERS")]
        [SerializeField]
        protected Ease m_EaseType = Ease.Linear;
        [SerializeField]
        protected Vector3 m_EndLocalPosition;
        [SerializeField]
        protected Vector3 m_EndLocalScale;
        /// <summary>
        /// Tween length used by DoAnimation; SnapAnimate ignores it and passes zero.
        /// </summary>
        [SerializeField]
        protected float m_Duration = 0.5f;

        [Header("SWAPPING PARAMETERS")]
        [SerializeField]
        protected GameObject m_ToHide;
        [SerializeField]
        protected GameObject m_ToShow;

        public PlantPiece PlantPiece { get {return m_PlantPiece;} set { m_PlantPiece = value; } }
        public GameEnums.ePlantAnimationType PlantAnimationType { get { return m_PlantAnimationType; }  set { m_PlantAnimationType = value; } }
        public Ease EaseType { get { return m_EaseType; }  set { m_EaseType = value; } }
        public Vector3 EndLocalPosition { get { return m_EndLocalPosition; }  set { m_EndLocalPosition = value; } }
        public Vector3 EndLocalScale { get { return m_EndLocalScale; }  set { m_EndLocalScale = value; } }
        public float Duration { get { return m_Duration; }  set { m_Duration = value; } }
        public GameObject ToHide { get {return m_ToHide;} set {m_ToHide = value; } }
        public GameObject ToShow { get { return m_ToShow; } set { m_ToShow = value; } }
    }
}
