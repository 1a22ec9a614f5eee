/*
 * A push button that plays a stage effect for as long as it is held. Drag begin moves the button
 * to the tap anchor and starts the effect type chosen on the console screen. Drag end moves the
 * button back and stops the effect. m_CurrentEffect records which controller is running, so
 * StopEffect only has to stop that one before resetting the field to NONE.
 */
using DG.Tweening;
using UnityEngine;

public class EffectConsolePlayEffectComponent : BaseInteractiveComponent
{
    #region Constants

    protected const float BUTTON_MOVEMENT_DURATION = 0.05f;

    #endregion

    #region Serializable Variables

    [SerializeField]
    protected EffectConsoleScreenTapComponent m_ScreenComponent;

    [SerializeField]
    protected Transform m_ButtonTransform;

    [SerializeField]
    protected Transform m_NormalAnchor;

    [SerializeField]
    protected Transform m_TapAnchor;

    [SerializeField]
    protected StageSmokeEffectController m_SmokeController;

    [SerializeField]
    protected StageFireEffectController m_FireController;

    [SerializeField]
    protected StageConfettiEffectController m_ConfettiController;

    #endregion

    #region Member Variables

    protected GameEnums.eEffectConsoleFxType m_CurrentEffect;

    protected Tweener m_ButtonTweener;

    #endregion

    #region Life Cycle

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_ButtonTweener != null)
        {
            m_ButtonTweener.Kill();
            m_ButtonTweener = null;
        }
    }

    #endregion

    #region Inherited Actions

    /// <summary>
    /// Drag begin and drag end act as press and release. The tween is killed before the new one
    /// starts so the two moves never overlap.
    /// </summary>
    public override void OnDragBegin()
    {
        base.OnDragBegin();

        if (m_ButtonTweener != null)
        {
            m_ButtonTweener.Kill();
        }
        m_ButtonTweener = m_ButtonTransform.DOMove(m_TapAnchor.position, BUTTON_MOVEMENT_DURATION).SetEase(Ease.Linear);

        StartEffect();
    }

    public override void OnDragEnd()
    {
        base.OnDragEnd();

        if (m_ButtonTweener != null)
        {
            m_ButtonTweener.Kill();
        }
        m_ButtonTweener = m_ButtonTransform.DOMove(m_NormalAnchor.position, BUTTON_MOVEMENT_DURATION).SetEase(Ease.Linear);

        StopEffect();
    }

    #endregion

    #region Helper Functions

    protected void StartEffect()
    {
        GameEnums.eEffectConsoleFxType desiredEffect = m_ScreenComponent.CurrentEffectType;
        // After a release m_CurrentEffect is NONE, so a new press starts the chosen effect. If the
        // screen itself reports NONE, the values match and nothing starts.
        if (desiredEffect != m_CurrentEffect)
        {
            // The running effect is stopped before switching, so only one controller plays at a
            // time.
            StopEffect();
            m_CurrentEffect = desiredEffect;
            // A value with no case here still becomes m_CurrentEffect, but no controller is
            // started for it.
            switch (desiredEffect)
            {
                case GameEnums.eEffectConsoleFxType.SMOKE:
                    m_SmokeController.StartEffect();
                    m_FireController.StopEffect();
                    m_ConfettiController.StopEffect();
                    break;
                case GameEnums.eEffectConsoleFxType.FIRE:
                    m_SmokeController.StopEffect();
                    m_FireController.StartEffect();
                    m_ConfettiController.StopEffect();
                    break;
                case GameEnums.eEffectConsoleFxType.CONFETTI:
                    m_SmokeController.StopEffect();
                    m_FireController.StopEffect();
                    m_ConfettiController.StartEffect();
                    break;
            }
        }
    }

    /// <summary>
    /// Resetting to NONE is what lets the next press restart the same effect type.
    /// </summary>
    protected void StopEffect()
    {
        switch (m_CurrentEffect)
        {
            case GameEnums.eEffectConsoleFxType.SMOKE:
                m_SmokeController.StopEffect();
                break;
            case GameEnums.eEffectConsoleFxType.FIRE:
                m_FireController.StopEffect();
                break;
            case GameEnums.eEffectConsoleFxType.CONFETTI:
                m_ConfettiController.StopEffect();
                break;
        }
        m_CurrentEffect = GameEnums.eEffectConsoleFxType.NONE;
    }

    #endregion
}
