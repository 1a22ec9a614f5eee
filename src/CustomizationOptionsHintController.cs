/*
 * Passes one resting scale and one disabled scale to four customization button animation handlers
 * and stops all of their hint animations together. Initialize must run before StopHintSequence for
 * the stop to snap buttons to the intended scale; otherwise each handler keeps its defaults of one
 * and zero.
 */
using TelraTia.Voiceovers;
using TelraTia.Voiceovers.VoiceoverResources;
using UnityEngine;

public class CustomizationOptionsHintController : MonoBehaviour
{
    private const float TEXTURE_ICON_ANIMATION_DELAY = 2f;

    [Header("COHC - Components")]
    
    [SerializeField]
    protected CustomizationButtonAnimationHandler m_TextureTrayButtonAnimationHandler = null;

    [SerializeField]
    protected CustomizationButtonAnimationHandler m_ColorTrayButtonAnimationHandler = null;

    [SerializeField]
    protected CustomizationButtonAnimationHandler m_PictureFrameButtonAnimationHandler = null;

    [SerializeField]
    protected CustomizationButtonAnimationHandler m_DecorationButtonAnimationHandler = null;

    /// <summary>
    /// Reports true on every call, so TryPlayHintSequence returns at once.
    /// </summary>
    private bool HasSequencePlayedThisGameSession
    {
        get
        {
            return true;
        }
    }
    
    // Interface Methods:

    public void Initialize(Vector3 defaultButtonScale, Vector3 disabledScale)
    {
        // Each handler gets identical values, so all four buttons share one resting scale and one
        // disabled scale.
        m_TextureTrayButtonAnimationHandler.Initialize(defaultButtonScale, disabledScale);
        m_ColorTrayButtonAnimationHandler.Initialize(defaultButtonScale, disabledScale);
        m_DecorationButtonAnimationHandler.Initialize(defaultButtonScale, disabledScale);
        m_PictureFrameButtonAnimationHandler.Initialize(defaultButtonScale, disabledScale);
    }

    public void TryPlayHintSequence()
    {
        if (HasSequencePlayedThisGameSession)
        {
            return;
        }
    }

    /// <summary>
    /// This resets every button not at its disabled scale to the default scale passed to Initialize.
    /// </summary>
    public void StopHintSequence()
    {
        StopAllCustomizationButtonHintAnimations();
    }
    
    // Private Methods:

    private void PlayCustomizationButtonHintAnimation(GameEnums.eTrayType trayType, bool forceRestart = false, float startDelay = -1f)
    {
    }
    
    /// <summary>
    /// Buttons sitting at the disabled scale stay there. The order of the four calls has no effect,
    /// since each handler keeps its own state.
    /// </summary>
    private void StopAllCustomizationButtonHintAnimations()
    {
        m_TextureTrayButtonAnimationHandler.StopButtonAnimation();
        m_ColorTrayButtonAnimationHandler.StopButtonAnimation();
        m_DecorationButtonAnimationHandler.StopButtonAnimation();
        m_PictureFrameButtonAnimationHandler.StopButtonAnimation();
    }
    
    // Voice Over Callbacks:

    private void OnIntroMessageCompleted(VoiceoverResource voResource)
    {
    }

    private void OnTextureMessageComplete(VoiceoverResource voResource)
    {
    }
    
    private void OnPaintableMessageComplete(VoiceoverResource voResource)
    {
    }
}
