/*
 * Drives a wish bubble attached to a character: a small dot icon plus a scalable bubble that holds
 * the wished item's prefab, animated with DOTween between anchors that subclasses supply. Init
 * wires the inactivity timer and tap button once; Activate then needs m_Wish already set, loads
 * the icons for the given character and either pauses, or resumes and shows. Taps toggle between
 * the shown and Big states, Big plays a voice-over hint, and the inactivity timer collapses the
 * bubble to idle when it fires. OnWishCompleted ends the cycle: success flips the dot, raises the
 * static m_OnWishSuccess and hides, failure animates out and hides, and hiding drops m_Wish. Show,
 * Big, Idle and the failure path kill m_Sequence before building a new one, while pause scaling
 * runs on a tween of its own.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using TelraTia.Extensions;

public abstract class WishBubbleBase : MonoBehaviour
{
  #region Variables

  #region Public
  /// <summary>
  /// Raised after the dot's success flip, with the bubble container's world position; it is static,
  /// so every bubble instance raises the same subscribers.
  /// </summary>
  public static Action<Vector3> m_OnWishSuccess;
  #endregion

  #region Non Public

  #region Readonly
  /// <summary>
  /// Added to the dot's current local Euler angles on success, so a dot at (0,0,0) turns to
  /// (0,-90,0) over BUBBLE_FLIP_DURATION.
  /// </summary>
  protected readonly Vector3 BUBBLE_FLIP_ROTATION = new Vector3(0.0f, -90.0f, 0.0f);
  /// <summary>
  /// Names ending in "_" are completed at play time with the speaker type (RALVOVIK, BOY or GIRL),
  /// e.g. "WISH_HINT_POOL_1_" + GIRL gives "WISH_HINT_POOL_1_GIRL". Names without the underscore
  /// are played as written.
  /// </summary>
  protected readonly Dictionary<GameEnums.eActivityType, List<string>> m_ActivityToWishHintVO = new Dictionary<GameEnums.eActivityType, List<string>>()
  {
         { GameEnums.eActivityType.COMPUTER, new List<string>(){"WISH_HINT_COMPUTER_1_", "WISH_HINT_COMPUTER_2"} },
         { GameEnums.eActivityType.DANCE_FLOOR, new List<string>(){"WISH_HINT_DANCING_1_", "WISH_HINT_DANCING_2"} },
         { GameEnums.eActivityType.MOVIE_NIGHT, new List<string>(){"WISH_HINT_TV_1_", "WISH_HINT_TV_2"} },
         { GameEnums.eActivityType.MUSIC_DRUMS, new List<string>(){"WISH_HINT_INSTRUMENT_1_", "WISH_HINT_INSTRUMENT_2"} },
         { GameEnums.eActivityType.MUSIC_PIANO, new List<string>(){"WISH_HINT_INSTRUMENT_1_", "WISH_HINT_INSTRUMENT_2"} },
         { GameEnums.eActivityType.MUSIC_SING, new List<string>(){"WISH_HINT_INSTRUMENT_1_", "WISH_HINT_INSTRUMENT_2"} },
         { GameEnums.eActivityType.PHOTOSHOOT, new List<string>(){"WISH_HINT_PHOTOSHOOT_1_", "WISH_HINT_PHOTOSHOOT_2"} },
         { GameEnums.eActivityType.POOL_DIVE, new List<string>(){"WISH_HINT_POOL_1_", "WISH_HINT_POOL_2"} },
         { GameEnums.eActivityType.POOL_DJ_TABLE, new List<string>(){"WISH_HINT_DJ_1_", "WISH_HINT_DJ_2"} },
         { GameEnums.eActivityType.POOL_SLIDE, new List<string>(){"WISH_HINT_POOL_1_", "WISH_HINT_POOL_2"} },
         { GameEnums.eActivityType.POOL_SWIM, new List<string>(){"WISH_HINT_POOL_1_", "WISH_HINT_POOL_2"} },
         { GameEnums.eActivityType.SLEEPING, new List<string>(){"WISH_HINT_TIRED_1_", "WISH_HINT_TIRED_2"} },
  };
  #endregion

  #region Non Serialized / Non Constant
  /// <summary>
  /// Must be set before Activate, since SetupIcons reads it; OnHidden sets it back to null, and the
  /// voice-over methods return early while it is null.
  /// </summary>
  protected Wish m_Wish = null;
  /// <summary>
  /// Built with INACTIVITY_TIMER and advanced only from Update while not paused; Init points its
  /// m_OnDone at OnInactivityTimerDone.
  /// </summary>
  protected Timer m_InactivityTimer = new Timer(INACTIVITY_TIMER, false);
  /// <summary>
  /// Holds the current show, big, idle, failure or flip animation; DestroyTweens kills it before a
  /// new one is built, so two animations do not drive the same transforms at once.
  /// </summary>
  protected Sequence m_Sequence = null;
  protected bool m_IsActive = false;
  /// <summary>
  /// Show and Big set this, Idle and failure clear it, and OnBubbleTapped ignores taps while it is
  /// false; Big also sets m_IsBig.
  /// </summary>
  protected bool m_IsShown = false;
  protected bool m_IsBig = false;
  /// <summary>
  /// Read in order by GetVONameAtIndex through m_CurrentWishHintVOIndex.
  /// </summary>
  protected List<string> m_WishHintVoNames = new List<string>(2);
  protected int m_CurrentWishHintVOIndex = 0;
  /// <summary>
  /// Appended as text through ToString by GetVONameAtIndex.
  /// </summary>
  protected eCharacterRalvovikOrGender m_CurrentWishHintVORalvovikOrGenderType = eCharacterRalvovikOrGender.GIRL;
  /// <summary>
  /// Kept apart from m_Sequence so Show, Big and Idle, which kill m_Sequence, leave a running pause
  /// or resume scale tween alone.
  /// </summary>
  protected Tweener m_DotIconPauseTween = null;
  /// <summary>
  /// While true, Show, Big and Idle return at once and Update stops ticking the inactivity timer.
  /// </summary>
  protected bool m_IsPaused = false;
  /// <summary>
  /// Set by Activate; chooses the gender or species icon override and the voice-over speaker kind.
  /// </summary>
  protected GameEnums.eCharacters m_CharacterType;
  #endregion
  #endregion

  #region Serialized
  [SerializeField]
  protected GameObject m_VisualContainer = null;
  [SerializeField]
  protected GameObject m_BubbleScalableContainer = null;
  [SerializeField]
  protected AlriLix m_BubbleIcon = null;
  [SerializeField]
  protected AlriLix m_DotIcon = null;

  [SerializeField]
  protected UIButton m_UIButton = null;

  [SerializeField]
  protected Transform m_WishIconAnchor = null;
  /// <summary>
  /// The instance cloned from a prefab by SetupWishIcon and parented under m_WishIconAnchor;
  /// DestroyWishIcon removes it.
  /// </summary>
  protected WishItemVisual m_WishIcon = null;
  #endregion

  #region Timeouts
  protected const float INACTIVITY_TIMER = 5.00f;
  protected const float ANIMATION_DURATION = 0.35f;
  /// <summary>
  /// Target scale of the bubble container in the Big state, so 1.5 against the scale of one used by
  /// Show.
  /// </summary>
  protected const float BIG_MULTIPLIER = 1.50f;
  protected const float BUBBLE_FLIP_DURATION = 0.50f;
  /// <summary>
  /// Start time of the flip inside the success sequence; at 1.0 it begins after Show's 0.35
  /// animation has had time to end.
  /// </summary>
  protected const float BUBBLE_FLIP_DELAY = 1.00f;
  #endregion

  #region Other Constants
  /// <summary>
  /// Picks one of two prefab names by the character's gender from
  /// GameConstants.CHARACTER_TO_GENDER; any gender other than male or female gives null, which
  /// SetWishIcon treats as no override.
  /// </summary>
  protected struct VisualByGender
  {
    private string m_MaleWishName;
    private string m_FemaleWishName;

    /// <summary>
    /// Female name first, then male, which is the order the override table below passes them.
    /// </summary>
    public VisualByGender(string femaleWishName, string maleWishName) 
    {
      this.m_MaleWishName = maleWishName;
      m_FemaleWishName = femaleWishName;
    }

    public string GetWishVisualName(GameEnums.eCharacters characterType)
    {
      switch (GameConstants.CHARACTER_TO_GENDER[characterType])
      {
        case GameEnums.eGender.MALE:
          return m_MaleWishName;
        case GameEnums.eGender.FEMALE:
          return m_FemaleWishName;
        default:
          return null;
      }
    }
  }

  /// <summary>
  /// Same pattern keyed on species: dog and cat each get a name, and every other species gives
  /// null.
  /// </summary>
  protected struct VisualBySpecie
  {
    private string m_DogWishName;
    private string m_CatWishName;

    /// <summary>
    /// Cat name first, then dog; for "PuppyFeeder" a cat gets "PuppyFeeder_Cat" and a dog keeps
    /// "PuppyFeeder".
    /// </summary>
    public VisualBySpecie(string catWishName, string dogWishName)
    {
      this.m_DogWishName = dogWishName;
      m_CatWishName = catWishName;
    }

    public string GetWishVisualName(GameEnums.eCharacters characterType)
    {
      switch (GameConstants.CHARACTER_TO_SPECIES[characterType])
      {
        case GameEnums.eSpeciesType.DOG:
          return m_DogWishName;
        case GameEnums.eSpeciesType.CAT:
          return m_CatWishName;
        default:
          return null;
      }
    }
  }

  /// <summary>
  /// SetWishIcon prefixes this to the icon name for Resources.Load, so a name X loads
  /// "Prefabs/Gameplay/Wishes/WishItemVisuals/X".
  /// </summary>
  protected const string WISHABLE_ITEM_VISUAL_PREFAB_PATH = "Prefabs/Gameplay/Wishes/WishItemVisuals/";
  /// <summary>
  /// Keys are default wish icon names; the value picks the replacement name for the active
  /// character.
  /// </summary>
  protected static Dictionary<string, VisualByGender> m_GenderWishVisualOverrideDictionary = new Dictionary<string, VisualByGender>()
  {
    { "VirtualMirrorDressup", new VisualByGender("VirtualMirrorDressup", "VirtualMirrorDressup_Male") }
  };
  protected static Dictionary<string, VisualBySpecie> m_SpecieWishVisualOverrideDictionary = new Dictionary<string, VisualBySpecie>()
  {
    { "PuppyFeeder", new VisualBySpecie("PuppyFeeder_Cat", "PuppyFeeder") }
  };

  /// <summary>
  /// Used both as the key into the CharacterVOConstants tables and, through ToString, as the suffix
  /// of hint names, so member names must match those suffixes.
  /// </summary>
  public enum eCharacterRalvovikOrGender
  {
    RALVOVIK,
    BOY,
    GIRL
  }
  #endregion

  #endregion

  #region Properties
  /// <summary>
  /// Only the local positions of these anchors are read, as animation targets.
  /// </summary>
  protected abstract Transform DotAnchor { get; }
  protected abstract Transform BubbleIdleAnchor { get; }
  protected abstract Transform BubbleShowAnchor { get; }
  protected abstract Transform HiddenAnchor { get; }

  public bool IsActive { get { return m_IsActive; } set { m_IsActive = value; } }
  public Wish Wish { get { return m_Wish; } set { m_Wish = value; } }

  /// <summary>
  /// False while paused, which is when the dot is scaled down to zero.
  /// </summary>
  public bool IsBaseIconVisible { get { return !m_IsPaused; } }
  /// <summary>
  /// True in the shown state and in the Big state.
  /// </summary>
  public bool IsBubbleVisible { get { return (m_IsShown || m_IsBig); } }
  #endregion

  #region Unity Methods
  /// <summary>
  /// Unhooks the tap, clears the timer callback so it cannot reach a destroyed bubble, and kills
  /// both tweens so DOTween stops driving destroyed transforms.
  /// </summary>
  protected virtual void OnDestroy()
  {
    m_UIButton.ButtonFiredResponse -= OnBubbleTapped;

    if (m_InactivityTimer != null)
    {
      m_InactivityTimer.Stop();
      m_InactivityTimer.m_OnDone = null;
    }

    DestroyTweens();
    DestroyDotIconPauseTween();
  }

  /// <summary>
  /// The inactivity countdown only advances here, so pausing freezes it where it is.
  /// </summary>
  protected void Update()
  {
    if (!m_IsPaused)
    {
      m_InactivityTimer.Update();
    }
  }
  #endregion

  #region Public Methods
  /// <summary>
  /// Call once before Activate; it hides the visuals and hooks the timer callback and the tap
  /// handler.
  /// </summary>
  public void Init()
  {
    m_VisualContainer.SetActive(false);

    m_InactivityTimer.IsHandlingPauseManager = true;
    m_InactivityTimer.m_OnDone = OnInactivityTimerDone;

    m_UIButton.ButtonFiredResponse += OnBubbleTapped;
  }

  /// <summary>
  /// The remove-then-add keeps repeated Activate calls from stacking tap subscriptions and restores
  /// the one removed by an earlier success. pauseAtStart wins over showAtStart; with both false the
  /// visuals are only enabled and the transform reset, and dot and bubble keep whatever scale they
  /// last had.
  /// </summary>
  public virtual void Activate(GameEnums.eCharacters characterType, bool pauseAtStart, bool showAtStart = true)
  {
    m_CharacterType = characterType;
    SetupIcons();
    m_UIButton.ButtonFiredResponse -= OnBubbleTapped;
    m_UIButton.ButtonFiredResponse += OnBubbleTapped;

    m_VisualContainer.SetActive(true);

    transform.localPosition = Vector3.zero;
    transform.localEulerAngles = Vector3.zero;
    transform.localScale = Vector3.one;

    if (pauseAtStart)
    {
      Pause(true);
    }
    else if (showAtStart)
    {
      Resume();
      Show();
    }
  }

  /// <summary>
  /// On success the tap handler is removed first, so the bubble cannot be toggled during the flip;
  /// the next Activate adds it back.
  /// </summary>
  public virtual void OnWishCompleted(bool success)
  {
    if (success)
    {
      m_UIButton.ButtonFiredResponse -= OnBubbleTapped;

      OnWishSuccess();
    }
    else
    {
      OnWishFailure();
    }
  }

  /// <summary>
  /// Ignored while paused. The timer is stopped so it cannot collapse the bubble mid-animation;
  /// OnShown starts it once dot and bubble reach their anchors at scale one.
  /// </summary>
  public virtual void Show()
  {
    if (m_IsPaused)
    {
      return;
    }

    m_IsShown = true;

    m_BubbleScalableContainer.SetActive(true);

    m_InactivityTimer.Stop();

    DestroyTweens();

    m_Sequence = DOTween.Sequence();
    m_Sequence.Append(m_DotIcon.transform.DOLocalMove(DotAnchor.localPosition, ANIMATION_DURATION).SetEase(Ease.InOutQuad));
    m_Sequence.Join(m_DotIcon.transform.DOScale(Vector3.one, ANIMATION_DURATION).SetEase(Ease.InOutQuad));
    m_Sequence.Join(m_BubbleScalableContainer.transform.DOLocalMove(BubbleShowAnchor.localPosition, ANIMATION_DURATION).SetEase(Ease.OutBounce));
    m_Sequence.Join(m_BubbleScalableContainer.transform.DOScale(Vector3.one, ANIMATION_DURATION).SetEase(Ease.InOutQuad));
    m_Sequence.OnComplete(OnShown);
  }

  /// <summary>
  /// Like Show but scales the bubble to BIG_MULTIPLIER and plays the wish hint; the timer is
  /// restarted now and started again by OnBig when the animation ends.
  /// </summary>
  public virtual void Big()
  {
    if (m_IsPaused)
    {
      return;
    }

    m_IsShown = true;
    m_IsBig = true;

    m_BubbleScalableContainer.SetActive(true);

    DestroyTweens();

    m_Sequence = DOTween.Sequence();
    m_Sequence.Append(m_DotIcon.transform.DOLocalMove(DotAnchor.localPosition, ANIMATION_DURATION).SetEase(Ease.InOutQuad));
    m_Sequence.Join(m_DotIcon.transform.DOScale(Vector3.one, ANIMATION_DURATION).SetEase(Ease.InOutQuad));
    m_Sequence.Join(m_BubbleScalableContainer.transform.DOLocalMove(BubbleShowAnchor.localPosition, ANIMATION_DURATION).SetEase(Ease.OutBounce));
    m_Sequence.Join(m_BubbleScalableContainer.transform.DOScale(Vector3.one * BIG_MULTIPLIER, ANIMATION_DURATION).SetEase(Ease.InOutQuad));
    m_Sequence.OnComplete(OnBig);

    m_InactivityTimer.Restart();

    PlayWishVO();
  }

  /// <summary>
  /// Clears both flags, resets the timer and shrinks dot and bubble to zero, after which OnIdle
  /// deactivates the container. With snap the values are set at once, the dot at scale one, and the
  /// container stays active. If any of the four references is null, flags and timer still change
  /// but nothing moves.
  /// </summary>
  public virtual void Idle(bool snap = false)
  {
    if (m_IsPaused)
    {
      return;
    }

    m_IsShown = false;
    m_IsBig = false;

    m_InactivityTimer.Reset();

    DestroyTweens();

    if (m_DotIcon != null && DotAnchor != null && m_BubbleScalableContainer != null && BubbleIdleAnchor != null)
    {
      if (!snap)
      {
        m_Sequence = DOTween.Sequence();
        m_Sequence.Append(m_DotIcon.transform.DOLocalMove(DotAnchor.localPosition, ANIMATION_DURATION).SetEase(Ease.InOutQuad));
        m_Sequence.Join(m_DotIcon.transform.DOScale(Vector3.zero, ANIMATION_DURATION).SetEase(Ease.InOutQuad));
        m_Sequence.Join(m_BubbleScalableContainer.transform.DOLocalMove(BubbleIdleAnchor.localPosition, ANIMATION_DURATION).SetEase(Ease.InOutQuad));
        m_Sequence.Join(m_BubbleScalableContainer.transform.DOScale(Vector3.zero, ANIMATION_DURATION).SetEase(Ease.InOutQuad));
        m_Sequence.OnComplete(OnIdle);
      }
      else
      {
        m_DotIcon.transform.localPosition = DotAnchor.localPosition;
        m_DotIcon.transform.localScale = Vector3.one;

        m_BubbleScalableContainer.transform.localPosition = BubbleIdleAnchor.localPosition;
        m_BubbleScalableContainer.transform.localScale = Vector3.zero;
      }
    }
  }

  /// <summary>
  /// The flag is cleared first because Idle returns at once while paused; it is set again at the
  /// end, so later Show, Big and Idle calls are ignored until Resume.
  /// </summary>
  public void Pause(bool snap = false)
  {
    m_IsPaused = false;

    Idle(snap);

    m_InactivityTimer.Stop();
    m_InactivityTimer.Reset();

    DestroyDotIconPauseTween();

    // With snap the dot vanishes immediately; otherwise it shrinks over ANIMATION_DURATION on the
    // separate pause tween.
    if (snap)
    {
      m_DotIcon.transform.localScale = Vector3.zero;
    }
    else
    {
      m_DotIconPauseTween = m_DotIcon.transform.DOScale(Vector3.zero, ANIMATION_DURATION);
    }

    m_IsPaused = true;
  }

  /// <summary>
  /// Only brings the dot back to scale one and clears the flag; the bubble stays as it is until
  /// Show or Big is called, as Activate does right after.
  /// </summary>
  public void Resume()
  {
    DestroyDotIconPauseTween();

    m_DotIconPauseTween = m_DotIcon.transform.DOScale(Vector3.one, ANIMATION_DURATION);

    m_IsPaused = false;
  }

  public void SwapLayer(int layer)
  {
    m_VisualContainer.ChangeLayersRecursively(layer);
  }

  /// <summary>
  /// Leaves the shown, big and paused flags as they are.
  /// </summary>
  public void StopAllTimersAndAnimations()
  {
    m_InactivityTimer.Stop();

    DestroyTweens();
    DestroyDotIconPauseTween();
  }

  /// <summary>
  /// Removes only the item prefab instance; m_Wish is kept.
  /// </summary>
  public void ForceClearWish()
  {
    DestroyWishIcon();
  }
  #endregion

  #region Protected / Private Methods
  /// <summary>
  /// Toggles between shown and Big; taps while idle or paused do nothing, since both leave
  /// m_IsShown false.
  /// </summary>
  protected virtual void OnBubbleTapped()
  {
    if (m_IsShown)
    {
      if (m_IsBig)
      {
        Idle();
      }
      else
      {
        Big();
      }
    }
  }

  /// <summary>
  /// Final step of both success and failure: hides all visuals, destroys the item instance and
  /// drops the wish; the dot's rotation is reset so the next flip starts from zero.
  /// </summary>
  protected virtual void OnHidden()
  {
    m_BubbleScalableContainer.SetActive(false);
    m_VisualContainer.SetActive(false);

    DestroyWishIcon();

    m_Wish = null;

    m_DotIcon.transform.localEulerAngles = Vector3.zero;
  }

  /// <summary>
  /// Any old instance is destroyed before cloning; a null argument only clears.
  /// </summary>
  protected virtual void SetupWishIcon(WishItemVisual iconToLoad)
  {
    DestroyWishIcon();

    if (iconToLoad != null)
    {
      m_WishIcon = Instantiate(iconToLoad);
      // Passing false keeps the prefab's local values on parenting; the next line then places it
      // exactly at the anchor's world position.
      m_WishIcon.transform.SetParent(m_WishIconAnchor, false);
      m_WishIcon.transform.position = m_WishIconAnchor.transform.position;

      // Per-item rotation from GameConstants, looked up by the instance's name; items without an
      // entry get zero rotation.
      if (GameConstants.WISH_ITEM_DISPLAY_PARAMETERS.WISH_TO_ROTATION.ContainsKey(m_WishIcon.name))
      {
        m_WishIcon.transform.localEulerAngles = GameConstants.WISH_ITEM_DISPLAY_PARAMETERS.WISH_TO_ROTATION[m_WishIcon.name];
      }
      else
      {
        m_WishIcon.transform.localEulerAngles = Vector3.zero;
      }

      m_WishIcon.Initialize();
    }
  }

  /// <summary>
  /// All three read m_Wish, so it must be set; the wish icon step also reads m_CharacterType, which
  /// Activate sets just before.
  /// </summary>
  protected void SetupIcons()
  {
    SetBubbleIcon();
    SetWishIcon();
    SetIdleIcon();
  }

  protected void SetBubbleIcon()
  {
    m_BubbleIcon.CurrentSprite = m_Wish.GetBubbleIconName();
  }

  protected void SetWishIcon()
  {
    // Set the default icon that this wish should have on the bubble
    string wishIconName = m_Wish.GetWishBubbleIconName();

    // The species check runs after the gender one, so a name in both tables takes the species
    // result. For a character whose species is neither dog nor cat the lookup gives null and the
    // default name stays.
    string overridenVisual = null;

    if (m_GenderWishVisualOverrideDictionary.ContainsKey(wishIconName))
    {
      overridenVisual = m_GenderWishVisualOverrideDictionary[wishIconName].GetWishVisualName(m_CharacterType);
    }

    if (m_SpecieWishVisualOverrideDictionary.ContainsKey(wishIconName))
    {
      overridenVisual = m_SpecieWishVisualOverrideDictionary[wishIconName].GetWishVisualName(m_CharacterType);
    }

    if (!string.IsNullOrEmpty(overridenVisual))
    {
      wishIconName = overridenVisual;
    }

    // Since we set our icon based on the gender or specie of the characterType, make sure we load the right one here
    // If the icon was got from the above queries for overriden visualas by gender or speacie, it will get loaded here based on the new name,
    // otherwise it will load the default icon from the key in the gampEnum to item Id
    WishItemVisual wishItemToLoadForBubble = Resources.Load<WishItemVisual>(WISHABLE_ITEM_VISUAL_PREFAB_PATH + wishIconName);

    // On a missing prefab the previous item instance is left in place and an error naming the
    // wished-for object is logged.
    if (wishItemToLoadForBubble != null)
    {
      SetupWishIcon(wishItemToLoadForBubble);
    }
    else
    {
      Debug.LogErrorFormat("[Wish Error] Could not load WishBubble Icon with name {0}, make sure you have a prefab with the same name as the interactive object to wish for", m_Wish.WishedForObject);
    }
  }

  /// <summary>
  /// Does nothing when no item instance exists.
  /// </summary>
  protected void DestroyWishIcon()
  {
    if (m_WishIcon != null)
    {
      Destroy(m_WishIcon.gameObject);
    }
  }

  protected void SetIdleIcon()
  {
    m_DotIcon.CurrentSprite = m_Wish.GetIdleIconName();
  }

  /// <summary>
  /// Fired by the inactivity timer; collapses the bubble to idle.
  /// </summary>
  protected virtual void OnInactivityTimerDone()
  {
    Idle();
  }

  /// <summary>
  /// The countdown begins only after the show animation has finished.
  /// </summary>
  protected void OnShown()
  {
    m_InactivityTimer.Start();
  }

  /// <summary>
  /// Same as OnShown, for the Big animation.
  /// </summary>
  protected void OnBig()
  {
    m_InactivityTimer.Start();
  }

  /// <summary>
  /// Deactivated only after the shrink finishes, so the animation stays visible.
  /// </summary>
  protected void OnIdle()
  {
    m_BubbleScalableContainer.SetActive(false);
  }

  /// <summary>
  /// Reached only from the success flip; subscribers get the bubble's world position before
  /// OnHidden hides everything and clears the wish.
  /// </summary>
  protected void OnBubbleFlipCompleted()
  {
    if (m_OnWishSuccess != null)
    {
      m_OnWishSuccess(m_BubbleScalableContainer.transform.position);
    }

    OnHidden();
  }

  /// <summary>
  /// Nulling after Kill lets later calls skip work when no sequence is alive.
  /// </summary>
  protected void DestroyTweens()
  {
    if (m_Sequence != null)
    {
      m_Sequence.Kill();
      m_Sequence = null;
    }
  }

  /// <summary>
  /// Same pattern for the pause and resume scale tween.
  /// </summary>
  protected void DestroyDotIconPauseTween()
  {
    if (m_DotIconPauseTween != null)
    {
      m_DotIconPauseTween.Kill();
      m_DotIconPauseTween = null;
    }
  }

  /// <summary>
  /// Returns to normal size through Show, then builds a new sequence whose only tween is the flip,
  /// inserted at BUBBLE_FLIP_DELAY. If paused, Show returns early but the flip and the hiding after
  /// it still run.
  /// </summary>
  protected virtual void OnWishSuccess()
  {
    m_IsBig = false;
    Show();

    //Perform the rotation of the dot icon, rad rotation. Then perform the callback to get the OnBubbleFlipCompleted so we can let know everyone this wish is idle
    m_Sequence = DOTween.Sequence();
    m_Sequence.Insert(BUBBLE_FLIP_DELAY, m_DotIcon.transform.DOLocalRotate(m_DotIcon.transform.localEulerAngles + BUBBLE_FLIP_ROTATION, BUBBLE_FLIP_DURATION, RotateMode.Fast)).OnComplete(OnBubbleFlipCompleted);
  }

  /// <summary>
  /// Unlike Show, Big and Idle it does not check the pause flag. Dot goes to HiddenAnchor, bubble
  /// to its idle anchor, both to zero scale, then OnHidden runs.
  /// </summary>
  protected virtual void OnWishFailure()
  {
    m_IsShown = false;
    m_IsBig = false;

    m_InactivityTimer.Stop();

    DestroyTweens();

    m_Sequence = DOTween.Sequence();
    m_Sequence.Append(m_DotIcon.transform.DOLocalMove(HiddenAnchor.localPosition, ANIMATION_DURATION).SetEase(Ease.InOutQuad));
    m_Sequence.Join(m_DotIcon.transform.DOScale(Vector3.zero, ANIMATION_DURATION).SetEase(Ease.InOutQuad));
    m_Sequence.Join(m_BubbleScalableContainer.transform.DOLocalMove(BubbleIdleAnchor.localPosition, ANIMATION_DURATION).SetEase(Ease.InOutQuad));
    m_Sequence.Join(m_BubbleScalableContainer.transform.DOScale(Vector3.zero, ANIMATION_DURATION).SetEase(Ease.InOutQuad));
    m_Sequence.OnComplete(OnHidden);
  }

  /// <summary>
  /// Picks the speaker kind for the current character; NONE plays nothing.
  /// </summary>
  protected void PlayWishVO()
  {
    if (m_CharacterType != GameEnums.eCharacters.NONE)
    {
      // GIRL is the fallback. Only RALVOVIK and characters mapped to MALE change it, so characters
      // absent from the gender map speak as GIRL.
      eCharacterRalvovikOrGender ralvovikOrGenderType = eCharacterRalvovikOrGender.GIRL;

      if (m_CharacterType == GameEnums.eCharacters.RALVOVIK)
      {
        ralvovikOrGenderType = eCharacterRalvovikOrGender.RALVOVIK;
      }
      else if (GameConstants.CHARACTER_TO_GENDER.ContainsKey(m_CharacterType) && GameConstants.CHARACTER_TO_GENDER[m_CharacterType] == GameEnums.eGender.MALE)
      {
        ralvovikOrGenderType = eCharacterRalvovikOrGender.BOY;
      }

      PlayWishVO(ralvovikOrGenderType);
    }
  }

  /// <summary>
  /// Looks up one hint name by wish type and speaker, then plays it with OnWishVODone chained after
  /// it. FIND_HIDDEN_OBJECT and any unlisted type leave vO empty, so nothing plays.
  /// </summary>
  protected void PlayWishVO(eCharacterRalvovikOrGender ralvovikOrGender)
  {
    if (m_Wish == null)
    {
      return;
    }

    string vO = string.Empty;
    switch (m_Wish.WishType)
    {
      case GameEnums.eWishType.ACTIVITY:

        // Enum.Parse throws if WishedForObject is not a name or number of eActivityType; IsDefined
        // then rejects numeric strings outside the enum, such as "999".
        GameEnums.eActivityType activityType = (GameEnums.eActivityType)Enum.Parse(typeof(GameEnums.eActivityType), m_Wish.WishedForObject);
        if (Enum.IsDefined(typeof(GameEnums.eActivityType), activityType) && NestedDictionaryHasValue(CharacterVOConstants.ACTIVITY_WISH_TO_CHARACTER_VO[ralvovikOrGender], activityType))
        {
          vO = CharacterVOConstants.ACTIVITY_WISH_TO_CHARACTER_VO[ralvovikOrGender][activityType];
        }
        break;

      case GameEnums.eWishType.FETCH_OBJECT:

        // A speaker kind with no fetch table gets no hint.
        if (CharacterVOConstants.FETCH_WISH_TO_CHARACTER_VO.ContainsKey(ralvovikOrGender))
        {
          WishRelatedDatabase.FetchWishData fetchWishData = WishRelatedDatabase.ValidateFetchWishData(m_Wish.WishedForObject);

          // A null from ValidateFetchWishData also means no hint.
          if (fetchWishData != null && NestedDictionaryHasValue(CharacterVOConstants.FETCH_WISH_TO_CHARACTER_VO[ralvovikOrGender], fetchWishData.FetchWishObjectType))
          {
            vO = CharacterVOConstants.FETCH_WISH_TO_CHARACTER_VO[ralvovikOrGender][fetchWishData.FetchWishObjectType];
          }
        }
        break;

      case GameEnums.eWishType.SOCIAL_INTERACTION:

        // The wished object id maps to a target character, whose species is the key into the
        // social tables.
        if (GameConstants.ITEM_ID_TO_CHARACTER_TYPE_DICTIONARY.ContainsKey(m_Wish.WishedForObject))
        {
          GameEnums.eCharacters characterType = GameConstants.ITEM_ID_TO_CHARACTER_TYPE_DICTIONARY[m_Wish.WishedForObject];
          GameEnums.eSpeciesType socialTargetSpecie = GameConstants.CHARACTER_TO_SPECIES[characterType];

          // A human speaker uses the gender table. Dogs and cats use the animal table.
          // Any other species gets no social hint.
          if (GameConstants.CHARACTER_TO_SPECIES[m_CharacterType] == GameEnums.eSpeciesType.HUMAN)
          {
            if (NestedDictionaryHasValue(CharacterVOConstants.SOCIAL_WISH_TO_GENDER_VO[ralvovikOrGender], socialTargetSpecie))
            {
              vO = CharacterVOConstants.SOCIAL_WISH_TO_GENDER_VO[ralvovikOrGender][socialTargetSpecie];
            }
          }
          else if (GameConstants.CHARACTER_TO_SPECIES[m_CharacterType] == GameEnums.eSpeciesType.DOG || GameConstants.CHARACTER_TO_SPECIES[m_CharacterType] == GameEnums.eSpeciesType.CAT)
          {
            if (NestedDictionaryHasValue(CharacterVOConstants.ANIMAL_SOCIAL_WISH_TO_GENDER_VO[ralvovikOrGender], socialTargetSpecie))
            {
              vO = CharacterVOConstants.ANIMAL_SOCIAL_WISH_TO_GENDER_VO[ralvovikOrGender][socialTargetSpecie];
            }
          }
        }
        break;

      case GameEnums.eWishType.FIND_HIDDEN_OBJECT:
        break;
    }
    
    // Skips when the voice-over playing now already contains vO, so repeated Big taps do not
    // restart the same hint; a different line, or silence, lets it play.
    if (!string.IsNullOrEmpty(vO) && (!VOController.IsPlaying || !VOController.CurrentVoiceOver.Contains(vO)))
    {
      VOController.PlayVoiceOver(vO, OnWishVODone);
    }
  }

  /// <summary>
  /// Runs when the first hint ends and may play a second fixed line with no callback, so the chain
  /// stops there. Example: a MOVIE_NIGHT activity first plays its speaker line, then
  /// "WISH_HINT_TV_2". Social and hidden-object wishes get no second line.
  /// </summary>
  protected void OnWishVODone(TelraTia.Voiceovers.VoiceoverResources.VoiceoverResource voiceoverResource)
  {
    if (m_Wish == null)
    {
      return;
    }

    // Check the synonym and play the second ACCEPT, needed when the player that knows your hidden activity wish, it should know how to play it
    string vOSynonym = string.Empty;

    if (m_Wish.WishType == GameEnums.eWishType.FETCH_OBJECT)
    {
      WishRelatedDatabase.FetchWishData fetchWishData = WishRelatedDatabase.ValidateFetchWishData(m_Wish.WishedForObject);
      if (fetchWishData != null)
      {
        if (fetchWishData.FetchWishObjectType == GameEnums.eFetchWishObjectType.DRINK)
        {
          vOSynonym = "WISH_HINT_DRINK_2";
        }
        else if (fetchWishData.FetchWishObjectType == GameEnums.eFetchWishObjectType.FOOD)
        {
          vOSynonym = "WISH_HINT_FOOD_BASE_2";
        }
      }
    }
    else if (m_Wish.WishType == GameEnums.eWishType.ACTIVITY)
    {
      // Parsed the same way as in PlayWishVO, so an unknown name throws here too; activities
      // without a case below leave the name empty.
      GameEnums.eActivityType activityType = (GameEnums.eActivityType)Enum.Parse(typeof(GameEnums.eActivityType), m_Wish.WishedForObject);
      if (activityType == GameEnums.eActivityType.NONE)
      {
        // Not Handled in this workflow
        return;
      }

      switch (activityType)
      {
        case GameEnums.eActivityType.CHAIR_TAN:
          vOSynonym = "WISH_HINT_TAN_2";
          break;

        case GameEnums.eActivityType.COMPUTER:
          vOSynonym = "WISH_HINT_COMPUTER_2";
          break;

        case GameEnums.eActivityType.DANCE_FLOOR:
          vOSynonym = "WISH_HINT_DANCING_2";
          break;

        case GameEnums.eActivityType.MOVIE_NIGHT:
          vOSynonym = "WISH_HINT_TV_2";
          break;

        case GameEnums.eActivityType.MUSIC_DRUMS:
          vOSynonym = "WISH_HINT_INSTRUMENT_2";
          break;

        case GameEnums.eActivityType.MUSIC_PIANO:
          vOSynonym = "WISH_HINT_INSTRUMENT_2";
          break;

        case GameEnums.eActivityType.MUSIC_SING:
          vOSynonym = "WISH_HINT_INSTRUMENT_2";
          break;

        case GameEnums.eActivityType.PHOTOSHOOT:
          vOSynonym = "WISH_HINT_PHOTOSHOOT_2";
          break;

        case GameEnums.eActivityType.POOL_DIVE:
          vOSynonym = "WISH_HINT_POOL_2";
          break;

        case GameEnums.eActivityType.POOL_DJ_TABLE:
          vOSynonym = "WISH_HINT_DJ_2";
          break;

        case GameEnums.eActivityType.POOL_SLIDE:
          vOSynonym = "WISH_HINT_SLIDE_2";
          break;

        case GameEnums.eActivityType.POOL_SWIM:
          vOSynonym = "WISH_HINT_POOL_2";
          break;

        case GameEnums.eActivityType.SLEEPING:
          vOSynonym = "WISH_HINT_TIRED_2";
          break;

        case GameEnums.eActivityType.VIRTUAL_MIRROR_DRESSUP:
          vOSynonym = "WISH_HINT_DRESSUP_2";
          break;

        case GameEnums.eActivityType.YOGA:
          vOSynonym = "WISH_HINT_YOGA_2";
          break;
      }
    }

    if (!string.IsNullOrEmpty(vOSynonym) && (!VOController.IsPlaying || !VOController.CurrentVoiceOver.Contains(vOSynonym)))
    {
      VOController.PlayVoiceOver(vOSynonym, null);
    }
  }

  /// <summary>
  /// Plays m_WishHintVoNames from m_CurrentWishHintVOIndex onward; callers fill the list and set
  /// the index before calling.
  /// </summary>
  protected void PlayNextVOInWishHintList()
  {
    VOController.PlayVoiceOver(GetVONameAtIndex(m_CurrentWishHintVOIndex), OnWishHintVOPartDone, 30);
  }

  /// <summary>
  /// Advances and plays the next entry until the index reaches Count. With two names starting at 0:
  /// entry 0 plays, then entry 1, then the index hits 2 and it stops.
  /// </summary>
  protected void OnWishHintVOPartDone(TelraTia.Voiceovers.VoiceoverResources.VoiceoverResource voiceoverResource)
  {
    m_CurrentWishHintVOIndex++;

    if (m_CurrentWishHintVOIndex < m_WishHintVoNames.Count)
    {
      PlayNextVOInWishHintList();
    }
  }

  /// <summary>
  /// The index must lie within the list, as the List indexer throws otherwise. Example:
  /// "WISH_HINT_DJ_1_" with BOY gives "WISH_HINT_DJ_1_BOY", while "WISH_HINT_DJ_2" is returned
  /// unchanged. The += changes only the local copy, not the stored entry.
  /// </summary>
  protected string GetVONameAtIndex(int index)
  {
    string currentVOName = m_WishHintVoNames[index];

    if (currentVOName.EndsWith("_"))
    {
      // Only names that end in "_" receive the speaker suffix stored in
      // m_CurrentWishHintVORalvovikOrGenderType.
      return currentVOName += m_CurrentWishHintVORalvovikOrGenderType.ToString();
    }
    else
    {
      return currentVOName;
    }
  }
  #endregion

  /// <summary>
  /// True only when the key exists and its value differs from default(Y); for the string tables
  /// used here any present non-null name counts, and an empty one is dropped later by the
  /// IsNullOrEmpty check before playing.
  /// </summary>
  protected bool NestedDictionaryHasValue<T, Y>(Dictionary<T, Y> value, T keyToCheck)
  {
    Y dictionaryLiteral;
    if (value.TryGetValue(keyToCheck, out dictionaryLiteral))
    {
      return !dictionaryLiteral.Equals(default(Y));
    }
    else
    {
      return false;
    }
  }
}
