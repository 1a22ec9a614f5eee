/*
 * Runs the free character-pack picker. On load it spawns a character for each pack not yet owned,
 * spreads the remaining containers between two limits, and swaps the store's purchase-result
 * dialogs for its own. Tapping a character or its button runs OnCharacterButtonFired, which
 * animates the other boxes away and moves the chosen character into a popup. Confirm buys that
 * slot's pack, and Cancel plays the reverse animation. A successful purchase sets a flag that
 * GainFocus reads to play a celebration and close the popup after 1.5 seconds. CloseView restores
 * the saved dialogs and cameras, and OnDestroy releases the spawned characters and listeners.
 */
using TelraTia.Voiceovers;
using DG.Tweening;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using TelraTia.StoreFront;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.UI;
using TelraTia.UnityIAP.Products;

/// <summary>
/// Character select popup view. This popup is for the free packs in the game that appear based on certain 
/// conditions.
/// </summary>
public class CharacterSelectPopupView : View 
{
    #region Constants
    /// <summary>
    /// Fills the popup title; with the title-cased enum name, RALVOVIK becomes Ralvovik?.
    /// </summary>
    private const string CHARACTER_NAME_FORMAT = "{0}?";
    /// <summary>
    /// Y scale that OnCancelFired restores the selected box to after OnCharacterButtonFired
    /// squashed it to 0.
    /// </summary>
    private const float DEFAULT_BOX_SCALE_Y = 80f;
    /// <summary>
    /// Message keys handed to CharacterSelectDialog while this popup has replaced the store's
    /// purchase notifications.
    /// </summary>
    private const string DIALOG_SUCCESS_KEY = "FREE_SUCCESS";
    private const string DIALOG_FAILED_KEY = "FREE_FAIL";
    #endregion

    #region Private Classes
    /// <summary>
    /// One inspector-configured slot per offered character: the character and pack it stands for,
    /// where it spawns, its box, and the two buttons that select it. CharacterAnchor is filled at
    /// runtime by GetCharacter. It stays null when the pack is owned or spawning fails.
    /// </summary>
    [System.Serializable]
    public class CharacterSelectAnchor
    {
        public GameEnums.eCharacters Character;
        public Transform BoxAnchor;
        public Transform Anchor;
        public Transform CharacterContainer;
        [HideInInspector]
        public InteractiveObject CharacterAnchor;
        public GameEnums.eCharacterAnimation Animation;
        public UIButton Button;
        public UIButton CharacterTapButton;
        /// <summary>
        /// Store product id of the free pack. Confirm purchases it, and the same id with every Free
        /// removed names the paid pack that is checked for ownership.
        /// </summary>
        public string PackName;
    }
    #endregion

    #region Serialized Fields
    [SerializeField]
    private Camera m_Camera;

    /// <summary>
    /// Every slot. Lookups by character stop at the first match, so a character listed twice is
    /// only reached through its first slot.
    /// </summary>
    [SerializeField]
    private List<CharacterSelectAnchor> m_CharacterAnchors = new List<CharacterSelectAnchor>();

    [SerializeField]
    private Transform m_PopupAnchor;

    [SerializeField]
    private Transform m_PopupCharacterAnchor;

    [SerializeField]
    private TextMesh m_PopupCharacterName;

    [SerializeField]
    private Transform m_LeftCharacterLimit;

    [SerializeField]
    private Transform m_RightCharacterLimit;

    [SerializeField]
    private UIButton m_ConfirmButton;

    [SerializeField]
    private UIButton m_CancelButton;

    [SerializeField]
    private StoreVFXHandler m_VFXHandler;
    #endregion

    #region Private Fields
    /// <summary>
    /// Containers of the slots whose pack is not owned, in list order; ReorderCharacterAnchors
    /// spaces exactly these.
    /// </summary>
    private List<Transform> m_CharactersToReorder = new List<Transform>();
    /// <summary>
    /// Set by OnPurchaseSuccess and read by GainFocus.
    /// </summary>
    private bool m_WasPurchaseSuccessful;
    #endregion

    #region Data
    /// <summary>
    /// True from a selection until the cancel animation finishes; while true, OnNotify ignores
    /// further character taps.
    /// </summary>
    private bool m_IsCharacterSelected;
    private GameEnums.eCharacters m_SelectedCharacter;
    /// <summary>
    /// Slot whose box matched the selection in OnCharacterButtonFired; OnConfirmFired reads its
    /// PackName. If the newly chosen slot has no BoxAnchor, this keeps the previous value.
    /// </summary>
    private CharacterSelectAnchor m_SelectedCharacterAnchor;

    /// <summary>
    /// Static so that the static SetupStoreEventNotifications can hold the store's dialogs between
    /// OnViewLoaded replacing them and CloseView putting them back.
    /// </summary>
    private static IStoreEventNotification m_OriginalPurchaseSucceeded;
    private static IStoreEventNotification m_OriginalPurchaseFailed;
    #endregion

    #region View overrides
    protected override void Awake()
    {
        base.Awake();

        if (m_ConfirmButton != null)
        {
            m_ConfirmButton.RegisterObserver(this);
        }
        if (m_CancelButton != null)
        {
            m_CancelButton.RegisterObserver(this);
        }
        // Stays subscribed for the life of the view; OnDestroy removes it only while the store
        // singleton still exists.
        StoreFrontUnityIAPUtility.Instance.PurchaseSucceeded += OnPurchaseSuccess;

        if (m_VFXHandler != null)
        {
            // Fills the handler's light-attribute table; in play mode its per-frame shader update
            // has no entries to push without this call.
            m_VFXHandler.Initialize();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Remove listeners
        if (!StoreFrontUnityIAPUtility.IsInstanceNull)
        {
            StoreFrontUnityIAPUtility.Instance.PurchaseSucceeded -= OnPurchaseSuccess;
        }

        if (m_ConfirmButton != null)
        {
            m_ConfirmButton.UnregisterObserver(this);
        }
        if (m_CancelButton != null)
        {
            m_CancelButton.UnregisterObserver(this);
        }

        // Release each character anchor
        for (int i = 0; i < m_CharacterAnchors.Count; i++)
        {
            var anchor = m_CharacterAnchors[i];
            if (anchor.CharacterAnchor != null)
            {
                // Tears down each spawned character; slots skipped at load have no CharacterAnchor
                // and are left alone.
                anchor.CharacterAnchor.StartDestruction(false);
            }
        }
        m_CharactersToReorder.Clear();
        m_CharactersToReorder = null;

        if (!VoiceoverManager.IsInstanceNull)
        {
            VOController.StopCurrentVoiceOver();
        }
    }

    public override void GainFocus(Dictionary<string, object> parameters)
    {
		base.GainFocus(parameters);

        // If we just returned from purchasing a free pack,
        // play the purchase success animation
        if (m_WasPurchaseSuccessful)
        {
            // Runs when the view regains focus after OnPurchaseSuccess: Ralvovik and the picked
            // character animate, and the popup closes 1.5 seconds later through the flow manager.
            PlayTriggerForCharacter(GameEnums.eCharacters.RALVOVIK, GameEnums.eCharacterAnimationTriggers.WISH_GIDDY);
            PlayTriggerForCharacter(m_SelectedCharacter, GameEnums.eCharacterAnimationTriggers.DANCE);

            DelayCall.BySeconds(1.5f, () => FlowManager.Instance.TriggerAction("CLOSE_POPUP", null, null, LoadSceneMode.Additive), string.Empty);
        }
    }
        
	public override void OnViewLoaded(Dictionary<string, object> parameters) 
	{
		base.OnViewLoaded (parameters);

        // Must run before any purchase so that the success or failure result shows this popup's
        // dialogs; CloseView undoes it.
        SetupStoreEventNotifications(false);

        // Disable the virtual mirror camera
        if (!CameraManager.IsInstanceNull && CameraManager.Instance.HasCamera("VirtualMirrorSceneCamera"))
        {
            CameraManager.Instance["VirtualMirrorSceneCamera"].gameObject.SetActive(false);
        }

        ApplicationServices.Instance.LoadingScreenService.PlayWhiteScreenFadeOut(false, -1f);

        if (!GameServices.IsInstanceNull)
        {
            GameServices.Instance.UIService.ShowUI(false);
        }

		// Load the freepack icons
        for (int i = 0; i < m_CharacterAnchors.Count; i++)
        {            
            var anchor = m_CharacterAnchors[i];
            if (anchor != null)
            {
                // Owned packs are hidden and get no character or listeners, so they cannot be
                // picked again.
                if(IsCharacterPackAlreadyBought(anchor.PackName))
                {
                    anchor.CharacterContainer.gameObject.SetActive(false);
                }
                else
                {
                    if (anchor.CharacterContainer != null)
                    {
                        m_CharactersToReorder.Add(anchor.CharacterContainer);
                    }

                    if (anchor.Anchor != null)
                    {
                        // Spawns the character under its anchor; a null result skips the wish
                        // pause here and every later trigger for this slot.
                        anchor.CharacterAnchor = GetCharacter(anchor.Character, anchor.Anchor, anchor.Animation);

                        // Pause any ongoing wish
                        if (anchor.CharacterAnchor != null)
                        {
                            // Pauses any wish the spawned character's WishReceiver has in
                            // progress.
                            if (anchor.CharacterAnchor.GetInteractiveComponent<CharacterComponent>() != null &&
                                anchor.CharacterAnchor.GetInteractiveComponent<CharacterComponent>().WishReceiver != null)
                            {
                                var wr = anchor.CharacterAnchor.GetInteractiveComponent<CharacterComponent>().WishReceiver;
                                wr.TryPauseOngoingWish();
                            }
                        }
                    }

                    // Register to listen to the character's button click
                    if (anchor.Button != null)
                    {
                        // Both buttons notify OnNotify, which maps either one back to this slot.
                        anchor.Button.RegisterObserver(this);
                    }

                    // Register to listen to the character's main button
                    if (anchor.CharacterTapButton != null)
                    {
                        anchor.CharacterTapButton.RegisterObserver(this);
                    }
                }
            }            
        }

        // Respaces only when at least two slots were left out. With 4 slots and 2 unowned
        // containers, 2 < 3 passes and they are respaced; with 3 unowned containers they keep
        // their authored positions.
        if(m_CharactersToReorder.Count < m_CharacterAnchors.Count - 1)
        {
            ReorderCharacterAnchors();
        }

        // Other characters should have already been greeting, so we only want ralvovik to do something here
        PlayTriggerForCharacter(GameEnums.eCharacters.RALVOVIK, GameEnums.eCharacterAnimationTriggers.CONVERSATION_START_THINK);

        // Hides the main menu camera while the popup shows; CloseView turns it back on.
        SetMainMenuCameraActive(false);

        // This delay is to sync the dialogue with the animation greeting
        DelayCall.BySeconds(1.5f, () => VOController.PlayVoiceOver("DEFAULT_FREE_UNLOCK_SEQUENCE", null, 30, string.Empty), string.Empty);
    }

    public override void CloseView(Dictionary<string, object> parameters)
    {
        // Re-enable the virtual mirror camera before closing
        if (!CameraManager.IsInstanceNull && CameraManager.Instance.HasCamera("VirtualMirrorSceneCamera"))
        {
            CameraManager.Instance["VirtualMirrorSceneCamera"].gameObject.SetActive(true);
        }

        // Restores the store's saved purchase dialogs before the base close runs.
        SetupStoreEventNotifications(true);
        SetMainMenuCameraActive(true);

        base.CloseView(parameters);
    }

    public override void OnNotify(ISubject subject, object args) 
	{
		base.OnNotify(subject, args);

        // Every registered UIButton routes here. Each slot's two buttons, then Confirm, then
        // Cancel are tested in turn.
        if (subject is UIButton)
        {
            // Check if a character was selected
            for (int i = 0; i < m_CharacterAnchors.Count; i++)
            {
                var anchor = m_CharacterAnchors[i];
                if (anchor != null)
                {
                    if ((anchor.Button != null && anchor.Button.IsFired(subject, args)) ||
                        (anchor.CharacterTapButton != null && anchor.CharacterTapButton.IsFired(subject, args)))
                    {
                        // Ignored while a selection is showing, so taps during the animations
                        // cannot switch characters.
                        if (!m_IsCharacterSelected)
                        {
                            OnCharacterButtonFired(anchor.Character);
                        }
                    }
                }
            }

            if(m_ConfirmButton != null && m_ConfirmButton.IsFired(subject, args))
            {
                OnConfirmFired();
            }

            if(m_CancelButton != null && m_CancelButton.IsFired(subject, args))
            {
                OnCancelFired();
            }
        }
    }
    #endregion

    #region CharacterSelectPopupView
    /// <summary>
    /// Determine if character pack is already bought or not.
    /// </summary>
    /// <returns><c>true</c> if is character pack already bought the specified freePackName; otherwise, <c>false</c>.</returns>
    /// <param name="freePackName">Free pack name.</param>
    protected bool IsCharacterPackAlreadyBought(string freePackName)
    {           
        //Get non-free product name equivalent.
        var nonFreePackName = freePackName.Replace("Free", string.Empty);

        // Removes every occurrence of Free to get the paid id, e.g. PackAFree becomes PackA. A
        // name that is only Free leaves an empty string and counts as not bought.
        if (!string.IsNullOrEmpty(nonFreePackName))
        {            
            // Reports the pack as owned only when the store knows the product and marks it
            // purchased; an unknown id counts as not bought.
            var storeProduct = Store.Instance.GetProduct(nonFreePackName);
            if(storeProduct != null && storeProduct.IsPurchased)
            {                
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Lowercases first so all-caps enum names such as RALVOVIK become Ralvovik.
    /// </summary>
    private static string ToTitleCase(string text)
    {
        // Uses the current culture, so casing follows the device locale.
        return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(text.ToLower());
    }

    #region Popup Events
    private void OnConfirmFired()
    {
        string product = string.Empty;
        // Buys the pack of the last matched slot; with no selection or an empty PackName, nothing
        // happens.
        if (m_SelectedCharacterAnchor != null && !string.IsNullOrEmpty(m_SelectedCharacterAnchor.PackName))
        {
            product = m_SelectedCharacterAnchor.PackName;
        }

        if (!string.IsNullOrEmpty(product))
        {
            StoreProduct storeProduct = Store.Instance.GetProduct(product);
            if (storeProduct != null)
            {
                // Success is observed through the PurchaseSucceeded subscription made in Awake.
                CharacterSelectPopupUtility.PurchaseProduct(storeProduct);
            }
        }        
    }

    private void OnCancelFired()
    {
        // Find anchor character
        CharacterSelectAnchor selectedAnchor = null;
        // Finds the slot again by m_SelectedCharacter instead of using m_SelectedCharacterAnchor,
        // so a selected slot without a BoxAnchor is still found.
        for (int i = 0; i < m_CharacterAnchors.Count; i++)
        {
            var anchor = m_CharacterAnchors[i];
            if (anchor != null)
            {
                if (anchor.Character == m_SelectedCharacter)
                {
                    selectedAnchor = anchor;
                    break;
                }
            }
        }

        if (selectedAnchor != null)
        {
            // Animate the popup
            if (m_PopupAnchor != null)
            {
                // Shrinks the popup away over the same 0.5 seconds in which the character travels
                // back.
                m_PopupAnchor.DOScale(Vector3.zero, 0.5f);
            }

            // Animate the character back
            Sequence mySequence = new Sequence();

            if (selectedAnchor != null && selectedAnchor.CharacterAnchor != null)
            {
                mySequence.Append(selectedAnchor.CharacterAnchor.transform.DOMove(selectedAnchor.Anchor.transform.position, 0.5f));
                // Uniform target scale is the anchor's local X scale times its world X scale;
                // local 2 and world 2 give 4 on every axis.
                mySequence.Join(selectedAnchor.CharacterAnchor.transform.DOScale(selectedAnchor.Anchor.localScale.x * selectedAnchor.Anchor.lossyScale.x, 0.5f));
            }

            // Waits for the 0.5-second return tween before restoring the box and the other slots.
            DelayCall.BySeconds(0.5f, () =>
            {
                // Animate back all the characters and boxes
                selectedAnchor.BoxAnchor.gameObject.SetActive(true);
                // The box grows back to DEFAULT_BOX_SCALE_Y. Only after that does the character
                // return under its anchor and the selection unlock, so taps stay ignored for about
                // a second after cancel.
                selectedAnchor.BoxAnchor.transform.DOScaleY(DEFAULT_BOX_SCALE_Y, 0.5f).OnComplete(() =>
                {
                    // Move back the character to the anchor
                    if (selectedAnchor.CharacterAnchor != null)
                    {
                        selectedAnchor.CharacterAnchor.transform.SetParent(selectedAnchor.Anchor);
                    }

                    m_IsCharacterSelected = false;
                });

                // Animate back the character anchors and boxes
                for (int i = 0; i < m_CharacterAnchors.Count; i++)
                {
                    var nonSelectedAnchor = m_CharacterAnchors[i];
                    if (nonSelectedAnchor != null)
                    {
                        // Animate back only the unselected boxes
                        if (nonSelectedAnchor.BoxAnchor != null &&
                            nonSelectedAnchor.Character != m_SelectedCharacter)
                        {
                            // Raises each unselected box 1200 units from its current spot, undoing
                            // the -1200 from OnCharacterButtonFired, and re-enables its tap only
                            // on arrival.
                            nonSelectedAnchor.BoxAnchor.transform.DOLocalMoveY(1200, 0.5f).SetRelative().OnComplete(() =>
                            {
                                // Re-register to listen to tapping on the character                                        
                                if (nonSelectedAnchor.CharacterTapButton != null)
                                {
                                    nonSelectedAnchor.CharacterTapButton.SetEnabled(true);
                                }
                            });
                        }

                        // Animate back all the buttons
                        if (nonSelectedAnchor.Button != null)
                        {
                            // Every slot's button, the selected one included, rises 200 units to
                            // undo the -200 and is enabled once it lands.
                            nonSelectedAnchor.Button.transform.DOLocalMoveY(200, 0.5f).SetRelative().OnComplete(() =>
                            {                                
                                nonSelectedAnchor.Button.SetEnabled(true);
                            });
                        }
                    }
                }
            }, string.Empty);
        }
    }

    private void OnCharacterButtonFired(GameEnums.eCharacters character)
    {
        // Plays on every accepted selection, before any state changes.
        VOController.PlayVoiceOver("DEFAULT_FREE_UNLOCK_CONFIRM", null, 30, string.Empty);
        m_SelectedCharacter = character;
        m_IsCharacterSelected = true;

        // Update popup character name text
        if (m_PopupCharacterName != null)
        {
            m_PopupCharacterName.text = string.Format(CHARACTER_NAME_FORMAT, ToTitleCase(character.ToString()));
        }

        // Animate other buttons out and boxes back
        for (int i = 0; i < m_CharacterAnchors.Count; i++)
        {
            var anchor = m_CharacterAnchors[i];
            if (anchor != null)
            {
                // Disable all buttons
                if (anchor.Button != null)
                {
                    // Every button is disabled and dropped 200 units, the selected slot's
                    // included, so OnCancelFired can raise them all the same way.
                    anchor.Button.SetEnabled(false);
                    anchor.Button.transform.DOLocalMoveY(-200, 0.5f).SetRelative();
                }

                // Disable all character taps
                if (anchor.CharacterTapButton != null)
                {
                    anchor.CharacterTapButton.SetEnabled(false);
                }

                // Animate out boxes that are not selected
                if (anchor.BoxAnchor != null)
                {
                    if (character != anchor.Character)
                    {
                        // Unselected boxes slide 1200 units down from wherever they are.
                        anchor.BoxAnchor.transform.DOLocalMoveY(-1200, 0.5f).SetRelative();
                    }
                    else
                    {
                        // Parent the character to the selected box
                        m_SelectedCharacterAnchor = anchor;
                        if (anchor.CharacterAnchor != null)
                        {
                            // Re-parents the character to the box's parent before the box is
                            // squashed and deactivated; OnCancelFired later parents it back under
                            // Anchor.
                            anchor.CharacterAnchor.transform.SetParent(anchor.BoxAnchor.parent);
                        }

                        if (m_SelectedCharacterAnchor != null)
                        {
                            // The reaction trigger fires at once, while the box starts to squash.
                            PlayTriggerForCharacter(m_SelectedCharacterAnchor.CharacterAnchor, GameEnums.eCharacterAnimationTriggers.REACTION);
                        }

                        // The box squashes to zero height in 0.5 seconds, then deactivates and the
                        // popup opens. At the same moment the character starts moving to the popup
                        // anchor and growing to scale 195.
                        anchor.BoxAnchor.transform.DOScaleY(0, 0.5f).OnComplete(() =>
                        {
                            anchor.BoxAnchor.gameObject.SetActive(false);

                            // Animate popup
                            if (m_PopupAnchor != null)
                            {
                                m_PopupAnchor.DOScale(Vector3.one, 0.5f);
                                if (anchor.CharacterAnchor != null)
                                {
                                    Sequence mySequence = new Sequence();
                                    mySequence.Append(anchor.CharacterAnchor.transform.DOMove(m_PopupCharacterAnchor.transform.position, 0.5f));
                                    mySequence.Join(anchor.CharacterAnchor.transform.DOScale(Vector3.one * 195, 0.5f));
                                }
                            }
                        });
                    }
                }
            }
        }
    }
    #endregion
    private InteractiveObject GetCharacter(GameEnums.eCharacters character, Transform anchor, GameEnums.eCharacterAnimation animation = GameEnums.eCharacterAnimation.NONE)
    {
        // Returns null when instantiation fails; the caller null-checks the result.
        var intObj = CharacterData.InstantiateCharacter(character);
        if (intObj != null)
        {
            intObj.SetParent(anchor, true); // We don't want to override the rotation and scale
            var cc = intObj.GetInteractiveComponent<CharacterComponent>();
            if (cc != null)
            {
                // Loads the character's data and initializes it first; the layer change, look-at
                // and animation all follow these two calls.
                intObj.Load(ApplicationServices.Instance.CharactersService.GetCharacterLoadData(cc));
                intObj.Initialize();
                cc.CharacterCustomizations.ChangeLayer("CharacterSelect");
                cc.LookAtTransform(m_Camera.transform, Vector3.zero, false);
                cc.SetAsUICharacter();

                // NONE skips the explicit animation.
                if (animation != GameEnums.eCharacterAnimation.NONE)
                {
                    cc.CharacterAnimationController.PlayAnimation(animation);
                }
            }
        }

        return intObj;
    }

    private void OnPurchaseSuccess(string productId)
    {
        // Read by GainFocus, which runs the celebration once focus returns.
        m_WasPurchaseSuccessful = true;

        // We're going to disable the buttons to stop the user
        // from going back before completing the animation
        if (m_ConfirmButton != null)
        {
            m_ConfirmButton.SetEnabled(false);
        }
        if (m_CancelButton != null)
        {
            m_CancelButton.SetEnabled(false);
        }
    }

    private void PlayTriggerForCharacter(InteractiveObject characterInteractiveObject, GameEnums.eCharacterAnimationTriggers trigger)
    {
        // Does nothing when the object or its CharacterComponent is missing.
        if (characterInteractiveObject != null)
        {
            CharacterComponent cc = characterInteractiveObject.GetInteractiveComponent<CharacterComponent>();
            if (cc != null)
            {
                cc.CharacterAnimationController.PlayTrigger(trigger, true);
            }
        }
    }

    private void PlayTriggerForCharacter(GameEnums.eCharacters character, GameEnums.eCharacterAnimationTriggers trigger)
    {
        // Triggers only the first slot with this character and a spawned instance. If the pack was
        // owned and nothing spawned, nothing plays.
        for (int i = 0; i < m_CharacterAnchors.Count; i++)
        {
            var anchor = m_CharacterAnchors[i];
            if (anchor != null &&
                anchor.Character == character &&
                anchor.CharacterAnchor != null)
            {
                PlayTriggerForCharacter(anchor.CharacterAnchor, trigger);
                break;
            }
        }
    }

    private void ReorderCharacterAnchors()
    {
        // Splits the span between the limits into Count + 1 gaps. Limits at x -6 and 6 with 2
        // characters give a gap of 4, placing them at -2 and 2. Only X changes.
        float limitWidth = Mathf.Abs(m_LeftCharacterLimit.position.x - m_RightCharacterLimit.position.x);
        float distanceBetweenChars = limitWidth / (m_CharactersToReorder.Count + 1);

        for (int i = 0; i < m_CharactersToReorder.Count; i++)
        {
            float posX = m_LeftCharacterLimit.position.x + ((i + 1) * distanceBetweenChars);
            m_CharactersToReorder[i].position = new Vector3(posX, m_CharactersToReorder[i].position.y, m_CharactersToReorder[i].position.z);
        }
    }

    private static void SetMainMenuCameraActive(bool active)
    {
        // Requires the CameraManager instance to exist.
        if (CameraManager.Instance.HasCamera("MainMenuCamera"))
        {
            CameraManager.Instance["MainMenuCamera"].gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// False saves the store's current success and failure dialogs in the static fields and
    /// installs CharacterSelectDialog instances. True puts back each saved value that is non-null.
    /// OnViewLoaded passes false and CloseView passes true; the calls must stay paired, or the
    /// saved originals are overwritten.
    /// </summary>
    private static void SetupStoreEventNotifications(bool useOriginal)
    {
        if (!useOriginal)
        {
            m_OriginalPurchaseSucceeded = StoreEventNotifications.PurchaseSucceeded;
            m_OriginalPurchaseFailed = StoreEventNotifications.PurchaseFailed;

            // Setup new dialogs
            StoreEventNotifications.PurchaseSucceeded = new CharacterSelectDialog(DIALOG_SUCCESS_KEY);
            StoreEventNotifications.PurchaseFailed = new CharacterSelectDialog(DIALOG_FAILED_KEY);
        }
        else
        {
            if (m_OriginalPurchaseSucceeded != null)
            {
                StoreEventNotifications.PurchaseSucceeded = m_OriginalPurchaseSucceeded;
            }

            if (m_OriginalPurchaseFailed != null)
            {
                StoreEventNotifications.PurchaseFailed = m_OriginalPurchaseFailed;
            }
        }
    }
    #endregion
}
