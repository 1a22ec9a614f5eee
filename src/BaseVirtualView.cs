using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class that is being used on the virtual mirror
/// </summary>
public class BaseVirtualView : View
{
	protected const float FIRST_TRAY_SHOW_TIME = 0.0f;
	protected const float SECOND_TRAY_SHOW_TIME = 0.25f;
	protected const float THIRD_TRAY_SHOW_TIME = 0.5f;
	protected const float FOURTH_TRAY_SHOW_TIME = 0.75f;

	protected const float CLIP_HEIGHT_TRANSITION = 1.25f;
	protected const float TRANSITION_START_DELAY = 0.5f;
	protected const float LEAVE_VIRTUAL_MIRROR_DELAY = 0.5f;

	protected const float CLOTHES_PAYOFF_ANIMATION_DURATION = 2.5f;

	protected const string OPEN_STORE_POPUP = "GO_TO_STORE_POPUP";
	protected const string ACTION_KEY = "ACTION";

	[SerializeField]
	protected EliteUIPanel m_CloseButtonPanel = default;
	[SerializeField]
	protected UIButton m_CloseButton = default;
	[SerializeField]
	protected List<Camera> m_Cameras = new List<Camera>();

	protected BaseVirtualTrayHandler m_TrayHandler = default;
	protected VirtualMirrorRotationSlider m_UIRotationSlider = default;
	protected BaseVirtualRoomCharacterController m_CharacterController = default;
	protected Sequence m_TransitionSequence = default;

	/// <summary>
	/// Used to transfer the character between the game scene and virtual mirror.
	/// </summary>
	protected GameEnums.eCharacters m_CharacterName = default;

	/// <summary>
	/// This is used to preserve the last played character on the virtual mirror.
	/// If you exit the game and come back to the virtual mirror, it will load the character
	/// you were playing with before exiting.
	/// </summary>
	protected static GameEnums.eCharacters m_LastLoadedCharacterName;

	/// <summary>
	/// The factor that scales the payoff wait when the character is Ken; subclasses override it.
	/// </summary>
	protected virtual float KEN_ANIMATION_TIME_MULTIPLIER { get { return 2f; } }

	// Layout used on tablets
	protected virtual string IPAD_LAYOUT_PREFAB_PATH { get { return string.Empty; } }

	// Layout used on phones
	protected virtual string IPHONE_LAYOUT_PREFAB_PATH { get { return string.Empty; } }

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// This assumes Init ran and subscribed; m_CloseButton must be assigned or destruction
		// throws.
		m_CloseButton.ButtonFiredResponse -= OnCloseButtonFired;
		if( !Store.IsInstanceNull )
		{
			Store.PurchaseSucceeded -= OnPurchaseSuccess;
		}
	}

	public override void OnViewLoaded( Dictionary<string, object> parameters )
	{
		base.OnViewLoaded( parameters );

		// If the parameters contain a character key,
		// then it means that we are coming into the
		// virtual mirror from the game scene or the buffer
		// scene.
		if( parameters.ContainsKey( "CHARACTER_KEY" ) )
		{
			// The value must be boxed as GameEnums.eCharacters; any other type throws on unboxing.
			m_CharacterName = (GameEnums.eCharacters) parameters["CHARACTER_KEY"];
			// Save that character as the last played one.
			m_LastLoadedCharacterName = m_CharacterName;
		}
		else
		{
			// Else we are coming into the virtual mirror from the main menu
			// so load back up the last character that we played with.
			m_CharacterName = m_LastLoadedCharacterName;
		}

		InteractiveObject character = ApplicationServices.Instance.CharactersService.GetCharacter( m_CharacterName, true, true );
		// Init must come after the name is resolved, because it builds the layout and binds the
		// controller to this character.
		Init( character );
		VOController.StopAllVoiceOvers();
		AudioManager.Instance.SetMusicAsLooping( true );
		AudioManager.Instance.PlayMusic( "BDH_Music_Mirror", GameConstants.AudioVolumes.VIRTUAL_MIRROR_MUSIC_VOLUME );

		CameraManager.Instance.SetGUICameraAudioListenerStatus( true );
		if( !Store.IsInstanceNull )
		{
			Store.PurchaseSucceeded += OnPurchaseSuccess;
		}
	}

	/// <summary>
	/// Call this when you are sure the view is visible again.
	/// Put any code here that was removed from <see cref="OnViewLoaded"/>
	/// which depends on things that are not loaded (either in time or in dependancies)
	/// </summary>
	/// <param name="parameters"></param>
	public override void GainFocus( Dictionary<string, object> parameters )
	{
		base.GainFocus( parameters );

		// The character may have been destroyed while the view was unfocused, for example by
		// OnPurchaseSuccess, so it is fetched again on return.
		if( m_CharacterController.Character == null )
		{
			InteractiveObject character = ApplicationServices.Instance.CharactersService.GetCharacter( m_CharacterName, true, true );
			m_CharacterController.Initialize( character );
		}

		if( m_CloseButton != null )
		{
			m_CloseButton.SetEnabled( true );
		}

		// Music restarts only when returning from the game scene; other focus returns leave the
		// current track alone.
		if( FromViewKey == "GAME_SCENE" )
		{
			AudioManager.Instance.PlayMusic( "BDH_Music_Mirror", GameConstants.AudioVolumes.VIRTUAL_MIRROR_MUSIC_VOLUME );
		}

		CameraManager.Instance.SetGUICameraAudioListenerStatus( true );

		for( int i = 0; i < m_Cameras.Count; ++i )
		{
			Camera cam = m_Cameras[i];

			// The HasCamera checks keep repeated focus changes from registering a camera twice or
			// removing one that is absent.
			if( cam != null && !TouchManager.Instance.HasCamera( cam ) )
			{
				TouchManager.Instance.AddCamera( cam );
			}
		}

		if( PauseManager.Instance.IsPaused )
		{
			PauseManager.Instance.Resume();
		}
	}

	/// <summary>
	/// Call this when the view is set not visible.
	/// Proper place to pause all the processes that make noises or are visible. (this also includes pausing scenes)
	/// </summary>
	/// <param name="parameters"></param>
	public override void LoseFocus( Dictionary<string, object> parameters )
	{
		base.LoseFocus( parameters );
		if( m_CloseButton != null )
		{
			m_CloseButton.SetEnabled( false );
		}
		// Only a store popup opening stops music and effects; other focus loss leaves the audio
		// playing.
		if( parameters.ContainsKey( ACTION_KEY ) && parameters[ACTION_KEY].ToString() == OPEN_STORE_POPUP )
		{
			AudioManager.Instance.StopMusic( true );
			AudioManager.Instance.StopSFX();
		}
		for( int i = 0; i < m_Cameras.Count; ++i )
		{
			Camera cam = m_Cameras[i];

			if( cam != null && TouchManager.Instance.HasCamera( cam ) )
			{
				TouchManager.Instance.RemoveCamera( cam );
			}
		}
	}

	/// <summary>
	/// Event that runs when the checkmark button is clicked.
	/// Goes through the explore room transition and saves
	/// all the changes that were made to the character.
	/// </summary>
	public virtual void OnCloseButtonFired()
	{
		// Guards against repeated taps: once the panel starts hiding, a second fire would save and
		// transition twice.
		if( m_CloseButtonPanel.IsHidden || m_CloseButtonPanel.IsHidding )
		{
			return;
		}

		HideAllPanels();

		AudioManager.Instance.PlaySFX( "BDH_MC_Checkmark", false, 0f, 1f );

		float payoffDelay = 0f;

		TouchManager.Instance.CancelAllTouches();
		// Touch stays off from here on; nothing in this class turns it back on.
		TouchManager.Instance.IsHandlingTouches = false;

		// Saves and plays the payoff only when something changed; otherwise the exit starts with
		// no delay.
		if( m_CharacterController.HasChangedClothing || m_CharacterController.HasChangedHairColor )
		{
			ApplicationServices.Instance.CharactersService.SaveToFile();
			m_CharacterController.TriggerAnimationOnClothingChange = false;
			CharacterComponent characterComponent = m_CharacterController.Character.GetInteractiveComponent<CharacterComponent>();
			characterComponent.CharacterAnimationController.PlayTrigger( GameEnums.eCharacterAnimationTriggers.NEW_CUSTOMIZATION_PAYOFF, true );
			payoffDelay = CLOTHES_PAYOFF_ANIMATION_DURATION;

			// For example, 2.5s for Ken with the base multiplier of 2 gives 5s.
			payoffDelay *= characterComponent.CharacterName == GameEnums.eCharacters.KEN ? KEN_ANIMATION_TIME_MULTIPLIER : 1f;
		}

		DelayCall.BySeconds( payoffDelay, StartExitTransition );
	}

	protected void StartExitTransition()
	{
		OnLeavingVirtualMirror();
	}

	protected void OnPurchaseSuccess( StoreProduct product )
	{
		m_CharacterController.Character.StartDestruction( false );
		// Unsubscribes itself after one purchase, so only the first purchase per view load
		// destroys the character.
		Store.PurchaseSucceeded -= OnPurchaseSuccess;
	}

	/// <summary>
	/// Initializes the entire view
	/// </summary>
	/// <param name="character">Character that will be used on the virtual mirror</param>
	protected void Init( InteractiveObject character )
	{
		// The layout must be instantiated first, because it supplies the tray handler, slider and
		// character controller used on the next lines.
		LoadPrefabLayout();
		m_CharacterController.Initialize( character );
		m_UIRotationSlider.Initialize();
		m_TrayHandler.Initialize( m_CharacterController );

		m_CloseButton.ButtonFiredResponse += OnCloseButtonFired;

		ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone += OnEnteringVirtualMirror;
		// OnEnteringVirtualMirror runs once the outro finishes and then unsubscribes itself.
		ApplicationServices.Instance.LoadingScreenService.PlayHouseTransitionOutro( true );
	}

	protected void LoadPrefabLayout()
	{
		VirtualMirrorLayout layout;

		VirtualMirrorLayout layoutPrefab = null;

		// These phone-like ratios get the phone layout; every other ratio uses the tablet one. If
		// the path fails to load, the three references stay unset and Init throws.
		if( GenericFunctions.ScreenRatio == GameEnums.eScreenRatio.iPhone_16_9 ||
			GenericFunctions.ScreenRatio == GameEnums.eScreenRatio.iPhone_X ||
			GenericFunctions.ScreenRatio == GameEnums.eScreenRatio.ratio_18p5_9 ||
			GenericFunctions.ScreenRatio == GameEnums.eScreenRatio.ratio_18_9 ||
			GenericFunctions.ScreenRatio == GameEnums.eScreenRatio.ratio_16_9 )
		{
			layoutPrefab = Resources.Load<VirtualMirrorLayout>( IPHONE_LAYOUT_PREFAB_PATH );
		}
		else
		{
			layoutPrefab = Resources.Load<VirtualMirrorLayout>( IPAD_LAYOUT_PREFAB_PATH );
		}

		if( layoutPrefab != null )
		{
			layout = GameObject.Instantiate<VirtualMirrorLayout>( layoutPrefab, this.transform );
			m_TrayHandler = layout.TrayHandler;
			m_UIRotationSlider = layout.UIRotationSlider;
			m_CharacterController = layout.CharacterController;
		}
	}

	/// <summary>
	/// Hides all the panels right at the beginning of leaving transition
	/// </summary>
	protected void HideAllPanels()
	{
		m_TrayHandler.HidePanels();

		m_CloseButtonPanel.Hide( false, true );
		m_UIRotationSlider.HidePanel();
	}

	/// <summary>
	/// Runs when the character enters the virtual mirror
	/// </summary>
	protected virtual void OnEnteringVirtualMirror()
	{
		ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone -= OnEnteringVirtualMirror;

		// A new sequence is made on each entry; subclasses add their timed callbacks to it after
		// calling base.
		m_TransitionSequence = DOTween.Sequence();
	}

	// Runs when the character leaves the virtual mirror
	// It will go back to the game scene
	protected void OnLeavingVirtualMirror()
	{
		m_CharacterController.StartClipHeightTransition( CLIP_HEIGHT_TRANSITION, false );

		// Waits for the clip transition, 1.25s, plus 0.5s, 1.75s in all, before unloading assets
		// and starting the house intro.
		DelayCall.BySeconds( CLIP_HEIGHT_TRANSITION + LEAVE_VIRTUAL_MIRROR_DELAY, () =>
		{
			Resources.UnloadUnusedAssets();
			AudioManager.Instance.StopMusic( true );
			ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingIntroDone += GoToGameScene;
			ApplicationServices.Instance.LoadingScreenService.PlayHouseTransitionIntro();
		} );
	}

	protected virtual void GoToGameScene()
	{
		ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingIntroDone -= GoToGameScene;

		Dictionary<string, object> parameters = new Dictionary<string, object>();
		// Returns to the bedroom. Only clothes changes are counted here, unlike the hair styling
		// override.
		parameters.Add( "ROOM_ID_TO_LOAD_KEY", GameConstants.HouseInfo.RALVOVIK_BEDROOM_ROOM_ID );
		// The following information is only needed for the achievement check
		parameters.Add( "CHARACTER_KEY", m_CharacterController.Character.GetInteractiveComponent<CharacterComponent>().CharacterName );
		parameters.Add( "CHARACTER_CLOTHES_CHANGE_COUNT", m_CharacterController.GetChangedClothesCount() );

		if( ShouldGoToBufferScene() )
		{
			parameters["NEXT_ACTION"] = "GO_TO_GAME_SCENE";
			FlowManager.Instance.TriggerAction( "GO_TO_BUFFER", parameters, null, UnityEngine.SceneManagement.LoadSceneMode.Additive );
		}
		else
		{
			FlowManager.Instance.TriggerAction( "GO_TO_GAME_SCENE", parameters, null, UnityEngine.SceneManagement.LoadSceneMode.Additive );
		}
		m_CharacterController.Character.StartDestruction( false );
	}

	protected bool ShouldGoToBufferScene()
	{
		if( !ApplicationServices.IsInstanceNull && ApplicationServices.Instance.BDHTierSystem != null )
		{
			BDHTierSystemService.eFeatureStatus loadingFeatureStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus( BDHTierSystemService.eFeatureID.LOADING );
			// Low and mid loading tiers route through the buffer scene, which then performs
			// GO_TO_GAME_SCENE.
			return loadingFeatureStatus == BDHTierSystemService.eFeatureStatus.LOW || loadingFeatureStatus == BDHTierSystemService.eFeatureStatus.MID;
		}

		return false;
	}

	/// <summary>
	/// Changing the button enabled status.
	/// </summary>
	/// <param name="button"></param>
	/// <param name="isEnabled"></param>
	protected void SetButtonEnabledStatus( UIButton button, bool isEnabled )
	{
		button.m_IsEnabled = isEnabled;
	}
}
