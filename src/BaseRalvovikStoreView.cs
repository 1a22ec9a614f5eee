/*
 * Sets up the store screen and ties in-app purchase and restore events to its UI, camera, audio,
 * scene navigation and telemetry. Awake subscribes to the store events, initializes the VFX
 * handler, and blocks touches with the close button disabled. OnViewLoaded then reads where the
 * store was opened from and why, and plays the loading-screen outro. When that outro ends,
 * OnStoreLoadingFinished lifts the blockers and enables the close button. A successful purchase
 * records the product ID and sets m_WasPurchaseSuccessful, which TriggerClose later reads together
 * with the origin view to choose the flow action that leaves the store.
 */
using UnityEngine;
using TelraTia.StoreFront.Views;
using TelraTia.Telemetry;
using System;
using System.Collections.Generic;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;
using TelraTia.PackDefinitionModule;

/// <summary>
/// Ralvovik implementation of the base store view.
/// </summary>
public class BaseRalvovikStoreView : StoreView
{
	public const string LEGAL_PURCHASE_ALLOW = "LEGAL_PURCHASE_ALLOW";
	public const string LEGAL_SUBSCRIPTION_ALLOW = "LEGAL_SUBSCRIPTION_ALLOW";
	public const string LEGAL_PURCHASE_OR_SUBSCRIPTION_ALLOW = "LEGAL_PURCHASE_OR_SUBSCRIPTION_ALLOW";

#region CONSTANTS
	/// <summary>
	/// User-property keys written by HandleFromTrayUpsellTelemetry and TriggerClose when an upsell
	/// converts. Each timestamp property receives the current validated date formatted with the "d"
	/// pattern.
	/// </summary>
	private const string TRAY_CHARACTER_CONVERSION_TELEMETRY_KEY = "TrayCharacterConversion";
	private const string TRAY_CHARACTER_CONVERSION_TIMESTAMP_TELEMETRY_KEY = "TrayCharacterConversionTimestamp";
	private const string SEED_TRAY_CONVERSION_TIMESTAMP = "SeedTrayConversionTimestamp";
	private const string INGREDIENT_TRAY_CONVERSION_TIMESTAMP = "IngredientTrayConversionTimestamp";
	private const string DECORATION_TRAY_CONVERSION_TIMESTAMP = "DecorationConversionTimestamp";
	private const string GARDEN_TOOLS_TRAY_CONVERSION_TIMESTAMP = "GardenToolsConversionTimestamp";
	private const string POOL_DECK_TRAY_CONVERSION_TIMESTAMP = "PoolDeckConversionTimestamp";
	private const string CUSTOMIZATION_TRAY_CONVERSION_TIMESTAMP = "CustomizationConversionTimestamp";
	private const string MAIN_MENU_CONVERSION_TIMESTAMP = "MainMenuUpsell_Timestamp";
	private const string GIFT_POPUP_CONVERSION_TIMESTAMP = "GiftUpsell_Timestamp";
	private const string EASTER_POPUP_CONVERSION_TIMESTAMP = "EasterEvent_Timestamp";
	private const string VIDEO_UPSELL_PURCHASE_KEY = "VideoUpsell_Purchase";
	private const string VIDEO_UPSELL_TIMESTAMP_KEY = "VideoUpsell_Timestamp";
	private const string VIRTUAL_MIRROR_HUMAN_CONVERSION = "VirtualMirrorHuman_Conversion";
	private const string VIRTUAL_MIRROR_HUMAN_TIMESTAMP = "VirtualMirrorHuman_Timestamp";
	private const string VIRTUAL_MIRROR_PET_TIMESTAMP = "VirtualMirrorPet_Timestamp";
	private const string HARVEST_FESTIVAL_CONVERSION = "HarvestFestivalConversion";
	private const string HARVEST_FESTIVAL_TIMESTAMP = "HarvestFestivalConversionTimestamp";

	public const string SNAP_KEY = "SnapToItem";
	public const string SCROLL_KEY = "ScrollToItem";
	
	// CONSTANTS
	protected readonly Vector3 IPAD_CAMERA_LOCAL_POSITION = new Vector3(-23f, 350f, -2241f);
	/// <summary>
	/// Local camera positions for device layouts. The UNLOCK_ALL variants sit lower and further
	/// back (y 262, z -2770) than the regular ones (y 350, z -2241).
	/// </summary>
	protected readonly Vector3 UNLOCK_ALL_IPAD_CAMERA_LOCAL_POSITION = new Vector3(-23f, 262f, -2770f);
	protected readonly Vector3 IPHONE_CAMERA_LOCAL_POSITION = new Vector3(-23f, 350f, -2241f);
	protected readonly Vector3 UNLOCK_ALL_IPHONE_CAMERA_LOCAL_POSITION = new Vector3(-23f, 262f, -2770f);

	/// <summary>
	/// DisplayPurchaseSuccessfulMessageBox prefixes the no-ads key with "FULL_" before looking up
	/// its localized text.
	/// </summary>
	protected const string NO_ADS_SUCCESS_POP_UP_KEY = "NO_ADS_SUCCESS_POP_UP";
	protected const string SUBSCRIBE_THANK_YOU_POP_UP_KEY = "SUBSCRIBE_THANK_YOU";
	/// <summary>
	/// ViewLoadedBehaviour applies this value to the GUI camera unless the store was opened from
	/// settings. CloseView puts the recorded original value back.
	/// </summary>
	protected const float STORE_FAR_CLIP_PLANE = 840f;

	protected const string SETTINGS_VIEW_KEY = "SETTINGS";
	protected const string GO_TO_CHARACTER_SELECT_POPUP = "GO_TO_CHARACTER_SELECT_POPUP";
	protected const string CHARACTER_SELECT_POPUP_VIEW_NAME = "CHARACTER_SELECT_POPUP";
	protected const string SHOW_UNLOCK_ALL_CONFIGURATION_KEY = "Store_ShowUnlockAll";
	protected const bool SHOW_UNLOCK_ALL_DEFAULT_VALUE = true;
	protected const int NO_INDEX = -1;

	/// <summary>
	/// After a daily-gift upsell that bought an unlock-all or subscription product, this replaces
	/// the close action saved in TriggerClose. The house transition then ends in the main menu
	/// instead of the game scene.
	/// </summary>
	protected const string VIEW_ACTION_POST_UNLOCK_ALL_SUBSCRIPTION_PAYOFF = "CLOSE_MAIN_MENU";
	protected const string VIEW_ACTION_POST_UNLOCK_ALL_SUBSCRIPTION_PAYOFF_LOADING = "CLOSE_MAIN_MENU_LOADING";
	/// <summary>
	/// A product ID containing this substring is treated as a subscription. It selects the
	/// thank-you message and counts in HasPurchasedUnlockAllOrSusbcriptionThisSession.
	/// </summary>
	protected const string SUBSCRIPTION_ALL_AROUND_KEY_WORD = "Month";

	/// <summary>
	/// Maps the view the store was opened from to the flow action that returns there without a
	/// loading screen. TriggerClose uses this map when nothing was bought, and unknown origins fall
	/// back to the MAIN_MENU entry.
	/// </summary>
	protected static readonly Dictionary <string, string> VIEW_TO_ACTION_MAP = new Dictionary<string, string>
	{
		{ SETTINGS_VIEW_KEY, "CLOSE_SETTINGS" },
		{ "VIRTUAL_MIRROR", "CLOSE_MIRROR" },
		{ "HAIR_STYLING", "CLOSE_HAIR_STYLING" },
		{ "PET_VIRTUAL_MIRROR", "CLOSE_PET_MIRROR" },
		{ "GAME_SCENE", "CLOSE_GAME_SCENE" },
		{ "MAIN_MENU", "CLOSE_MAIN_MENU" },
	};

	/// <summary>
	/// Loading-screen variants of the close actions, preferred by TriggerClose when the store
	/// service asks for a loading screen. Only these three origins have one; other origins fall
	/// back to VIEW_TO_ACTION_MAP. Every value ends in "_LOADING", which the deferred close step
	/// reroutes through "GO_TO_BUFFER".
	/// </summary>
	protected static readonly Dictionary<string, string> CLOSE_ACTION_MAP = new Dictionary<string, string>
	{
		{ SETTINGS_VIEW_KEY, "CLOSE_SETTINGS_LOADING" },
		{ "GAME_SCENE", "CLOSE_GAME_SCENE_LOADING" },
		{ "MAIN_MENU", "CLOSE_MAIN_MENU_LOADING" },
	};
		
#endregion

#region GameObjects/Components
	/// <summary>
	/// Both blockers are switched on in Awake and again in OnViewLoaded. They stay on until
	/// OnStoreLoadingFinished switches them off.
	/// </summary>
	[SerializeField]
	[Header("BaseRalvovikStoreView - TouchBlockers")]
	protected TouchBlocker m_FrontStoreLayerTouchBlocker; // Touch-blocker for 3d-objects in the store, including the purchase buttons.
	[SerializeField]
	protected TouchBlocker m_FrontStoreGUILayerTouchBlocker; // Touch-blocker for the gui system in front of the store gui layer (the UGUI canvas in the store scene.)
	
	/// <summary>
	/// Optional: every use is null-checked. The button is disabled in Awake and enabled when the
	/// loading outro finishes. Its fire notification arrives through OnNotify and starts the close.
	/// </summary>
	[Header("BaseRalvovikStoreView - UI Components")]
	[SerializeField]
	protected UIButton m_CloseButton;
	
	/// <summary>
	/// SetPopupTextStatus shows this object only while no product has been purchased, and refreshes
	/// it on load, on purchase and on restore.
	/// </summary>
	[Header("BaseRalvovikStoreView - OtherComponents")]
	[SerializeField]
	protected Transform m_TogglePopupText;		// The popup text Transform will be toggled between Restore/Unlock when purchase occurs.
	[SerializeField]
	protected LocalizedText m_PopupText;		// The LocalizedText component that will have its text key and parameters updated.
	/// <summary>
	/// Initialized in Awake after base.Awake and without a null check, so it has to be assigned in
	/// the inspector.
	/// </summary>
	[SerializeField]
	protected StoreVFXHandler m_VFXHandler;
#endregion

#region VARIABLES
	/// <summary>
	/// Cleared only in OnDestroy, so it spans the whole life of the view. Duplicates are possible,
	/// because an ID is added on every success event.
	/// </summary>
	protected List<string> m_StoreProductsPurchasedThisSession = new List<string>(); // Keeps track of what products have been purchased this session, IAP invokes its PurchaseSuccessEvent whenever any product is purchased, including subscriptions.
	public bool IsInPayoffAnimation { get { return m_IsInPayoffAnimation; } }
	protected string CustomFromViewKey { get { return m_CustomFromViewKey; } }

	/// <summary>
	/// Set in OnPurchaseSuccess. GainFocus and TriggerClose branch on it, and it is also passed to
	/// the house transition intro.
	/// </summary>
	protected bool m_WasPurchaseSuccessful;
	/// <summary>
	/// True only when the last status update moved from Subscribed or Trial to any other status.
	/// </summary>
	protected bool m_WasSubscriptionCancelled;
	/// <summary>
	/// The view the store was entered from, with "BUFFER" resolved to the real origin. It is the
	/// key into both close maps.
	/// </summary>
	protected string m_CustomFromViewKey;
	/// <summary>
	/// Room ID received on load. TriggerClose forwards it as ROOM_ID_TO_LOAD_KEY unless the store
	/// came from the daily gift popup, and in doing so it overwrites the room chosen by the
	/// purchase branch.
	/// </summary>
	protected string m_FromLoadingView;
	protected string m_UpsellitemID;
	/// <summary>
	/// The deferred close step saves the action and its parameters here so OnLoadingScreenIntroDone
	/// can trigger them once the house transition intro has played.
	/// </summary>
	protected string m_CloseFlowAction;
	protected Dictionary<string, object> m_CloseFlowParameters;

	/// <summary>
	/// Stays 0 until ViewLoadedBehaviour records the camera value, and CloseView restores it only
	/// when it is non-zero.
	/// </summary>
	protected float m_OriginalFarClipPlane;
	/// <summary>
	/// True when nothing had been purchased at the moment the view loaded. It chooses the full
	/// no-ads success message.
	/// </summary>
	protected bool m_IsFirstPurchase;
	protected bool m_IsInPayoffAnimation;
	/// <summary>
	/// Set from the mere presence of a parameter key; the value is ignored. TriggerClose checks the
	/// daily gift flag first, so it wins if both are set.
	/// </summary>
	protected bool m_IsFromSeedUpsell;
	protected bool m_IsFromDailyGiftUpsell;
	/// <summary>
	/// Parsed from FROM_POPUP_TYPE. TriggerClose skips the upsell tray telemetry when it equals
	/// NONE.
	/// </summary>
	protected GameEnums.eUpsellType m_FromUpsellPopupType;
#endregion

#region MONOBEHAVIOURS

	protected override void Awake()
	{
		// NOTE: Order of these calls is critical! ***DO NOT MOVE*** the base.Awake().
		// base.Awake() will initialize child behaviours like the VFX Handler, which needs to occur AFTER the other initializations in this function.
		base.Awake();

		// Set the popup text status once.
		SetPopupTextStatus();

		// Subscribe to the purchase and restore events.
		Store.PurchaseSucceeded -= OnPurchaseSuccess;
		// Removing each handler before adding it keeps a single subscription from this object even
		// if Awake runs again. OnDestroy removes both handlers.
		Store.PurchaseSucceeded += OnPurchaseSuccess;
		Store.PurchaseRestoreSucceeded -= OnRestoreSuccess;
		Store.PurchaseRestoreSucceeded += OnRestoreSuccess;

		// Initialize the VFX Handler.
		m_VFXHandler.Initialize();

		// Touches stay blocked from creation until the loading outro reports completion.
		SetTouchBlockingStatus(true);

		// The close button is registered here but stays disabled, so the store cannot be closed
		// while its loading transition is still running.
		if(m_CloseButton != null)
		{
			m_CloseButton.RegisterObserver(this);
			m_CloseButton.SetEnabled(false);
		}
	}

	/// <summary>
	/// Each unsubscribe is guarded by an instance check, so singletons already torn down are
	/// skipped rather than accessed.
	/// </summary>
	protected override void OnDestroy()
	{
		m_StoreProductsPurchasedThisSession.Clear();

		if(!SingletonComponent<Store>.IsInstanceNull)
		{
			Store.PurchaseSucceeded -= OnPurchaseSuccess;
			Store.PurchaseRestoreSucceeded -= OnRestoreSuccess;
		}

		if (!FlowManager.IsInstanceNull)
		{
			FlowManager.Instance.OnLoadingScreenHidden -= OnStoreLoadingFinished;
		}

		if (!ApplicationServices.IsInstanceNull)
		{
			ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone -= OnStoreLoadingFinished;
		}
		
		if(!GardeTro.SubscriptionManager.IsInstanceNull)
		{
			GardeTro.SubscriptionManager.Instance.SubscriptionStatusChanged -= OnSubscriptionStatusUpdated;
		}

		if (m_CloseButton != null)
		{
			m_CloseButton.UnregisterObserver(this);
		}
	}

	// Called when the application is paused or resumed.
	protected void OnApplicationPause(bool isPaused)
	{
		if(!isPaused && m_CloseButton != null)
		{
			// This will ensure that the UI button state is properly set after game resume.
			m_CloseButton.CancelButton();
		}
	}
#endregion


#region VIEW HELPERS
	/// <summary>
	/// After a purchase, regaining focus calls the OnPurchaseSucessful hook. It is empty here, so
	/// subclasses can react.
	/// </summary>
	public override void GainFocus(Dictionary<string, object> parameters)
	{
		// This has to be here, because it ensures that the reward will be reset in backwards flows, 
		// for example going back to settings.
		base.GainFocus(parameters);

		if (m_WasPurchaseSuccessful)
		{
			OnPurchaseSucessful();
		}
	}

	/// <summary>
	/// Gives the GUI camera back the far clip plane recorded in ViewLoadedBehaviour.
	/// </summary>
	public override void CloseView(Dictionary<string, object> parameters)
	{
		base.CloseView(parameters);

		// A value of 0 means no original value was recorded, so the camera is left unchanged.
		if(m_OriginalFarClipPlane != 0)
		{
			CameraManager.Instance.GUICamera.farClipPlane = m_OriginalFarClipPlane;
		}
	}

	/// <summary>
	/// Notifications are forwarded to the base first. A fire from the close button then starts the
	/// close sequence.
	/// </summary>
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if (m_CloseButton != null && m_CloseButton.IsFired(subject, args))
		{
			StartTriggeringStoreClose();
		}
	}

	/// <summary>
	/// Public entry point for closing. It does nothing while the loading screen is showing or when
	/// the current flow view is not a store view, so taps during a transition cannot start a second
	/// close. Pending touches are cancelled before the back sound plays and TriggerClose runs.
	/// </summary>
	public void StartTriggeringStoreClose()
	{
		if (!ApplicationServices.Instance.LoadingScreenService.IsShowing && !FlowManager.IsInstanceNull && FlowManager.Instance.CurrentView != null && FlowManager.Instance.CurrentView is BaseRalvovikStoreView)
		{
			SingletonComponent<TouchManager>.Instance.CancelAllTouches();
			AudioManager.Instance.PlaySFX("BDH_UI_GenericBackButton", false, 0.0f, 1f);
			TriggerClose();
		}
	}

	/// <summary>
	/// Reads the entry context from parameters, blocks input, locks the game camera, plays the
	/// loading outro, subscribes to subscription changes and starts music. It calls
	/// ViewLoadedBehaviour last, because that hook reads CustomFromViewKey set earlier here.
	/// </summary>
	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);

		// Evaluated before any purchase in this view, so a purchase made here does not change the
		// message chosen later.
		m_IsFirstPurchase = !StoreUtility.IsAnyProductPurchased();

		ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType(AndroidBackButtonService.eBackButtonType.STORE);

		m_IsFromSeedUpsell = parameters.ContainsKey("FromSeedSpotlightPopup");
		m_IsFromDailyGiftUpsell = parameters.ContainsKey("FromDailyGiftPopup");

		// When the store was reached through the buffer view, the real origin comes from
		// BUFFER_FROM. For example, LastActiveViewKey "BUFFER" with BUFFER_FROM "GAME_SCENE" gives
		// "GAME_SCENE", which later selects CLOSE_GAME_SCENE or its loading variant.
		m_CustomFromViewKey = FlowManager.Instance.LastActiveViewKey;

		if (m_CustomFromViewKey == "BUFFER" && parameters.ContainsKey("BUFFER_FROM"))
		{
			m_CustomFromViewKey = parameters["BUFFER_FROM"].ToString();
		}

		Resources.UnloadUnusedAssets();

		// Optional callback run at once during load. A value that is not an Action fails the
		// as-cast and is skipped.
		if (parameters.ContainsKey("STORE_LOADED_ACTION_KEY"))
		{
			Action action = parameters["STORE_LOADED_ACTION_KEY"] as Action;

			if (action != null)
			{
				action ();
			}
		}

		if (parameters.ContainsKey("ROOM_ID_TO_LOAD_KEY"))
		{
			m_FromLoadingView = parameters["ROOM_ID_TO_LOAD_KEY"].ToString();
		}

		if (parameters.ContainsKey("UPSELL_ITEM_ID"))
		{
			// Hard cast: a value of this key that is not a string throws InvalidCastException.
			m_UpsellitemID = (string)parameters["UPSELL_ITEM_ID"];
		}

		if (parameters.ContainsKey("FROM_POPUP_TYPE"))
		{
			string fromUpsellPopupTypeString = parameters["FROM_POPUP_TYPE"].ToString();
			// Enum.Parse throws ArgumentException when the string does not name a member. The
			// store-opened upsell event is sent only for non-VIP users.
			m_FromUpsellPopupType = (GameEnums.eUpsellType)Enum.Parse(typeof(GameEnums.eUpsellType), fromUpsellPopupTypeString);
			if (!BDHHelper.IsUserVIP())
			{
				TriggerUpsellPopupTelemetry();
			}
		}

		// Touches are blocked again in case they were lifted by an earlier load;
		// OnStoreLoadingFinished lifts them.
		SetTouchBlockingStatus(true);
		CameraManager.Instance.SetGUICameraAudioListenerStatus(true);
		if (!GameServices.IsInstanceNull)
		{
			GameServices.Instance.CameraInteractiveObjectService.IsCameraLocked = true;
			GameServices.Instance.CameraInteractiveObjectService.SetCameraRenderer(false);
		}

		// In low memory situations, the loading screen is already started and playing the wallpaper.  In that case, we want to stop the wallpaper outro 
		// when we open the store, then restart it for the close.
		LoadingScreenService.eLoadingStatus status = ApplicationServices.Instance.LoadingScreenService.CurrentLoadingStatus;
		if(status == LoadingScreenService.eLoadingStatus.WALLPAPER_LOADING || status == LoadingScreenService.eLoadingStatus.INFO_LOADING)
		{
			// Whichever branch runs, OnStoreLoadingFinished removes itself from both events, so it
			// runs once per load.
			ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone -= OnStoreLoadingFinished;
			ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone += OnStoreLoadingFinished;

			// Music and SFX are turned off once the wallpaper or info begins playing, so we need to restart here
			ApplicationServices.Instance.LoadingScreenService.PlayHouseTransitionOutro(false);
		}
		else
		{
			FlowManager.Instance.OnLoadingScreenHidden -= OnStoreLoadingFinished;
			FlowManager.Instance.OnLoadingScreenHidden += OnStoreLoadingFinished;
			ApplicationServices.Instance.LoadingScreenService.PlayLoadingScreenOutro();
		}

		// Unlike OnDestroy, this accesses the subscription manager instance without a null check.
		SingletonComponent<GardeTro.SubscriptionManager>.Instance.SubscriptionStatusChanged -= OnSubscriptionStatusUpdated;
		SingletonComponent<GardeTro.SubscriptionManager>.Instance.SubscriptionStatusChanged += OnSubscriptionStatusUpdated;

		// Start music
		AudioManager.Instance.SetMusicAsLooping (true);
		AudioManager.Instance.PlayMusic ("BDH_Music_InGame", false, GameConstants.AudioVolumes.STORE_MUSIC_VOLUME);

		ViewLoadedBehaviour(parameters);
	}

	/// <summary>
	/// Detaches the loading handlers in case the view closes before the outro finished, so
	/// OnStoreLoadingFinished cannot run on a closed store.
	/// </summary>
	protected override void OnViewClosed ()
	{
		base.OnViewClosed ();

		if (!FlowManager.IsInstanceNull)
		{
			FlowManager.Instance.OnLoadingScreenHidden -= OnStoreLoadingFinished;
		}

		if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.LoadingScreenService != null)
		{
			ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone -= OnStoreLoadingFinished;
		}
	}

	/// <summary>
	/// Base-class close requests take the same path as the close button, minus its guards and
	/// sound.
	/// </summary>
	protected override void CloseStore()
	{
		TriggerClose();
	}
#endregion

#region CALLBACKS
	/// <summary>
	/// Inactive subscription callbacks are ignored as described below. Otherwise the purchase is
	/// recorded, the store and item services are told about it, the success message is shown and
	/// the pack payoff count is saved.
	/// </summary>
	protected virtual void OnPurchaseSuccess(StoreProduct storeProduct)
	{
		SubscriptionStoreProduct subProduct = storeProduct as SubscriptionStoreProduct;

		if(subProduct != null && subProduct.IsActive != true)
		{
			// This check is currently only for Android.  There are 2 packages, the old and the new one.  For some reason
			// with the new package, the PurchaseResult.NewTransaction is not nulled out in the IAP callback so this function triggers
			// twice, once with a question mark ? after the product name and once without it.
			return;
		}

		SetPopupTextStatus();

		// Clearing the last snapped pack before recording the purchase keeps the store from
		// snapping back to it.
		ApplicationServices.Instance.StoreService.ClearLastSnappedToPack();
		m_WasPurchaseSuccessful = true;
		m_StoreProductsPurchasedThisSession.Add(storeProduct.ID);

		ApplicationServices.Instance.StoreService.OnNewProductPurchased (storeProduct.ID);
		ApplicationServices.Instance.WinnableObjectManagerService.UnlockItemInBoughtPacks ();

		// A purchase was successful, notify the user
		DisplayPurchaseSuccessfulMessageBox(storeProduct);

		// This setup will allow us to play store transition payoff "new characters unlocked"
		SetupStorePackPurchasePayoff (ApplicationServices.Instance.StoreService.RecentlyPurchasedPacksNames);		
	}

	/// <summary>
	/// Only the popup text is refreshed; a restore does not set m_WasPurchaseSuccessful.
	/// </summary>
	protected virtual void OnRestoreSuccess()
	{
		SetPopupTextStatus();
	}

	/// <summary>
	/// Empty hook called from GainFocus after a successful purchase.
	/// </summary>
	protected virtual void OnPurchaseSucessful()
	{
	}
#endregion

#region Store Close/Purchase Helpers
	/// <summary>
	/// Chooses the flow action and parameters for leaving the store. For example, with nothing
	/// bought and a loading screen wanted: from "SETTINGS" it picks "CLOSE_SETTINGS_LOADING"; from
	/// "HAIR_STYLING" it picks "CLOSE_HAIR_STYLING", since that view has no loading entry; from an
	/// unmapped view it picks "CLOSE_MAIN_MENU". Any purchase sends the player to the game scene
	/// instead.
	/// </summary>
	protected virtual void TriggerClose()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();

		// Resuming first lets the close continue even if the store was paused.
		if (PauseManager.Instance.IsPaused)
		{
			PauseManager.Instance.Resume();
		}

		VOController.StopAllVoiceOvers();

		string action = string.Empty;

		ApplicationServices.Instance.StoreService.PackTappedToGetToStore = string.Empty;

		bool shouldUseLoadingScreen = ApplicationServices.Instance.StoreService.ShouldUseLoadingScreen();

		// After any purchase the store leaves for the game scene, whatever view it was opened
		// from.
		if(m_WasPurchaseSuccessful)
		{
			if (shouldUseLoadingScreen)
			{
				action = "CLOSE_GAME_SCENE_LOADING";
			}
			else
			{
				action = "CLOSE_GAME_SCENE";
			}
			// An unlock-all or subscription purchase also picks the destination. The daily gift
			// path sets a PurchasedVIP flag and records conversion telemetry; the seed path loads
			// the garden room and records festival telemetry; any other origin loads the hall
			// room.
			if (HasPurchasedUnlockAllOrSusbcriptionThisSession())
			{
				if (m_IsFromDailyGiftUpsell)
				{
                    parameters["PurchasedVIP"] = "FromDailyGiftPopup";
					Telemetry.Upsell_DailyReward_Converted(DailyGiftManager.BestCurrentUpselledObject, ValidatedTimeHelper.CurrentTime.Date.ToString("d"));
					SingletonComponent<LandanoTelemetryWrapper>.Instance.SetUserProperty("DailyRewardConversionItem", DailyGiftManager.BestCurrentUpselledObject);
					SingletonComponent<LandanoTelemetryWrapper>.Instance.SetUserProperty("DailyRewardConversionTimestamp", ValidatedTimeHelper.CurrentTime.Date.ToString("d"));
					SingletonComponent<LandanoTelemetryWrapper>.Instance.UpdateUserProperties();
				}
                else if(m_IsFromSeedUpsell)
                {
                    parameters["ROOM_ID_TO_LOAD_KEY"] = "RoomGarden";

                    Telemetry.Upsell_Festival_Converted(ApplicationServices.Instance.SeedSpotlightService.ActiveSpotlightSeed.Data.PlantType, ValidatedTimeHelper.CurrentTime.Date.ToString("d"));
                    SingletonComponent<LandanoTelemetryWrapper>.Instance.SetUserProperty(HARVEST_FESTIVAL_CONVERSION, ApplicationServices.Instance.SeedSpotlightService.ActiveSpotlightSeed.Data.PlantType);
                    SingletonComponent<LandanoTelemetryWrapper>.Instance.SetUserProperty(HARVEST_FESTIVAL_TIMESTAMP, ValidatedTimeHelper.CurrentTime.Date.ToString("d"));
                    SingletonComponent<LandanoTelemetryWrapper>.Instance.UpdateUserProperties();
                }
				else
				{
					parameters["ROOM_ID_TO_LOAD_KEY"] = "RoomHallFloor0";
				}
			}
			// The flag passed here is whether an unlock-all or subscription product was bought. A
			// purchase of only other products is therefore reported to the tray telemetry as a
			// failure.
			if (m_FromUpsellPopupType != GameEnums.eUpsellType.NONE)
			{
				HandleFromTrayUpsellTelemetry(HasPurchasedUnlockAllOrSusbcriptionThisSession ());
			}
		}
		else
		{
			// With nothing bought, daily gift and seed upsells report failure, and the action
			// returns to the origin view through the two maps.
			if (m_IsFromDailyGiftUpsell)
			{
				Telemetry.Upsell_DailyReward_Failed(DailyGiftManager.BestCurrentUpselledObject, ValidatedTimeHelper.CurrentTime.Date.ToString("d"));
			}
			else if (m_IsFromSeedUpsell)
			{
				Telemetry.Upsell_Festival_Failed(ApplicationServices.Instance.SeedSpotlightService.ActiveSpotlightSeed.Data.PlantType, ValidatedTimeHelper.CurrentTime.Date.ToString("d"));
			}
			if(m_FromUpsellPopupType != GameEnums.eUpsellType.NONE)
			{
				HandleFromTrayUpsellTelemetry(false);
			}

			if(ApplicationServices.Instance.StoreService.ShouldUseLoadingScreen() && CLOSE_ACTION_MAP.ContainsKey(CustomFromViewKey))
			{
				action = CLOSE_ACTION_MAP[CustomFromViewKey];
			}
			else if(VIEW_TO_ACTION_MAP.ContainsKey(CustomFromViewKey))
			{
				action = VIEW_TO_ACTION_MAP[CustomFromViewKey];
			}
			else
			{
				action = VIEW_TO_ACTION_MAP["MAIN_MENU"];
			}
		}

		ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType (AndroidBackButtonService.eBackButtonType.DEFAULT);

		if (!string.IsNullOrEmpty(m_FromLoadingView) && !m_IsFromDailyGiftUpsell)
		{
			parameters["ROOM_ID_TO_LOAD_KEY"] = m_FromLoadingView;
		}

		if(!string.IsNullOrEmpty(action))
		{
			// When returning to the game scene, the store service is told to accept newly seen
			// boxes.
			if (CustomFromViewKey == "GAME_SCENE")
			{
				ApplicationServices.Instance.StoreService.AcceptNewlySeenBoxes = true;
			}

			// The rest runs one frame later. The delegate captures action and parameters and
			// reassigns action inside, so changes made there are not visible outside it.
			DelayCall.ByOneFrame(delegate 
			{
				if (!GameServices.IsInstanceNull)
				{
					GameServices.Instance.CameraInteractiveObjectService.IsCameraLocked = false;
					GameServices.Instance.CameraInteractiveObjectService.SetCameraRenderer(true);
				}

				string nextAction = action;

				// Loading variants go through the buffer view. For example,
				// "CLOSE_MAIN_MENU_LOADING" becomes action "GO_TO_BUFFER" with NEXT_ACTION
				// "CLOSE_MAIN_MENU_LOADING".
				if (action.EndsWith("_LOADING"))
				{
					action = "GO_TO_BUFFER";
					parameters["NEXT_ACTION"] = nextAction;
				}

				// CLOSE_GAME_SCENE and CLOSE_GAME_SCENE_LOADING would have opened here without any issues.  One difference is that the game hud was created in there, we need to 
				// not create it until we are coming back from the non loading action.  So the BUFFER screen is created and then we run the loading screen transition, which
				// in ralvovik only plays the info during LOW_MEMORY.  In that case we need to close the loading, then run our transition from store to game room.
				if (action == "CLOSE_GAME_SCENE"
					|| action == "CLOSE_GAME_SCENE_LOADING"
					|| (action == "GO_TO_BUFFER" && (nextAction == "CLOSE_GAME_SCENE" || nextAction == "CLOSE_GAME_SCENE_LOADING")))
				{
					// Game-scene destinations are not triggered directly. The action is saved, the
					// house transition intro plays, and OnLoadingScreenIntroDone triggers the
					// saved action afterwards.
					m_CloseFlowAction = action;
					m_CloseFlowParameters = parameters;
					// The override keeps the saved parameters, including any NEXT_ACTION, while
					// replacing the action.
					if (m_IsFromDailyGiftUpsell && HasPurchasedUnlockAllOrSusbcriptionThisSession())
					{
						m_CloseFlowAction = VIEW_ACTION_POST_UNLOCK_ALL_SUBSCRIPTION_PAYOFF;
					}

					// Assignment rather than += replaces any other intro-done listener.
					// OnLoadingScreenIntroDone clears it again.
					ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingIntroDone = OnLoadingScreenIntroDone;
					ApplicationServices.Instance.LoadingScreenService.PlayHouseTransitionIntro(-1, false, m_WasPurchaseSuccessful);
				}
				else
				{
					// Other destinations are triggered at once. For the main menu, its camera is
					// switched back on first if the camera manager has it.
					if (CustomFromViewKey == "MAIN_MENU")
					{
						if(CameraManager.Instance.HasCamera("MainMenuCamera")) {
							CameraManager.Instance["MainMenuCamera"].gameObject.SetActive(true);
						}
					}

					FlowManager.Instance.TriggerAction(action, parameters);
				}
			});	
		}
	}

	/// <summary>
	/// Case-sensitive substring scan of every ID bought in this view's life, stopping at the first
	/// match. For example, ["PetsPack"] gives false, while ["PetsPack", "Sub_Month"] returns true
	/// on the second ID through "Month". An empty list gives false.
	/// </summary>
	protected bool HasPurchasedUnlockAllOrSusbcriptionThisSession()
	{
		for (int i = 0; i < m_StoreProductsPurchasedThisSession.Count; i++)
		{
			string productId = m_StoreProductsPurchasedThisSession [i];

			if (productId.Contains("Unlock") || productId.Contains("All") || productId.Contains("Subscription") || productId.Contains("Trial") || productId.Contains(SUBSCRIPTION_ALL_AROUND_KEY_WORD))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Subscription products get the thank-you text. Other products get the full no-ads text when
	/// no ads SDK is in use and this was the first purchase when the view loaded; otherwise they
	/// get the generic success text.
	/// </summary>
	protected void DisplayPurchaseSuccessfulMessageBox(StoreProduct storeProduct)
	{
		if (storeProduct.ID.Contains(SUBSCRIPTION_ALL_AROUND_KEY_WORD))
		{
			string message = LocalizationManager.Instance.GetLocalizedString(SUBSCRIBE_THANK_YOU_POP_UP_KEY);
			GenericFunctions.ShowMessageBox(message, false, true);
		}
		else
		{
			// Check if there are ads before displaying the no ads message box
			string message;
			if (!Landano.Advertisements.AdvertisementHelper.IsUsingAdsSDKs(true) && m_IsFirstPurchase)
			{
				message = LocalizationManager.Instance.GetLocalizedString("FULL_" + NO_ADS_SUCCESS_POP_UP_KEY);
			}
			else
			{
				message = LocalizationManager.Instance.GetLocalizedString("STORE_PURCHASE_SUCCESS");
			}

			GenericFunctions.ShowMessageBox(message, false, true);
		}
	}
#endregion

#region Helpers
	/// <summary>
	/// Records the camera's far clip plane before changing it, so CloseView can restore it.
	/// Resuming SFX checks the base FromViewKey, not the buffer-resolved CustomFromViewKey.
	/// </summary>
	protected virtual void ViewLoadedBehaviour(Dictionary<string, object> parameters)
	{
		// Set the store to be have a far clip plane that is far enough away to see the paper doll characters.
		m_OriginalFarClipPlane = CameraManager.Instance.GUICamera.farClipPlane;

		if(CustomFromViewKey != SETTINGS_VIEW_KEY)
		{
			CameraManager.Instance.GUICamera.farClipPlane = STORE_FAR_CLIP_PLANE;
		}

		if (FromViewKey == "GAME_SCENE" || FromViewKey == "MAIN_MENU" || FromViewKey == "VIRTUAL_MIRROR" || FromViewKey == "HAIR_STYLING")
		{
			if (AudioManager.Instance != null)
			{
                AudioManager.Instance.ResumeSFX();
			}
		}
	}

	/// <summary>
	/// Passing true activates both blockers and false deactivates them. An unassigned blocker is
	/// skipped.
	/// </summary>
	protected virtual void SetTouchBlockingStatus(bool isBlockingTouch)
	{
		if (m_FrontStoreLayerTouchBlocker != null && m_FrontStoreLayerTouchBlocker.gameObject != null)
		{
			m_FrontStoreLayerTouchBlocker.gameObject.SetActive(isBlockingTouch);
		}

		if (m_FrontStoreGUILayerTouchBlocker != null && m_FrontStoreGUILayerTouchBlocker.gameObject != null)
		{
			m_FrontStoreGUILayerTouchBlocker.gameObject.SetActive(isBlockingTouch);
		}
	}

	// Based on the loading screen messages, such as subscription, we need to enable some actions whenever it has ended.....
	protected virtual void OnStoreLoadingFinished()
	{
		FlowManager.Instance.OnLoadingScreenHidden -= OnStoreLoadingFinished;
		ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone -= OnStoreLoadingFinished;

		SetTouchBlockingStatus(false);

		if(m_CloseButton != null)
		{
			m_CloseButton.SetEnabled(true);
		}
	}
	
	/// <summary>
	/// Subscribed and Trial both count as subscribed. For example, NotSubscribed to Trial marks a
	/// new subscription; Trial to Subscribed marks a resubscription; Subscribed to any
	/// non-subscribed status sets m_WasSubscriptionCancelled; every other change clears it.
	/// </summary>
	protected virtual void OnSubscriptionStatusUpdated(GardeTro.SubscriptionUpdateEventData updateEventData)
	{
		bool previouslySubscribed = false;
		bool currentlySubscribed = false;
		
		if(updateEventData.PreviousStatus == GardeTro.eSubscriptionStatus.Subscribed || updateEventData.PreviousStatus == GardeTro.eSubscriptionStatus.Trial)
		{
			previouslySubscribed = true;
		}

		if(updateEventData.CurrentStatus == GardeTro.eSubscriptionStatus.Subscribed || updateEventData.CurrentStatus == GardeTro.eSubscriptionStatus.Trial)
		{
			currentlySubscribed = true;
		}

		if(currentlySubscribed == true)
		{
			if(previouslySubscribed == false)
			{
				BDHHelper.SetUserSubscribeThisSession();
			}
			else
			{		
				BDHHelper.SetUserResubscribeThisSession();
			}
		}

		// If the subscription state was cancelled by external means we will adjust the vign state
		if(previouslySubscribed == true && currentlySubscribed == false)
		{
			m_WasSubscriptionCancelled = true;
		}
		else
		{
			m_WasSubscriptionCancelled = false;
		}
	}

	/// <summary>
	/// The intro-done delegate is cleared before the saved action is triggered, so this runs once
	/// per intro.
	/// </summary>
	protected void OnLoadingScreenIntroDone()
	{
		ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingIntroDone = null;
		FlowManager.Instance.TriggerAction(m_CloseFlowAction, m_CloseFlowParameters);
	}

	/// <summary>
	/// Sums the item counts of the named packs that PackDefinition knows and ignores unknown names.
	/// For example, packs of 3 and 5 items plus one unknown name save 8. An empty list saves 0
	/// under "GiftShowerCount".
	/// </summary>
	protected void SetupStorePackPurchasePayoff (List< string> packsPurchased)
	{
		int itemsCount = 0;
		for (int i = 0; i < packsPurchased.Count; i++)
		{	
			string storeItemId = packsPurchased[i];
			Pack pack = Singleton<PackDefinition>.Instance.GetPack(storeItemId);
			if(pack != null)
			{
				itemsCount += pack.Items.Count;
			}
		}
		SaveManager.Instance.Save("GiftShowerCount", itemsCount);
	}
		
	/// <summary>
	/// Shows the toggled text only while no product has been purchased.
	/// </summary>
	private void SetPopupTextStatus()
	{
		if (m_TogglePopupText != null)
		{
			m_TogglePopupText.gameObject.SetActive(!StoreUtility.IsAnyProductPurchased());
		}
	}

	/// <summary>
	/// For each upsell type, a success sends a conversion event and sets a date property, plus the
	/// item ID for the human mirror, character tray and video types. A failure sends only the
	/// failed event. Types without a case send nothing, and the date is formatted once and shared
	/// by every branch.
	/// </summary>
	private void HandleFromTrayUpsellTelemetry(bool purchaseSuccess)
	{
		string today = ValidatedTimeHelper.CurrentTime.Date.ToString("d");

		switch (m_FromUpsellPopupType)
		{
			case GameEnums.eUpsellType.VIRTUAL_MIRROR_HUMAN:
                if (purchaseSuccess)
                {
                    Telemetry.Upsell_VirtualMirror_Human_Success(m_UpsellitemID);
                    LandanoTelemetry.SetUserProperty(VIRTUAL_MIRROR_HUMAN_TIMESTAMP, today);
                    LandanoTelemetry.SetUserProperty(VIRTUAL_MIRROR_HUMAN_CONVERSION, m_UpsellitemID);
                    LandanoTelemetry.UpdateUserProperties();
                }
                else
                {
                    Telemetry.Upsell_VirtualMirror_Human_Failed(m_UpsellitemID);
                }
            break;

            case GameEnums.eUpsellType.VIRTUAL_MIRROR_PET:
                if (purchaseSuccess)
                {
                    Telemetry.Upsell_VirtualMirror_Pet_Success();
                    LandanoTelemetry.SetUserProperty(VIRTUAL_MIRROR_PET_TIMESTAMP, today);
                    LandanoTelemetry.UpdateUserProperties();
                }
                else
                {
                    Telemetry.Upsell_VirtualMirror_Pet_Failed();
                }
                break;

			case GameEnums.eUpsellType.CHARACTER_TRAY:
				if (purchaseSuccess)
				{
					Telemetry.Upsell_Character_Success(m_UpsellitemID);
					LandanoTelemetry.SetUserProperty(TRAY_CHARACTER_CONVERSION_TIMESTAMP_TELEMETRY_KEY, today);
					LandanoTelemetry.SetUserProperty(TRAY_CHARACTER_CONVERSION_TELEMETRY_KEY, m_UpsellitemID);
					LandanoTelemetry.UpdateUserProperties();
				}
				else
				{
					Telemetry.Upsell_Character_Failed(m_UpsellitemID);
				}
				break;

			case GameEnums.eUpsellType.SEED_TRAY:
				if (purchaseSuccess)
				{
					Telemetry.Upsell_Seed_Success();
					LandanoTelemetry.SetUserProperty(SEED_TRAY_CONVERSION_TIMESTAMP, today);
					LandanoTelemetry.UpdateUserProperties();
				}
				else
				{
					Telemetry.Upsell_Seed_Failed();
				}
				break;

			case GameEnums.eUpsellType.GARDEN_INGREDIENTS:
				if (purchaseSuccess)
				{
					Telemetry.Upsell_Ingredient_Converted();
					LandanoTelemetry.SetUserProperty(INGREDIENT_TRAY_CONVERSION_TIMESTAMP, today);
					LandanoTelemetry.UpdateUserProperties();
				}
				else
				{
					Telemetry.Upsell_Ingredient_Failed();
				}
				break;

			case GameEnums.eUpsellType.DECORATION:
				if (purchaseSuccess)
				{
					Telemetry.Upsell_Decoration_Success();
					LandanoTelemetry.SetUserProperty(DECORATION_TRAY_CONVERSION_TIMESTAMP, today);
					LandanoTelemetry.UpdateUserProperties();
				}
				else
				{
					Telemetry.Upsell_Decoration_Failed();
				}
				break;

			case GameEnums.eUpsellType.GARDEN_TOOLS:
				if (purchaseSuccess)
				{
					Telemetry.Upsell_GardenTools_Converted();
					LandanoTelemetry.SetUserProperty(GARDEN_TOOLS_TRAY_CONVERSION_TIMESTAMP, today);
					LandanoTelemetry.UpdateUserProperties();
				}
				else
				{
					Telemetry.Upsell_GardenTools_Failed();
				}
				break;

			case GameEnums.eUpsellType.POOL_TRAY:
				if (purchaseSuccess)
				{
					Telemetry.Upsell_PoolDeck_Success();
					LandanoTelemetry.SetUserProperty(POOL_DECK_TRAY_CONVERSION_TIMESTAMP, today);
					LandanoTelemetry.UpdateUserProperties();
				}
				else
				{
					Telemetry.Upsell_PoolDeck_Failed();
				}
				break;

			case GameEnums.eUpsellType.CUSTOMIZATION_TRAY:
				if (purchaseSuccess)
				{
					Telemetry.Upsell_Customization_Success();
					LandanoTelemetry.SetUserProperty(CUSTOMIZATION_TRAY_CONVERSION_TIMESTAMP, today);
					LandanoTelemetry.UpdateUserProperties();
				}
				else
				{
					Telemetry.Upsell_Customization_Failed();
				}
				break;
			case GameEnums.eUpsellType.MAIN_MENU:
				if (purchaseSuccess)
				{
					Telemetry.Upsell_MainMenu_Success(today);

					LandanoTelemetry.SetUserProperty (MAIN_MENU_CONVERSION_TIMESTAMP, today);				
					LandanoTelemetry.UpdateUserProperties ();
				}
				else
				{
					Telemetry.Upsell_MainMenu_Failed(today);
				}
				break;
			case GameEnums.eUpsellType.GIFT_POPUP:
				if (purchaseSuccess)
				{
					Telemetry.Upsell_Gift_Success(today);

					LandanoTelemetry.SetUserProperty (GIFT_POPUP_CONVERSION_TIMESTAMP, today);				
					LandanoTelemetry.UpdateUserProperties ();
				}
				else
				{
					Telemetry.Upsell_Gift_Failed(today);
				}
				break;
			// The video branch writes its user properties through the telemetry wrapper singleton
			// instance.
			case GameEnums.eUpsellType.VIDEO:
				if (purchaseSuccess)
				{
					Telemetry.Upsell_Video_Success(m_UpsellitemID);
					SingletonComponent<LandanoTelemetryWrapper>.Instance.SetUserProperty(VIDEO_UPSELL_PURCHASE_KEY, m_UpsellitemID);
					SingletonComponent<LandanoTelemetryWrapper>.Instance.SetUserProperty(VIDEO_UPSELL_TIMESTAMP_KEY, today);
					SingletonComponent<LandanoTelemetryWrapper>.Instance.UpdateUserProperties();
				}
				else
				{
					Telemetry.Upsell_Video_Failed(m_UpsellitemID);
				}
				break;
			case GameEnums.eUpsellType.EASTER_HUNT:
				if (purchaseSuccess)
				{
					Telemetry.Upsell_EasterEvent_Converted(today);
					LandanoTelemetry.SetUserProperty(EASTER_POPUP_CONVERSION_TIMESTAMP, today);
					LandanoTelemetry.UpdateUserProperties ();
				}
				else
				{
					Telemetry.Upsell_EasterEvent_Failed(today);
				}
				break;
		}
	}

	/// <summary>
	/// Sent at load for non-VIP users only. Upsell types without a case here, such as VIDEO, send
	/// no store-opened event.
	/// </summary>
	private void TriggerUpsellPopupTelemetry()
	{
		switch (m_FromUpsellPopupType)
		{
            case GameEnums.eUpsellType.VIRTUAL_MIRROR_HUMAN:
                Telemetry.Upsell_VirtualMirror_Human_StoreOpened();
                break;
            case GameEnums.eUpsellType.VIRTUAL_MIRROR_PET:
                Telemetry.Upsell_VirtualMirror_Pet_StoreOpened();
                break;
			case GameEnums.eUpsellType.CHARACTER_TRAY:
				Telemetry.Upsell_Character_StoreOpened(m_UpsellitemID);
			break;
			case GameEnums.eUpsellType.SEED_TRAY:
				Telemetry.Upsell_Seed_StoreOpened();
			break;
			case GameEnums.eUpsellType.GARDEN_INGREDIENTS:
				Telemetry.Upsell_Ingredient_StoreOpened();
			break;
			case GameEnums.eUpsellType.DECORATION:
				Telemetry.Upsell_Decoration_StoreOpened();
			break;
			case GameEnums.eUpsellType.GARDEN_TOOLS:
				Telemetry.Upsell_GardenTools_StoreOpened();
			break;
			case GameEnums.eUpsellType.POOL_TRAY:
				Telemetry.Upsell_PoolDeck_StoreOpened();
			break;
			case GameEnums.eUpsellType.CUSTOMIZATION_TRAY:
				Telemetry.Upsell_Customization_StoreOpened();
			break;
			case GameEnums.eUpsellType.MAIN_MENU:
				Telemetry.Upsell_MainMenu_StoreOpened(ValidatedTimeHelper.CurrentTime.Date.ToString("d"));
			break;
			case GameEnums.eUpsellType.GIFT_POPUP:
				Telemetry.Upsell_Gift_StoreOpened(ValidatedTimeHelper.CurrentTime.Date.ToString("d"));
			break;
			case GameEnums.eUpsellType.EASTER_HUNT:
				Telemetry.Upsell_EasterEvent_StoreOpened(ValidatedTimeHelper.CurrentTime.Date.ToString("d"));
			break;
		}
	}
#endregion
}
