/*
 * Shows a bobbing arrow over an anchor. Init reads the device feature tier and the optional
 * per-prefab override values. PlayHintAnimation then reveals the animation container, can scale it
 * by camera distance and, on MID tier or above, loops it up and down with a DOTween sequence.
 * StopHintAnimation kills the sequence, recenters and hides the container; it runs before every
 * play, on CleanUp and on destroy.
 */
using TelraTia.Extensions;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A class that holds all of the shared functionality/data between all the Arrow Hint prefabs
/// </summary>
public class BaseArrowHint : MonoBehaviour
{
    #region Constants
    protected const float DEFAULT_HINT_ANIMATION_Y_AMPLITUDE = 0.2f;
    protected const float DEFAULT_HINT_ANIMATION_DURATION_PER_LOOP = 1.5f;
    protected static readonly Vector3 DEFAULT_HINT_OFFSET = new Vector3(0, 1.5f, 0);
    /// <summary>
    /// Name of the field that the ConditionalShow attributes key on for the override fields below.
    /// </summary>
    protected const string CONDITION_STRING = "m_OverrideHintAnimation";
    #endregion

    #region Inspector Fields
    /// <summary>
    /// Scale per unit of camera distance, used only when m_ScaleWithCameraDistance is on.
    /// </summary>
    [SerializeField]
    protected float m_ScaleRatio = 0;

    [SerializeField]
    protected bool m_ScaleWithCameraDistance = false;

    [SerializeField]
    protected bool m_OverrideHintAnimation = false;

    [SerializeField]
    [Header("Base Arrow Hint - Components")]
    protected Transform m_AnimationContainer = null;

    [SerializeField]
    [ConditionalShow(CONDITION_STRING)]
    protected Vector3 m_Override_Hint_Offset = new Vector3(0, 1.5f, 0);

    [ConditionalShow(CONDITION_STRING)]
    [SerializeField]
    protected float m_Override_Hint_Y_Amplitude = 0.2f;

    [SerializeField]
    [ConditionalShow(CONDITION_STRING)]
    protected float m_Override_Hint_Animation_Duration = 1.5f;
    #endregion

    #region Private Fields
    protected Sequence m_HintAnimationSequence = null;

    protected float m_HintAnimationYAmplitude = DEFAULT_HINT_ANIMATION_Y_AMPLITUDE;
    protected float m_HintAnimationDurationPerLoop = DEFAULT_HINT_ANIMATION_DURATION_PER_LOOP;

    protected bool m_IsHintPlaying = false;

    /// <summary>
    /// Read once in Init; below MID the hint is shown without movement.
    /// </summary>
    protected BDHTierSystemService.eFeatureStatus m_FeatureStatus;
    #endregion
    
    #region Public Properties
    public bool IsHintPlaying
    {
        get
        {
            return m_IsHintPlaying;
        }
    }
    #endregion

    #region Public Methods
    #region MonoBehaviour Callbacks
    protected virtual void OnDestroy()
    {
        StopHintAnimation();
    }
    #endregion
    
    public void Init()
    {
        m_FeatureStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.PERFORMANCE_HEAVY_GAMEPLAY_ELEMENTS);

        if (m_OverrideHintAnimation)
        {
            m_HintAnimationYAmplitude = m_Override_Hint_Y_Amplitude;
            m_HintAnimationDurationPerLoop = m_Override_Hint_Animation_Duration;
        }
    }

    public void CleanUp()
    {
        StopHintAnimation();
    }

    public void PlayHintAnimation()
    {
        StopHintAnimation();
        OverrideScale(m_ScaleRatio);

        m_AnimationContainer.gameObject.SetActive(true);

        Vector3 startingPosition = m_AnimationContainer.transform.localPosition;
        // Starts at the top of the bob: the tween moves down to minus the amplitude over half the
        // loop duration and yoyos forever. With 0.2 and 1.5 it goes from +0.2 to -0.2 in 0.75 s
        // and back in 0.75 s.
        startingPosition.y = m_HintAnimationYAmplitude;

        m_AnimationContainer.transform.localPosition = startingPosition;

        if (m_FeatureStatus >= BDHTierSystemService.eFeatureStatus.MID)
        {
            m_HintAnimationSequence = DOTween.Sequence();
            m_HintAnimationSequence.Append(m_AnimationContainer.DOLocalMoveY(m_HintAnimationYAmplitude * -1, m_HintAnimationDurationPerLoop / 2).SetEase(Ease.Linear));
            m_HintAnimationSequence.SetLoops(-1, LoopType.Yoyo);
        }

        m_IsHintPlaying = true;
    } 
    
    public void StopHintAnimation()
    {
        if (m_HintAnimationSequence != null)
        {
            m_HintAnimationSequence.Kill(false);
            m_HintAnimationSequence = null;
        }

        if (m_AnimationContainer != null)
        {
            // Resets the container to its origin and hides it, so the next play starts from a
            // known state.
            m_AnimationContainer.transform.localPosition = Vector3.zero;
            m_AnimationContainer.gameObject.SetActive(false);
        }

        m_IsHintPlaying = false;
    }

    protected void OverrideScale(float scaleRatio)
    {
        if (m_AnimationContainer != null && m_ScaleWithCameraDistance && !GameServices.IsInstanceNull)
        {
            float distanceToCamera = GameServices.Instance.CameraInteractiveObjectService.GetInwardDistanceToPosition(m_AnimationContainer.transform.position);

            // Scale grows linearly with distance; e.g. a ratio of 0.1 at distance 20 gives a
            // uniform scale of 2.
            Vector3 relativeScale = (Vector3.one * scaleRatio) * distanceToCamera;
            m_AnimationContainer.localScale = relativeScale;
        }
    }
    #endregion
}
