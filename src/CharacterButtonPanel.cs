/*
 * Drives a character button that flips to show a character portrait while a wish hint is up, and a
 * row of dot icons for the current wishes. ShowWishHint picks the portrait sprite and anchor,
 * flips the button and starts the timer when the flip ends. When the timer runs out, OnTimeout
 * flips the button back. Each flip changes the button and portrait sprites halfway through via
 * SetupButton. The m_ShowCharacterPortrait flag records which face the button is heading to.
 * Hiding the panel kills the tweens, stops the timer and resets the button to its unflipped face.
 */
using System.Collections.Generic;
using Landano;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A panel with a character portrait button, a wish bubble and icons for the current wishes
/// </summary>
public class CharacterButtonPanel : EliteUIPanel
{
    #region constants

    /// <summary>
    /// Ticked from Update; its m_OnDone goes to OnTimeout, and it is started only when the forward
    /// flip finishes.
    /// </summary>
    private readonly Timer m_Timer = new Timer(7f, false);

    private static readonly Vector3 ORIGINAL_ROTATION = new Vector3(0, 0, 0);
    /// <summary>
    /// The forward flip turns the button 180 degrees about Y; OnTimeout turns it back to zero.
    /// </summary>
    private static readonly Vector3 DESTINATION_ROTATION = new Vector3(0, 180, 0);
    
    private const float ROTATION_TIME = 0.8f;
    /// <summary>
    /// Half of ROTATION_TIME (0.8 / 2 = 0.4), so the sprite swap in SetupButton lands midway
    /// through each flip.
    /// </summary>
    private const float HALF_ROTATION_TIME = 0.4f;

    /// <summary>
    /// Local units the portrait drops while the button is held, so it follows the pressed button.
    /// </summary>
    private const float CHARACTER_LOCAL_POSITION_OFFSET = 5f;
    
    /// <summary>
    /// The Character pair is set on a hidden panel or after timeout; the plain pair is set while
    /// the portrait shows.
    /// </summary>
    private const string CHARACTER_BUTTON_DOWN = "Button_Character_Down";
    private const string CHARACTER_BUTTON_UP = "Button_Character_Up";
    private const string EMPTY_BUTTON_DOWN = "Button_Down";
    private const string EMPTY_BUTTON_UP = "Button_Up";
    
    private const float DOT_ICON_SCALE_UP_DURATION = 0.3f;
    /// <summary>
    /// Dot icons overshoot to 1.5 times their size, then settle back to 1.
    /// </summary>
    private const float DOT_ICON_SCALE_UP_OUT_BACK_VALUE = 1.5f;
    private const float DOT_ICON_SCALE_DOWN_DURATION = 0.2f;

    /// <summary>
    /// Each half of the portrait swap takes this long, so a swap lasts 1 in total.
    /// </summary>
    private const float FADE_DURATION = 0.5f;

    private const float GIFT_FADED_IN_VALUE = 1f;
    private const float GIFT_FADED_OUT_VALUE = 0f;

    #endregion

    #region properties

    public CharacterTrayWishBubble WishBubble { get { return m_WishBubble; } }
    /// <summary>
    /// Set by ShowWishHint only when a character is given; cleared by ResetCurrentCharacter.
    /// </summary>
    public GameEnums.eCharacters CurrentCharacter { get { return m_CurrentCharacter; } }

    #endregion

    #region member variables

    [SerializeField] private UIButton m_CharactersButton;
    [SerializeField] private CharacterTrayWishBubble m_WishBubble;
    [SerializeField] private AlriLix m_PortraitSprite;
    [SerializeField] private Transform m_HumanAnchor;
    [SerializeField] private Transform m_AnimalAnchor;
    /// <summary>
    /// An icon counts as shown only when its scale equals one; zero scale means hidden.
    /// </summary>
    [SerializeField] private List<AlriLix> m_CurrentWishesDotIcons;

    private GameEnums.eCharacters m_CurrentCharacter;
    /// <summary>
    /// Captured once in Awake; press and release offset the portrait from this value, not from the
    /// zero position set on reparenting.
    /// </summary>
    private Vector3 m_CharacterInitialPosition;

    private Tweener m_CharacterButtonTweener;
    private Sequence m_WishDotIconSequence;

    /// <summary>
    /// True from the start of the forward flip until timeout or hide; read by the delayed
    /// SetupButton calls.
    /// </summary>
    private bool m_ShowCharacterPortrait;

    private Sequence m_CharacterPortraitSequence;

    /// <summary>
    /// Filled by ShowWishHint and read when the portrait fade-out completes.
    /// </summary>
    private string m_SpriteId;

    #endregion

    #region unity methods

    private void Awake()
    {
        if (m_WishBubble != null)
        {
            m_WishBubble.Init();
        }

        if (m_Timer != null)
        {
            m_Timer.m_OnDone += OnTimeout;
        }

        if (m_CharactersButton != null)
        {
            m_CharactersButton.ButtonDownResponse += OnButtonDown;
            m_CharactersButton.ButtonUpResponse += OnButtonUp;
            m_CharactersButton.ButtonFiredResponse += OnButtonFire;
        }

        if(m_PortraitSprite != null)
        {
            m_CharacterInitialPosition = m_PortraitSprite.transform.localPosition;
        }

        // Start every dot icon hidden so the first UpdateWishesDotIcons call pops them in.
        for (int i = 0; i < m_CurrentWishesDotIcons.Count; i++)
        {
            m_CurrentWishesDotIcons[i].transform.localScale = Vector3.zero;
        }
        

    }

    /// <summary>
    /// The timer is ticked by this panel, so it only advances while the object updates.
    /// </summary>
    private void Update()
    {
        if (m_Timer != null)
        {
            m_Timer.Update();
        }
    }

    /// <summary>
    /// Killing tweens first stops callbacks from reaching this object after it is destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        StopAllTweens();

        if (m_CharactersButton != null)
        {
            m_CharactersButton.ButtonDownResponse -= OnButtonDown;
            m_CharactersButton.ButtonUpResponse -= OnButtonUp;
            m_CharactersButton.ButtonFiredResponse -= OnButtonFire;
        }
    }

    #endregion

    #region public methods
    
    /// <summary>
    /// Display the supplied character and its wish
    /// </summary>
    /// <param name="characterComponent">The character to display</param>
    /// <param name="newWish">The wish to show in the wish bubble</param>
    public void ShowWishHint(CharacterComponent characterComponent, Wish newWish)
    {
        // A hidden panel ignores hints, so no flip or timer starts behind it.
        if (m_IsHidden)
        {
            return;
        }
        
        var characterName = characterComponent != null ? characterComponent.CharacterName : GameEnums.eCharacters.NONE;
        // Cleared each call, so an unmapped character or a missing portrait skips the fade swap
        // below.
        m_SpriteId = string.Empty;
        
        if (m_PortraitSprite != null && characterComponent != null)
        {
            if (NearbyWishHint.SPRITE_ID_MAP.ContainsKey(characterName))
            {
                m_SpriteId = NearbyWishHint.SPRITE_ID_MAP[characterName];
            }

            // set correct parent
            if (InteractiveObjectHelper.HasAttribute(characterComponent.InteractiveObject, GameEnums.eAttributes.HUMAN))
            {
                m_PortraitSprite.transform.SetParent(m_HumanAnchor);
            }
            else if (InteractiveObjectHelper.HasAttribute(characterComponent.InteractiveObject, GameEnums.eAttributes.ANIMAL))
            {
                m_PortraitSprite.transform.SetParent(m_AnimalAnchor);
            }

            // Reset after reparenting so the portrait sits exactly on the human or animal anchor.
            m_PortraitSprite.transform.localPosition = Vector3.zero;
            m_PortraitSprite.transform.localEulerAngles = Vector3.zero;
            m_PortraitSprite.transform.localScale = Vector3.one;
        }

        // Flip only if the portrait is not already shown; a second hint while showing skips to the
        // sprite swap.
        if (m_CharactersButton != null && !m_ShowCharacterPortrait)
        {
            m_CharacterButtonTweener = m_CharactersButton.transform.DORotate(DESTINATION_ROTATION, ROTATION_TIME, RotateMode.FastBeyond360).SetEase(Ease.InOutBounce).OnComplete(m_Timer.Start);
            m_ShowCharacterPortrait = true;
            // The lambda reads the flag when it runs, so a timeout within 0.4 makes it set up the
            // back face instead.
            DelayCall.BySeconds(HALF_ROTATION_TIME, () => SetupButton(m_ShowCharacterPortrait), string.Empty);
        }
        
        // A non-empty sprite id implies the portrait exists, since it is only filled inside the
        // portrait check.
        if (m_CharactersButton != null && m_ShowCharacterPortrait && !string.IsNullOrEmpty(m_SpriteId))
        {
            // On the first hint the timer has not started yet, so only later hints extend the
            // display.
            if (m_Timer.IsStarted)
            {
                m_Timer.Restart();
            }

            StopPortraitSequenceTween();

            m_CharacterPortraitSequence = DOTween.Sequence();
            // Fade to alpha 0, swap the sprite while invisible, then fade back to 1 over another
            // 0.5.
            m_CharacterPortraitSequence.Append(DOTween.ToAlpha(() => m_PortraitSprite.color, x => m_PortraitSprite.color = x, GIFT_FADED_OUT_VALUE, FADE_DURATION).OnComplete(UpdatePortraitSprite));
            m_CharacterPortraitSequence.Append(DOTween.ToAlpha(() => m_PortraitSprite.color, x => m_PortraitSprite.color = x, GIFT_FADED_IN_VALUE, FADE_DURATION));
        }

        // The bubble gets the wish even when no portrait sprite matched.
        if (characterComponent != null)
        {
            m_CurrentCharacter = characterName;

            if (m_WishBubble != null)
            {
                m_WishBubble.Wish = newWish;
                m_WishBubble.Activate(characterComponent.CharacterName, false, true);
            }
        }
    }

    public void ResetCurrentCharacter()
    {
        m_CurrentCharacter = GameEnums.eCharacters.NONE;
    }

    /// <summary>
    /// Slot i shows the wish of wishingCharacters[i]; slots past the list's end shrink away.
    /// </summary>
    public void UpdateWishesDotIcons(List<GameEnums.eCharacters> wishingCharacters)
    {
        m_WishDotIconSequence = DOTween.Sequence();

        for (int i = 0; i < m_CurrentWishesDotIcons.Count; i++)
        {
            var icon = m_CurrentWishesDotIcons[i];

            if (wishingCharacters.Count > i)
            {
                var wish = GameServices.Instance.WishManagerService.GetCharacterWish(wishingCharacters[i]);
                // A character with no wish leaves its slot untouched.
                if (wish == null)
                {
                    continue;
                }
                var iconName = wish.GetIdleIconName();
                // A mid-tween icon is not at scale one, so it is treated as hidden and its sprite
                // is set at once.
                bool isIconVisible = icon.transform.localScale == Vector3.one;
                
                if (isIconVisible && icon.CurrentSprite.Equals(iconName))
                {
                    continue;
                }

                float time = 0f;
                
                if (isIconVisible)
                {
                    // A shown icon with a new wish shrinks first and swaps the sprite when fully
                    // shrunk, delaying the pop by 0.2.
                    m_WishDotIconSequence.Insert(0f, icon.transform.DOScale(Vector3.zero, DOT_ICON_SCALE_DOWN_DURATION)
                        .OnComplete(() => icon.CurrentSprite = iconName).SetEase(Ease.InCubic));
                    time = DOT_ICON_SCALE_DOWN_DURATION;
                }
                else
                {
                    icon.CurrentSprite = iconName;
                }
                
                // Pop timeline for a changed shown icon: shrink 0–0.2, grow to 1.5 over 0.2–0.5,
                // settle to 1 over 0.5–0.7; a hidden icon starts at 0.
                m_WishDotIconSequence.Insert(time, icon.transform.DOScale(Vector3.one * DOT_ICON_SCALE_UP_OUT_BACK_VALUE, DOT_ICON_SCALE_UP_DURATION).SetEase(Ease.OutCubic));
                m_WishDotIconSequence.Insert(time + DOT_ICON_SCALE_UP_DURATION, icon.transform.DOScale(Vector3.one, DOT_ICON_SCALE_DOWN_DURATION).SetEase(Ease.InOutCubic));
            }
            else
            {
                // All shrinks start at 0, so removed and changed icons shrink together.
                m_WishDotIconSequence.Insert(0f, icon.transform.DOScale(Vector3.zero, DOT_ICON_SCALE_DOWN_DURATION).SetEase(Ease.InCubic));
            }
        }
    }

    #endregion

    #region overriden methods

    /// <summary>
    /// When the hide finishes, restore the unflipped state so the next hint flips again.
    /// </summary>
    protected override void OnAnimationComplete(bool isHidden, bool triggerCallback)
    {
        base.OnAnimationComplete(isHidden, triggerCallback);

        if (isHidden)
        {
            StopAllTweens();
            TogglePortraitSprite(false);
            // Passing false restores the character sprites for both button states.
            ToggleButtonSprites(false);

            // clear some vars
            m_ShowCharacterPortrait = false;

            if (m_Timer != null)
            {
                m_Timer.Stop();
            }

            if (m_CharactersButton != null)
            {
                m_CharactersButton.transform.localEulerAngles = Vector3.zero;
            }
        }
    }

    #endregion

    #region UIButton event handlers

    private void OnButtonDown()
    {
        if (m_PortraitSprite != null)
        {
            // Moves relative to the Awake position, not the current one, so repeated presses do
            // not accumulate.
            m_PortraitSprite.transform.localPosition = m_CharacterInitialPosition + Vector3.down * CHARACTER_LOCAL_POSITION_OFFSET;
        }
    }

    private void OnButtonUp()
    {
        if (m_PortraitSprite != null)
        {
            m_PortraitSprite.transform.localPosition = m_CharacterInitialPosition;
        }
    }

    /// <summary>
    /// Restores the portrait first, since a fire may not be followed by a separate up response.
    /// </summary>
    private void OnButtonFire()
    {
        OnButtonUp();
        if (m_WishBubble != null)
        {
            m_WishBubble.OnWishCompleted(false);
        }
    }

    #endregion

    /// <summary>
    /// Sets the flag before the delayed call, so SetupButton receives false and restores the
    /// character face.
    /// </summary>
    private void OnTimeout()
    {
        if (m_CharactersButton != null)
        {
            m_CharacterButtonTweener = m_CharactersButton.transform.DORotate(ORIGINAL_ROTATION, ROTATION_TIME, RotateMode.FastBeyond360).SetEase(Ease.InOutBounce);
            m_ShowCharacterPortrait = false;
            DelayCall.BySeconds(HALF_ROTATION_TIME, () => SetupButton(m_ShowCharacterPortrait), string.Empty);
        }
    }

    /// <summary>
    /// True gives plain button sprites with the portrait visible; false gives character sprites
    /// with the portrait hidden.
    /// </summary>
    private void SetupButton(bool toEmpty)
    {
        ToggleButtonSprites(toEmpty);
        TogglePortraitSprite(toEmpty);
    }

    /// <summary>
    /// Toggles button sprites from character button sprites to default button sprites
    /// </summary>
    /// <param name="toEmpty">Indicates whether button sprites should be toggled or not</param>
    private void ToggleButtonSprites(bool toEmpty)
    {
        if (m_CharactersButton != null)
        {
            var buttonDown = CHARACTER_BUTTON_DOWN;
            var buttonUp = CHARACTER_BUTTON_UP;
            
            if(toEmpty)
            {
                buttonDown = EMPTY_BUTTON_DOWN;
                buttonUp = EMPTY_BUTTON_UP;
            }

            // Switch the visible sprite now; the two names apply to later presses and releases.
            m_CharactersButton.SwitchSprite(buttonUp);
            m_CharactersButton.m_ButtonDownSpriteName = buttonDown;
            m_CharactersButton.m_ButtonUpSpriteName = buttonUp;
            
        }
    }

    private void TogglePortraitSprite(bool enabled)
    {
        if (m_PortraitSprite != null)
        {
            m_PortraitSprite.MeshRenderer.enabled = enabled;
        }
    }

    #region tweens

    /// <summary>
    /// Dot icon sequences are not stopped here; they run to completion.
    /// </summary>
    private void StopAllTweens()
    {
        StopCharacterButtonTween();
        StopPortraitSequenceTween();
    }

    private void StopCharacterButtonTween()
    {
        if (m_CharacterButtonTweener != null)
        {
            m_CharacterButtonTweener.Kill();
            m_CharacterButtonTweener = null;
        }
    }

    private void StopPortraitSequenceTween()
    {
        if (m_CharacterPortraitSequence != null)
        {
            m_CharacterPortraitSequence.Kill();
            m_CharacterPortraitSequence = null;
        }
    }
    
    #endregion

    /// <summary>
    /// Runs only as the fade-out's completion callback, when the portrait is fully transparent.
    /// </summary>
    private void UpdatePortraitSprite()
    {
        m_PortraitSprite.SwitchSprite(m_SpriteId);
    }
}
