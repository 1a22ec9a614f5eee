/*
 * Shows a hint for a character that is outside the camera view. The hint slides in from the left
 * or right edge with the character's portrait and a tinted background, and slides back out when a
 * timer ends or when the character comes into view. Show records the character and the screen
 * side, which the anchor getters and both animations read. The flow runs Show, then AnimateIn,
 * then a move tween whose completion starts the timer with AnimateOut as its done callback. Update
 * ticks the timer and, while it runs, checks visibility so it can leave early. The exit tween ends
 * by deactivating the object, and the button scrolls the camera to the character.
 */
using DG.Tweening;
using static GameEnums;
using System.Collections.Generic;
using UnityEngine;

public class NearbyWishHint : MonoBehaviour
{
    /// <summary>
    /// Ramp indices for SetBackgroundSpriteColor; characters missing here, such as STACIE, fall
    /// back to index 5.
    /// </summary>
    private static readonly Dictionary<eCharacters, int> COLOR_RAMP_MAP = new Dictionary<eCharacters, int>
    {
        { eCharacters.RALVOVIK, 3 },
        { eCharacters.KEN, 1 },
        { eCharacters.NIKKI, 3 },
        { eCharacters.TERESA, 3 },
        { eCharacters.SKIPPER, 1 },
        { eCharacters.RENEE, 1 },
        { eCharacters.DAISY, 1 },
        { eCharacters.DJ, 0 },
        { eCharacters.HONEY, 0 },
        { eCharacters.ROOKIE, 3 },
        { eCharacters.TAFFY, 5 },
        { eCharacters.BLISSA, 3 },
        { eCharacters.CHELSEA, 1 },
    };

    /// <summary>
    /// Z rotations for m_OffsetAnchor: 0 on the left side, and 180 turns it half around on the
    /// right.
    /// </summary>
    private const float ANCHOR_LEFT_Z_ROTATION = 0f;
    private const float ANCHOR_RIGHT_Z_ROTATION = 180f;

    /// <summary>
    /// Portrait sprite ids; a character with no entry has its portrait hidden in Show.
    /// </summary>
    public static readonly Dictionary<eCharacters, string> SPRITE_ID_MAP = new Dictionary<eCharacters, string>
    {
        { eCharacters.RALVOVIK, "SoundWaveHint_BarbieFace" },
        { eCharacters.KEN, "SoundWaveHint_KenFace" },
        { eCharacters.NIKKI, "SoundWaveHint_NikkiFace" },
        { eCharacters.TERESA, "SoundWaveHint_TeresaFace" },
        { eCharacters.SKIPPER, "SoundWaveHint_SkipperFace" },
        { eCharacters.RENEE, "SoundWaveHint_ReneeFace" },
        { eCharacters.DAISY, "SoundWaveHint_DaisyFace" },
        { eCharacters.DJ, "SoundWaveHint_DJFace" },
        { eCharacters.HONEY, "SoundWaveHint_HoneyFace" },
        { eCharacters.ROOKIE, "SoundWaveHint_RookieFace" },
        { eCharacters.TAFFY, "SoundWaveHint_TaffyFace" },
        { eCharacters.BLISSA, "SoundWaveHint_BlissaFace" },
        { eCharacters.CHELSEA, "SoundWaveHint_ChelseaFace" },
        { eCharacters.STACIE, "SoundWaveHint_StacieFace" },
    };

    private enum eScreenSide
    {
        LEFT,
        RIGHT
    }

    /// <summary>
    /// Tween timings in seconds; the punch delay is applied only on the way in.
    /// </summary>
    private const float ANIMATE_IN_OUT_TIME = 0.7f;
    private const float PUNCH_SCALE_AMOUNT = 0.05f;
    private const float PUNCH_SCALE_DELAY = 0.14999998f;
    private const float PUNCH_SCALE_ELASTICITY = 0f;
    private const float PUNCH_SCALE_TIME = 0.55f;
    private const int PUNCH_SCALE_VIBRATO = 0;

    [SerializeField]
    [Header("Sprites")]
    private AlriLix m_BackgroundSprite;

    [SerializeField]
    private AlriLix m_CharacterPortrait;

    [SerializeField]
    [Header("Anchors")]
    private Transform m_OffsetAnchor;

    [SerializeField]
    private Transform m_HumanAnchor;

    [SerializeField]
    private Transform m_DogAnchor;

    [SerializeField]
    [Header("Screen Anchors")]
    private Transform m_LeftHiddenAnchor;

    [SerializeField]
    private Transform m_RightHiddenAnchor;

    [SerializeField]
    private Transform m_LeftShownAnchor;

    [SerializeField]
    private Transform m_RightShownAnchor;

    [SerializeField]
    [Header("Button")]
    private UIButton m_Button;

    /// <summary>
    /// A 5-second timer whose done callback is set to AnimateOut each time the slide-in completes.
    /// </summary>
    private Timer m_Timer = new Timer(5f, false);
    private CharacterComponent m_CharacterComponent;
    private eScreenSide m_ScreenSide;

    private Tweener m_PunchScaleTweener;
    private Tweener m_MoveTweener;
    /// <summary>
    /// Captured in Awake; each animation restores it before punching, so repeated punches do not
    /// build on a scaled transform.
    /// </summary>
    private Vector3 m_DefaultLocalScale;

    private void Update()
    {
        // The timer is ticked every frame, and while it runs the visibility check can cut the
        // display short.
        if (m_Timer != null)
        {
            m_Timer.Update();

            if (m_Timer.IsStarted && m_CharacterComponent != null)
            {
                CheckForCharacterOnScreen();
            }
        }
    }

    private void Awake()
    {
        if (m_Button != null)
        {
            m_Button.ButtonFiredResponse += OnButtonFire;
        }

        // Recorded before any tween has changed the scale.
        m_DefaultLocalScale = this.transform.localScale;
    }

    private void OnDestroy()
    {
        if (m_Button != null)
        {
            m_Button.ButtonFiredResponse -= OnButtonFire;
        }

        // Kills any running tweens so their completion callbacks do not reach a destroyed object.
        if (m_PunchScaleTweener != null)
        {
            m_PunchScaleTweener.Kill();
            m_PunchScaleTweener = null;
        }

        if (m_MoveTweener != null)
        {
            m_MoveTweener.Kill();
            m_MoveTweener = null;
        }
    }

    public void Show(CharacterComponent characterComponent)
    {
        eCharacters character = characterComponent.CharacterName;
        Vector3 characterPosition = characterComponent.transform.position;
        m_CharacterComponent = characterComponent;

        // A viewport x below 0 means left of the screen; any other x, including on-screen or
        // right, is treated as RIGHT.
        Vector3 screenCoords = GameServices.Instance.CameraInteractiveObjectService.Camera.WorldToViewportPoint(characterPosition);

        // A character already in view needs no hint, so nothing is shown, though
        // m_CharacterComponent has already been replaced.
        if (GameServices.Instance.InteractiveObjectManagerService.IsInteractiveObjectInCameraFrustrum(characterComponent.InteractiveObject, 0f, 0f))
        {
            return;
        }

        // The side chosen here drives the anchor getters and the offset rotation until the next
        // Show.
        m_ScreenSide = (screenCoords.x < 0) ? eScreenSide.LEFT : eScreenSide.RIGHT;

        // Human characters use the human anchor's position and scale, and every other character
        // uses the dog anchor's.
        if (GameConstants.Character.HUMAN_CHARACTERS.Contains(character))
        {
            m_CharacterPortrait.transform.localPosition = m_HumanAnchor.localPosition;
            m_CharacterPortrait.transform.localScale = m_HumanAnchor.localScale;
        }
        else
        {
            m_CharacterPortrait.transform.localPosition = m_DogAnchor.localPosition;
            m_CharacterPortrait.transform.localScale = m_DogAnchor.localScale;
        }

        // Characters with no sprite id get no portrait, while the background is still tinted.
        if (SPRITE_ID_MAP.ContainsKey(character))
        {
            m_CharacterPortrait.gameObject.SetActive(true);
            m_CharacterPortrait.SwitchSprite(SPRITE_ID_MAP[character]);
        }
        else
        {
            m_CharacterPortrait.gameObject.SetActive(false);
        }

        SetBackgroundSpriteColor(character);

        // Only the z angle changes; the x and y angles of the offset anchor are kept.
        Vector3 localEulerAngles = m_OffsetAnchor.transform.localEulerAngles;
        localEulerAngles.z = (m_ScreenSide == eScreenSide.LEFT) ? ANCHOR_LEFT_Z_ROTATION : ANCHOR_RIGHT_Z_ROTATION;
        m_OffsetAnchor.transform.localEulerAngles = localEulerAngles;

        AnimateIn();
    }

    private Transform GetHiddenAnchor()
    {
        return (m_ScreenSide == eScreenSide.LEFT) ? m_LeftHiddenAnchor : m_RightHiddenAnchor;
    }

    private Transform GetShownAnchor()
    {
        return (m_ScreenSide == eScreenSide.LEFT) ? m_LeftShownAnchor : m_RightShownAnchor;
    }

    /// <summary>
    /// Snaps to the hidden anchor of the chosen side, then eases OutQuint over 0.7 s to the shown
    /// anchor. The punch starts about 0.15 s later and runs for 0.55 s.
    /// </summary>
    private void AnimateIn()
    {
        gameObject.SetActive(true);
        this.transform.position = GetHiddenAnchor().position;
        this.transform.localScale = m_DefaultLocalScale;

        m_PunchScaleTweener = this.transform.DOPunchScale(this.transform.localScale * PUNCH_SCALE_AMOUNT, PUNCH_SCALE_TIME, PUNCH_SCALE_VIBRATO, PUNCH_SCALE_ELASTICITY).SetDelay(PUNCH_SCALE_DELAY);
        m_MoveTweener = this.transform.DOMove(GetShownAnchor().position, ANIMATE_IN_OUT_TIME).SetEase(Ease.OutQuint).OnComplete(OnAnimateInComplete);
    }

    private void OnAnimateInComplete()
    {
        // The timer starts only on arrival, so the 5 seconds count from when the hint is fully
        // shown.
        m_Timer.m_OnDone = AnimateOut;
        m_Timer.Start();
    }

    private void AnimateOut()
    {
        // Runs from the timer's callback or early from CheckForCharacterOnScreen. The punch here
        // has no delay, and the move eases InQuint back to the hidden anchor of the same side.
        this.transform.localScale = m_DefaultLocalScale;

        m_PunchScaleTweener = this.transform.DOPunchScale(this.transform.localScale * PUNCH_SCALE_AMOUNT, PUNCH_SCALE_TIME, PUNCH_SCALE_VIBRATO, PUNCH_SCALE_ELASTICITY);
        m_MoveTweener = this.transform.DOMove(GetHiddenAnchor().position, ANIMATE_IN_OUT_TIME).SetEase(Ease.InQuint).OnComplete(OnAnimateOutComplete);
    }

    private void OnAnimateOutComplete()
    {
        // Once inactive, Unity stops calling Update, so the timer is no longer ticked until the
        // next Show.
        gameObject.SetActive(false);
    }

    private void CheckForCharacterOnScreen()
    {
        // Checks the same frustum test Show uses; stopping the timer before the exit ends Update's
        // visibility checks for this display.
        if (!GameServices.IsInstanceNull && m_CharacterComponent != null &&
            GameServices.Instance.InteractiveObjectManagerService.IsInteractiveObjectInCameraFrustrum(m_CharacterComponent.InteractiveObject, 0f, 0f))
        {
            m_Timer.Stop();
            AnimateOut();
        }
    }

    private void OnButtonFire()
    {
        // Scrolls to where the character is when the button fires, not where it was when Show ran.
        if (!GameServices.IsInstanceNull && GameServices.Instance.CameraInteractiveObjectService != null && m_CharacterComponent != null)
        {
            GameServices.Instance.CameraInteractiveObjectService.AutoScrollToPosition(m_CharacterComponent.transform.position);
        }
    }

    private void SetBackgroundSpriteColor(eCharacters character)
    {
        // The default 5 applies to any character missing from COLOR_RAMP_MAP.
        int colorMapIndex = 5;

        if (COLOR_RAMP_MAP.ContainsKey(character))
        {
            colorMapIndex = COLOR_RAMP_MAP[character];
        }

        m_BackgroundSprite.color = GetMultiColorRampColor(colorMapIndex);
    }

    private static Color GetMultiColorRampColor(int index)
    {
        // Clamps the index to 0..6 and maps it over 6 ramps, so index 6 is clamped to the end of
        // the strip.
        return GetMultiColorRampColor(Mathf.Clamp(index, 0, 6), 6);
    }

    private static Color GetMultiColorRampColor(int index, int numColorRamps)
    {
        // Takes the centre of band index out of numColorRamps; with 6 ramps, index 3 gives 3/6 +
        // 1/12 ≈ 0.583, index 5 gives ≈ 0.917, and index 6 gives 1.083, clamped to 1. The value
        // goes into the red channel, with green, blue and alpha at 1.
        float textureCoords = Mathf.Clamp01((float)index / (float)(numColorRamps) + 1f / (numColorRamps) / 2f);
        return new Color(textureCoords, 1f, 1f, 1f);
    }
}
