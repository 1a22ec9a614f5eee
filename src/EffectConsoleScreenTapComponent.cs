/*
 * Cycles a console screen through smoke, fire and confetti on each tap, and hides the icon swap
 * behind a brief white flash. A tap moves the index forward, then one shared timer runs twice. The
 * first run raises the white overlay's _Transparency value from 0 to 1 over WHITE_FADE_DURATION.
 * After the icon sprite is switched, the second run lowers it back to 0. CurrentEffectType exposes
 * the selected entry to other code.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Component enables switching of effects when tapped, changes icon displayed on Effects Console.
/// </summary>
public class EffectConsoleScreenTapComponent : BaseTapComponent
{
    protected const float WHITE_FADE_DURATION = 0.1f;

    protected readonly List<GameEnums.eEffectConsoleFxType> EFFECTS = new List<GameEnums.eEffectConsoleFxType>
    {
        GameEnums.eEffectConsoleFxType.SMOKE, GameEnums.eEffectConsoleFxType.FIRE, GameEnums.eEffectConsoleFxType.CONFETTI
    };

    public GameEnums.eEffectConsoleFxType CurrentEffectType { get { return EFFECTS[m_CurrentEffectIndex]; } }

    /// <summary>
    /// Every entry of EFFECTS needs a key here, or the lookup in OnFadedToWhite throws
    /// KeyNotFoundException.
    /// </summary>
    protected readonly Dictionary<GameEnums.eEffectConsoleFxType, string> EFFECT_TO_ICON_NAME = new Dictionary<GameEnums.eEffectConsoleFxType, string>
    {
        { GameEnums.eEffectConsoleFxType.SMOKE, "EffectsConsoleScreenA" }, { GameEnums.eEffectConsoleFxType.FIRE, "EffectsConsoleScreenC" }, { GameEnums.eEffectConsoleFxType.CONFETTI, "EffectsConsoleScreenB" }
    };

    [SerializeField]
    protected AlriLix m_EffectIcon;
    [SerializeField]
    protected Renderer m_WhiteRenderer;

    protected Timer m_WhiteFadeTimer = new Timer(WHITE_FADE_DURATION);

    /// <summary>
    /// Starts at 0, so the selected effect is SMOKE before any tap.
    /// </summary>
    protected int m_CurrentEffectIndex;

    protected Material m_WhiteRendererMaterialCopy;

    #region Initialization

    /// <summary>
    /// Called from PieceModel (Prefabs) or InteractiveObjectFactory
    /// </summary>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        // The material is copied and assigned back so the transparency changes affect only this
        // renderer, not every renderer sharing the original material; the copy is owned here and
        // destroyed in OnDestroy.
        m_WhiteRendererMaterialCopy = new Material(m_WhiteRenderer.sharedMaterial);
        m_WhiteRenderer.sharedMaterial = m_WhiteRendererMaterialCopy;
        // Starts fully clear so the icon is visible until the first tap.
        SetWhiteRendererTransparency(0.0f);

        m_WhiteFadeTimer.IsHandlingPauseManager = true;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_WhiteRendererMaterialCopy != null)
        {
            Destroy(m_WhiteRendererMaterialCopy);
            m_WhiteRendererMaterialCopy = null;
        }
    }

    #endregion

    protected override void Update()
    {
        base.Update();

        m_WhiteFadeTimer.Update();
    }

    #region ITappable Methods

    public override void OnTapped()
    {
        ChangeEffect();
        AudioManager.Instance.PlaySFX("BDH_Band_FXSwipe");

        base.OnTapped();
    }

    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);

        // Halts any fade in progress once the object begins pre-destruction.
        m_WhiteFadeTimer.Stop();
    }

    #endregion

    #region Effect Changing Methods

    protected void ChangeEffect()
    {
        // Wraps around: with three effects, index 2 (CONFETTI) becomes 3, which is reset to 0
        // (SMOKE).
        m_CurrentEffectIndex++;
        if (m_CurrentEffectIndex >= EFFECTS.Count)
        {
            m_CurrentEffectIndex = 0;
        }

        FadeToWhite();
    }

    #endregion

    #region Fading Methods

    protected void FadeToWhite()
    {
        // The single timer is reused for both halves of the flash, so its callbacks are swapped
        // before each start; a tap during a fade reassigns them and starts it toward white again.
        m_WhiteFadeTimer.m_OnUpdate = OnFadeUpdateToWhite;
        m_WhiteFadeTimer.m_OnDone = OnFadedToWhite;
        m_WhiteFadeTimer.Start();
    }

    protected void OnFadedToWhite()
    {
        // The sprite is swapped only at full white, so the overlay hides the change.
        m_EffectIcon.SwitchSprite(EFFECT_TO_ICON_NAME[EFFECTS[m_CurrentEffectIndex]]);

        FadeToClear();
    }

    protected void FadeToClear()
    {
        m_WhiteFadeTimer.m_OnUpdate = OnFadeUpdateToClear;
        // Clearing OnDone makes the fade back the last step of the flash.
        m_WhiteFadeTimer.m_OnDone = null;
        m_WhiteFadeTimer.Start();
    }

    protected void OnFadeUpdateToWhite()
    {
        SetWhiteRendererTransparency(m_WhiteFadeTimer.Ratio);
    }

    protected void OnFadeUpdateToClear()
    {
        // Inverts the ratio so transparency runs from 1 back to 0, e.g. a ratio of 0.25 gives
        // 0.75.
        SetWhiteRendererTransparency(1.0f - m_WhiteFadeTimer.Ratio);
    }

    protected void SetWhiteRendererTransparency(float ratio)
    {
        m_WhiteRenderer.sharedMaterial.SetFloat("_Transparency", ratio);
    }

    #endregion
}
