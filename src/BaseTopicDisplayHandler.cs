/*
 * Shows one conversation topic as an icon on a background that scales in from zero and back out,
 * and reports taps on it. Initialize wires a tap callback to the button and hides the visuals,
 * then Show swaps the icon sprite for the topic and grows the container. The button is turned on
 * only when the show animation completes. Hide shrinks the container and turns the renderers off
 * when it reaches zero. Show and Hide share one DOTween sequence, and each kills the running one
 * first, so only the latest animation runs.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class BaseTopicDisplayHandler : MonoBehaviour
{
    /// <summary>
    /// Hidden scale. ProcessInitialization starts the container here and the hide animation ends
    /// here.
    /// </summary>
    protected static readonly Vector3 CONTAINER_MIN_SCALE = Vector3.zero;
    protected static readonly Vector3 CONTAINER_MAX_SCALE = Vector3.one;

    /// <summary>
    /// Show grows the container over 0.35 s and hide shrinks it over 0.15 s. A hide that interrupts
    /// a show still takes the full 0.15 s from whatever scale was reached.
    /// </summary>
    protected const float SHOW_ANIMATION_DURATION = 0.35f;
    protected const float HIDE_ANIMATION_DURATION = 0.15f;

    /// <summary>
    /// Maps each topic to an icon sprite name. A topic missing from this map leaves the previous
    /// sprite on screen (see UpdateTopicIconDisplay).
    /// </summary>
    protected static readonly Dictionary<GameEnums.eConversationTopicType, string> TOPICS_ICON_DICTIONARY =
        new Dictionary<GameEnums.eConversationTopicType, string>()
    {
        {GameEnums.eConversationTopicType.AMBULANCE, "Convo_Icons_Ambulance"},
        {GameEnums.eConversationTopicType.BALLERINA, "Convo_Icons_Ballerina"},
        {GameEnums.eConversationTopicType.BALLOONS, "Convo_Icons_Balloons"},
        {GameEnums.eConversationTopicType.BASSGUITAR, "Convo_Icons_Bassguitar"},
        {GameEnums.eConversationTopicType.BIKE, "Convo_Icons_Bike"},
        {GameEnums.eConversationTopicType.BLENDER, "Convo_Icons_Blender"},
        {GameEnums.eConversationTopicType.BLISSACAT, "Convo_Icons_Blissacat"},
        {GameEnums.eConversationTopicType.BOUQUET, "Convo_Icons_Bouquet"},
        {GameEnums.eConversationTopicType.CAMPER, "Convo_Icons_Camper"},
        {GameEnums.eConversationTopicType.CUPCAKE, "Convo_Icons_Cupcake"},
        {GameEnums.eConversationTopicType.CUSHION, "Convo_Icons_Cushion"},
        {GameEnums.eConversationTopicType.DIAMOND, "Convo_Icons_Diamond"},
        {GameEnums.eConversationTopicType.DISKJOCKEY, "Convo_Icons_Diskjockey"},
        {GameEnums.eConversationTopicType.DONUT, "Convo_Icons_Donut"},
        {GameEnums.eConversationTopicType.ELECTRICGUITAR, "Convo_Icons_Electricguitar"},
        {GameEnums.eConversationTopicType.GIFT, "Convo_Icons_Gift"},
        {GameEnums.eConversationTopicType.GLASSES, "Convo_Icons_Glasses"},
        {GameEnums.eConversationTopicType.GLOBE, "Convo_Icons_Globe"},
        {GameEnums.eConversationTopicType.HANDS, "Convo_Icons_Hands"},
        {GameEnums.eConversationTopicType.HEADPHONES, "Convo_Icons_Headphones"},
        {GameEnums.eConversationTopicType.HOUSE, "Convo_Icons_House"},
        {GameEnums.eConversationTopicType.LOVE, "Convo_Icons_Love"},
        {GameEnums.eConversationTopicType.MAP, "Convo_Icons_Map"},
        {GameEnums.eConversationTopicType.MEDICAL, "Convo_Icons_Medical"},
        {GameEnums.eConversationTopicType.MUSICNOTE, "Convo_Icons_Musicnote"},
        {GameEnums.eConversationTopicType.MUSICSHEET, "Convo_Icons_Musicsheet"},
        {GameEnums.eConversationTopicType.PAINT, "Convo_Icons_Paint"},
        {GameEnums.eConversationTopicType.PENCILS, "Convo_Icons_Pencils"},
        {GameEnums.eConversationTopicType.PLANE, "Convo_Icons_Plane"},
        {GameEnums.eConversationTopicType.PUPPY, "Convo_Icons_Puppy"},
        {GameEnums.eConversationTopicType.ROLLINGPIN, "Convo_Icons_Rollingpin"},
        {GameEnums.eConversationTopicType.SHARPIE, "Convo_Icons_Sharpie"},
        {GameEnums.eConversationTopicType.SHOES, "Convo_Icons_Shoes"},
        {GameEnums.eConversationTopicType.SKATEBOARD, "Convo_Icons_Skateboard"},
        {GameEnums.eConversationTopicType.SOCCER, "Convo_Icons_Soccer"},
        {GameEnums.eConversationTopicType.SPEAKER, "Convo_Icons_Speaker"},
        {GameEnums.eConversationTopicType.STARS, "Convo_Icons_Star"},
        {GameEnums.eConversationTopicType.SUITCASE, "Convo_Icons_Suitcase"},
        {GameEnums.eConversationTopicType.TROPHY, "Convo_Icons_Trophy"},
        {GameEnums.eConversationTopicType.VETPURSE, "Convo_Icons_Vetpurse"},
        {GameEnums.eConversationTopicType.WAND, "Convo_Icons_Wand"},
        {GameEnums.eConversationTopicType.WHISK, "Convo_Icons_Whisk"},
    };

    [Header("BTSH - Components")]

    [SerializeField]
    protected Transform m_ContainerTransform;

    [SerializeField]
    protected AlriLix m_TopicBackground;

    [SerializeField]
    protected Transform m_TopicIconTransform;

    [SerializeField]
    protected AlriLix m_TopicIcon;

    [SerializeField]
    protected UIButton m_UIButton;

    // ===================  Data  ==================================

    protected GameEnums.eConversationTopicType m_CurrentTopicType;

    /// <summary>
    /// The sequence now running, or null. KillAnimationSequence is the only place that clears it.
    /// </summary>
    protected Sequence m_AnimationSequence;

    /// <summary>
    /// Receives the current topic when the button fires. It may be null, and then taps do nothing.
    /// </summary>
    protected System.Action<GameEnums.eConversationTopicType> m_OnTappedCallback;

    private AudioManager.AudioSourceData m_AudioSourceData = new AudioManager.AudioSourceData(false, 1.0f, 1.0f, 1.0f, 15, AudioRolloffMode.Linear);

    // =====================  Getters  ==================================

    /// <summary>
    /// Returns the current topic type
    /// </summary>
    public GameEnums.eConversationTopicType CurrentTopicType { get { return m_CurrentTopicType; } }

    // =====================  MonoBehaviours  ==================================

    protected virtual void OnDestroy()
    {
        // Unsubscribes so the button can no longer call back into a destroyed handler.
        if (m_UIButton != null)
        {
            m_UIButton.ButtonFiredResponse -= OnUIButtonTapped;
        }

        m_OnTappedCallback = null;

        // Stops any running scale tween so it does not keep driving a transform that is being
        // destroyed.
        KillAnimationSequence();

    }

    // ===================  Public Functions  ==================================

    /// <summary>
    /// Gets called to initialize the item kind bubble
    /// </summary>
    public void Initialize(System.Action<GameEnums.eConversationTopicType> onTappedCallback)
    {
        VerifySpriteIntegrity();

        m_OnTappedCallback = onTappedCallback;

        // Registers the tapped callback
        m_UIButton.ButtonFiredResponse += OnUIButtonTapped;

        // The button stays off until a show animation completes, so the topic cannot be tapped
        // before it is visible.
        DisableUIButton();

        // Runs last so subclasses see the callback and button wiring already in place.
        ProcessInitialization();
    }

    public void Show(GameEnums.eConversationTopicType newTopicType, CharacterComponent character = null)
    {
        // Stored before the icon update because UpdateTopicIconDisplay reads m_CurrentTopicType.
        m_CurrentTopicType = newTopicType;

        UpdateTopicIconDisplay();

        // Disabled again so a tap cannot fire during the grow animation. EnableUIButton turns it
        // back on only from the sequence's OnComplete.
        DisableUIButton();

        KillAnimationSequence();

        PlayShowAnimation();

        // A null character, the default, shows the topic without any sound.
        if (character != null)
        {
            PlayTopicDisplayedSFX(character);
        }
    }

    private void PlayTopicDisplayedSFX(CharacterComponent character)
    {
        // Plays the character's speak sfx matching their gender, if the character has one.
        if (GameConstants.CHARACTER_TO_GENDER.ContainsKey(character.CharacterName))
        {
            // Any gender other than FEMALE uses the male voice table. Either table is indexed
            // directly, so the character name must have an entry there with a SPEAK clip.
            GameEnums.eGender gender = GameConstants.CHARACTER_TO_GENDER[character.CharacterName];

            if (gender == GameEnums.eGender.FEMALE)
            {
                AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, FemaleVOConstants.EMOTION_TO_CHARACTER_SFX[character.CharacterName][GameEnums.eCharacterReactionType.SPEAK], m_AudioSourceData);
            }
            else
            {
                AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, MaleVOConstants.EMOTION_TO_CHARACTER_SFX[character.CharacterName][GameEnums.eCharacterReactionType.SPEAK], m_AudioSourceData);
            }
        }
    }

    public void Hide()
    {
        // Kill(false) does not complete the old sequence, so its OnComplete never runs. A Show
        // interrupted here therefore never re-enables the button.
        KillAnimationSequence();
        DisableUIButton();
        PlayHideAnimation();
    }

    // ===================  Virtual Functions  ==================================

    protected virtual void ProcessInitialization()
    {
        if (m_TopicBackground != null)
        {
            // Both renderers start off and the container starts at zero scale, so nothing shows
            // until the first Show.
            m_TopicBackground.MeshRenderer.enabled = false;
        }
        if (m_TopicIcon != null)
        {
            m_TopicIcon.MeshRenderer.enabled = false;
        }

        m_ContainerTransform.localScale = CONTAINER_MIN_SCALE;
    }

    // Play the Show Animation
    protected virtual void PlayShowAnimation()
    {
        if (m_TopicBackground != null)
        {
            // Turned on before scaling, because a preceding killed hide never reached OnHidden and
            // may have left them in either state.
            m_TopicBackground.MeshRenderer.enabled = true;
        }
        if (m_TopicIcon != null)
        {
            m_TopicIcon.MeshRenderer.enabled = true;
        }

        // Kills the current animation sequence
        KillAnimationSequence();

        m_AnimationSequence = DOTween.Sequence();
        // Tweens from the current scale, so a Show that interrupts a half-finished hide grows from
        // that size to full scale.
        m_AnimationSequence.Append(m_ContainerTransform.DOScale(CONTAINER_MAX_SCALE, SHOW_ANIMATION_DURATION));
        // Only a show that runs to the end turns the button on. A Hide or another Show in between
        // kills the sequence and skips this.
        m_AnimationSequence.OnComplete(EnableUIButton);
    }

    // Play the Hide Animation
    protected virtual void PlayHideAnimation()
    {
        KillAnimationSequence();

        if (m_ContainerTransform != null)
        {
            m_AnimationSequence = DOTween.Sequence();

            // OnHidden is attached to the inner tween and runs only if the shrink reaches zero. A
            // Show that interrupts it leaves the renderers on.
            m_AnimationSequence.Append(m_ContainerTransform.DOScale(CONTAINER_MIN_SCALE, HIDE_ANIMATION_DURATION).OnComplete(OnHidden));
        }
        else
        {
        }
    }

    // =================== Virtual Functions ====================

    /// <summary>
    /// Gets called when the topic (icon) has finished hiding
    /// </summary>
    protected virtual void OnHidden()
    {
        if (m_TopicBackground != null)
        {
            // Turned off after the container has already reached zero scale, so the pop-out is
            // visible first.
            m_TopicBackground.MeshRenderer.enabled = false;
        }
        if (m_TopicIcon != null)
        {
            m_TopicIcon.MeshRenderer.enabled = false;
        }
    }

    // ===================  Private Functions  ==================================

    protected void KillAnimationSequence()
    {
        if (m_AnimationSequence != null)
        {
            // Passing false stops the tweens where they are without jumping to their end values or
            // firing OnComplete.
            m_AnimationSequence.Kill(false);
            // Cleared so a second call, for example from OnDestroy after Hide, does nothing.
            m_AnimationSequence = null;
        }
    }

    /// <summary>
    /// Sets the topic icon's sprite based on the current topic type
    /// </summary>
    protected void UpdateTopicIconDisplay()
    {
        if (TOPICS_ICON_DICTIONARY.ContainsKey(m_CurrentTopicType))
        {
            string newSpriteName = TOPICS_ICON_DICTIONARY[m_CurrentTopicType];

            // The sprite is reassigned only when the name differs. Showing the same topic twice
            // leaves the sprite alone.
            if (m_TopicIcon.CurrentSprite != newSpriteName)
            {
                m_TopicIcon.CurrentSprite = newSpriteName;
            }
        }
    }

    /// <summary>
    /// Enables the UI Button on the TopicSelection
    /// </summary>
    protected void EnableUIButton()
    {
        if (m_UIButton != null)
        {
            // The whole button object is activated, not just its input. This is the object that
            // OnComplete of the show sequence switches on.
            m_UIButton.gameObject.SetActive(true);
        }
        else
        {
        }

    }

    /// <summary>
    /// Disables the UI Button on the TopicSelection
    /// </summary>
    protected void DisableUIButton()
    {
        if (m_UIButton != null)
        {
            m_UIButton.gameObject.SetActive(false);
        }
        else
        {
        }
    }

    // ===================  Event Handlers ==================================

    /// <summary>
    /// Handles when the UI Button is tapped.  Sends the callback for the current topic type
    /// </summary>
    protected void OnUIButtonTapped()
    {
        if (m_OnTappedCallback != null)
        {
            // Passes m_CurrentTopicType as set by the latest Show, so a tap reports whichever
            // topic is currently displayed.
            m_OnTappedCallback(m_CurrentTopicType);
        }
    }

    // ===================  Sprite Swapping Feature  ==================================
    public void VerifySpriteIntegrity()
    {
    }
}
