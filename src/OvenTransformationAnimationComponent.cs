using UnityEngine;

/// <summary>
/// Transformation animation type that cooks its content in an oven for a set time.
/// </summary>
public class OvenTransformationAnimationComponent : BaseTransformationAnimationComponent
{
    #region Constants
    protected const float DEFAULT_PROCESSING_TIME = 2.5f;
    #endregion

    #region Inspector data
    [Header("OTAC - Parameters")]
    [SerializeField] private float m_CookingTime = DEFAULT_PROCESSING_TIME;
    #endregion

    #region Inspector components
    [SerializeField] private ParticleSystem m_CookingParticles = null;
    [SerializeField] private Renderer m_OvenInsideRenderer = null;
    #endregion

    #region Cache values
    protected Material m_CachedMaterial = null;
    #endregion

    private bool m_IsPlaying = false;

    #region Flow
    /// <summary>
    /// Awake.
    /// </summary>
    private void Awake()
    {
        // Each instance gets its own copy of the material, so changes to the oven interior do not
        // touch the shared asset. OnDestroy frees this copy.
        m_CachedMaterial = new Material(m_OvenInsideRenderer.sharedMaterial);
        m_OvenInsideRenderer.sharedMaterial = m_CachedMaterial;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_CachedMaterial != null)
        {
            Destroy(m_CachedMaterial);
            m_CachedMaterial = null;
        }
    }
    #endregion

    #region Core
    /// <summary>
    /// Proceeds to transformation animation, completing it once the cooking time has elapsed.
    /// </summary>
    /// <param name="currentData">Data for the current transformation.</param>
    /// <param name="playingTransformComponent">Transformation which is actually playing the animation.</param>
    public override void Play(TransformationAnimationData currentData, TransformationComponent playingTransformComponent)
    {
        // Base play.
        base.Play(currentData, playingTransformComponent);

        // This guard stops a replay during cooking from scheduling a second delayed completion.
        // The timer is not restarted either.
        if (!m_IsPlaying)
        {
            m_IsPlaying = true;
            DelayCall.BySeconds(m_CookingTime, CompleteSequence);
        }
    }
    #endregion

    #region Getters
    public override float GetSequenceLength()
    {
        return m_CookingTime;
    }
    #endregion

    protected override void CompleteSequence()
    {
        // The flag is cleared before base completion, so a Play triggered from completion
        // listeners can start a new cook.
        m_IsPlaying = false;
        base.CompleteSequence();
    }
}
