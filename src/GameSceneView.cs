/*
 * Hosts the game scene: it starts the flow controller with the requested room, forwards view
 * lifecycle and focus events to it, and handles the main menu button. On load, Init checks whether
 * the player is returning from a mirror or hair-styling scene and moves that character back beside
 * the matching anchor object. It also arms a one-shot listener for the end of the loading screen.
 * That listener plays a jingle, times it with a Timer ticked in Update, and then resumes in-game
 * music. Ad-timer handlers are added on load when ads are enabled and removed when the view
 * closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using TelraTia.MoreApps;
using TelraTia.Voiceovers;

/// <summary>
/// This controller represents the only view where games can be played.
/// </summary>
public class GameSceneView : View
{

		public static class FlowManagerKeys
		{
				public const string ROOM_ID_TO_LOAD_KEY = "ROOM_ID_TO_LOAD_KEY";
		}

		private const string GAME_SCENE_KEY = "GameScene";

		[SerializeField]
		protected FlowController m_FlowController;
        protected bool m_LoadWholeHouse;

		[SerializeField]
		protected UIButton m_MainMenuButton;

		/// <summary>
		/// Overwritten by OnViewLoaded when the parameter is present. When the parameter is absent,
		/// Init receives null rather than this value.
		/// </summary>
		[SerializeField]
		protected string m_RoomIdToLoad = string.Empty;
		/// <summary>
		/// Time since level started
		/// </summary>
		private	float			m_TimeSinceLevelStart;
		public 	float			TimeSinceLevelStarted { get { return m_TimeSinceLevelStart; }}

        /// <summary>
        /// Parking spot for a returning character while the loading screen is still up.
        /// </summary>
        private static readonly Vector3 CHARACTER_HIDDEN_POSITION = new Vector3(-99f, -99f, 99f);

		/// <summary>
		/// Both timers fire their m_OnDone callbacks from Update, which ticks them every frame.
		/// </summary>
		private Timer m_FromMainMenuMusicStingerTimer = new Timer(0f, false);
		private Timer m_FromMagicalClosetMusicStingerTimer = new Timer(0f, false);

		#region MonoBehaviour and basic Overrides

		/// <summary>
		/// Update internal time since level started
		/// </summary>
		void Update() {
				// Accumulated from frame deltas, so it only advances while this component updates.
				m_TimeSinceLevelStart += Time.deltaTime;
				m_FromMainMenuMusicStingerTimer.Update();
				m_FromMagicalClosetMusicStingerTimer.Update();
		}

		override protected void OnDestroy()
		{
				base.OnDestroy();

				// Drops any stinger callbacks still attached so they cannot run after destruction.
				m_FromMainMenuMusicStingerTimer.m_OnDone = null;
				m_FromMagicalClosetMusicStingerTimer.m_OnDone = null;

				// Removes the outro listener in case the loading screen finished without calling
				// it.
				if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.LoadingScreenService != null)
				{
						ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenOutroDone -= OnLoadingScreenOutroDone;
				}
		}

		override public void OnViewLoaded(Dictionary<string, object> parameters)
		{
				base.OnViewLoaded(parameters);

				string roomIdToLoad = null;
				if (parameters.ContainsKey(FlowManagerKeys.ROOM_ID_TO_LOAD_KEY))
				{
						roomIdToLoad = (string)parameters[FlowManagerKeys.ROOM_ID_TO_LOAD_KEY];
						m_RoomIdToLoad = roomIdToLoad;
				}

				Init(roomIdToLoad);

				MoreAppsManager.Instance.OnMoreAppsFinished += MoreAppsClosed;
				MoreAppsManager.Instance.OnMoreAppsOpening += MoreAppsOpening;

				// Handlers are added only when ads are enabled, but OnViewClosed removes them
				// unconditionally.
				if (AdTimedEventHandler.CurrentConfiguration.Data.Enabled)
				{
						GameEventDispatcher.AddEventHandler<OnSceneLoadedGameEvent>(StartAdTimer);
						GameEventDispatcher.AddEventHandler<AdTimerFinished>(TimedAdDisplayer.DisplayAd);
				}
		}

		override protected void OnViewOpened()
		{
				base.OnViewOpened();

				if (m_FlowController != null)
				{
						m_FlowController.OnViewOpened(m_ViewParameters);
				}
		}

		/// <summary>
		/// Pauses voiceovers.
		/// </summary>
		void MoreAppsOpening()
		{
				if (!VoiceoverManager.IsInstanceNull)
				{
						VoiceoverManager.Instance.Pause();
				}
		}

		/// <summary>
		/// Resumes voiceovers.
		/// </summary>
		void MoreAppsClosed()
		{
				if (!VoiceoverManager.IsInstanceNull)
				{
						VoiceoverManager.Instance.Resume();
				}
		}

		private void OnLoadingScreenOutroDone()
		{
				ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenOutroDone -= OnLoadingScreenOutroDone;

				// Plays the stinger only if this scene is still the current view when the outro
				// ends.
				if (FlowManager.Instance.CurrentView.name == GAME_SCENE_KEY)
				{
						ApplicationServices.Instance.AudioService.StopMusic();

						if (FromViewKey == "VIRTUAL_MIRROR" || FromViewKey == "PET_VIRTUAL_MIRROR")
						{
								// The timer runs for the jingle clip's length, so its callback
								// restarts in-game music right as the jingle ends.
								m_FromMagicalClosetMusicStingerTimer.m_OnDone += OnFromMagicalMirrorTimerEnded;
								m_FromMagicalClosetMusicStingerTimer.Start(AudioManager.Instance.GetMusicClip("BDH_Jingle_Posi_1").length);
								AudioManager.Instance.PlayMusicAsSfx("BDH_Jingle_Posi_1", true);
						}
						else if (FromViewKey == "MAIN_MENU")
						{
								m_FromMainMenuMusicStingerTimer.m_OnDone += OnFromMainMenuMusicStingerTimerEnded;
								m_FromMainMenuMusicStingerTimer.Start(AudioManager.Instance.GetMusicClip("BDH_Jingle_Posi_2").length);
								AudioManager.Instance.PlayMusicAsSfx("BDH_Jingle_Posi_2", true);
						}
				}
		}

		/// <summary>
		/// The flow controller is told before the base close runs, then the MoreApps handlers added
		/// in OnViewLoaded are removed.
		/// </summary>
		override public void CloseView(Dictionary<string, object> parameters)
		{
				if (m_FlowController != null)
				{
						m_FlowController.OnCloseView(parameters);
				}

				base.CloseView(parameters);

				MoreAppsManager.Instance.OnMoreAppsFinished -= MoreAppsClosed;
				MoreAppsManager.Instance.OnMoreAppsOpening -= MoreAppsOpening;
		}

		/// <summary>
		/// Mirrors LoseFocus: the home panel, MoreApps and heart panel are shown here and hidden
		/// there.
		/// </summary>
		override public void GainFocus(Dictionary<string, object> parameters)
		{
				base.GainFocus(parameters);

				if (m_FlowController != null)
				{
						m_FlowController.GainFocus(parameters);
				}

				if (PauseManager.Instance.IsPaused)
				{
						PauseManager.Instance.Resume();
				}

				if (!GameServices.IsInstanceNull)
				{
						GameServices.Instance.UIService.ShowHomePanel(false);
						GameServices.Instance.UIService.RestartMoreApps();
						GameServices.Instance.UIService.ToggleHeartPanel(true, false);
				}

				// Turns the audio listener back on, using the service's post-scene-change delay.
				ApplicationServices.Instance.AudioService.SetAudioListenerStatus(true, AudioService.POST_SCENE_CHANGE_UNMUTE_AUDIO_LISTENER_DELAY_TIME, false);
		}

		override public void LoseFocus(Dictionary<string, object> parameters)
		{
				base.LoseFocus(parameters);

				if (!GameServices.IsInstanceNull)
				{
						GameServices.Instance.UIService.HideHomePanel(false);
						GameServices.Instance.UIService.HideMoreApps();
						GameServices.Instance.UIService.ToggleHeartPanel(false, false);
				}

				if (m_FlowController != null)
				{
						m_FlowController.LoseFocus(parameters);
				}
		}

		#endregion

		/// <summary>
		/// Simulates the main menu button being pressed.
		/// </summary>
		public void TriggerHomeAction()
		{
				OnHomeButtonFired();
		}

		protected void Init(string roomIdToLoad)
		{
				DisableMainCamera();

				m_MainMenuButton.RegisterObserver(this);
				if (m_FlowController != null)
				{
						m_FlowController.Init(roomIdToLoad);
				}

				string fromView = string.Empty;

				// Either the FROM parameter or the flow controller's remembered last view can mark
				// a return from a virtual scene.
				if (m_ViewParameters.ContainsKey("FROM") || !string.IsNullOrEmpty(FlowController.LastView))
				{
						fromView = m_ViewParameters.ContainsKey("FROM") ? m_ViewParameters["FROM"] as string : string.Empty;

						// The human mirror takes its exact key, as "PET_VIRTUAL_MIRROR" contains it.
						if ((!string.IsNullOrEmpty(fromView) && fromView == "VIRTUAL_MIRROR") || (!string.IsNullOrEmpty(FlowController.LastView) && FlowController.LastView == "VIRTUAL_MIRROR"))
						{
								OnComingBackFromVirtualScene("VirtualMirrorCharacterAnchorInteractiveObject", GameConstants.HouseInfo.RALVOVIK_BEDROOM_ROOM_ID);
						}
						else if ((!string.IsNullOrEmpty(fromView) && fromView.Contains("PET_VIRTUAL_MIRROR")) || (!string.IsNullOrEmpty(FlowController.LastView) && FlowController.LastView == "PET_VIRTUAL_MIRROR"))
						{
								OnComingBackFromVirtualScene("PetVirtualMirrorCharacterAnchorInteractiveObject", GameConstants.HouseInfo.RALVOVIK_BEDROOM_ROOM_ID);
						}
						else if ((!string.IsNullOrEmpty(fromView) && fromView.Contains("HAIR_STYLING")) || (!string.IsNullOrEmpty(FlowController.LastView) && FlowController.LastView == "HAIR_STYLING"))
						{
								OnComingBackFromVirtualScene("HairStylingCharacterAnchorInteractiveObject", "RoomBathroom");
						}
				}

				// This flag is set only on the main-menu stinger timer.
				m_FromMainMenuMusicStingerTimer.IsHandlingPauseManager = true;
				// These three origins play a jingle once the loading screen outro ends, and
				// OnLoadingScreenOutroDone unsubscribes itself after one call.
				if (FromViewKey == "MAIN_MENU" || FromViewKey == "VIRTUAL_MIRROR" || FromViewKey == "PET_VIRTUAL_MIRROR")
				{
						ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenOutroDone += OnLoadingScreenOutroDone;
				}

				// Cleared so that a later load does not treat itself as another return from the
				// same scene.
				FlowController.LastView = string.Empty;
		}

		override protected void OnViewClosed()
		{
				base.OnViewClosed();

				GameEventDispatcher.RemoveEventHandler<OnSceneLoadedGameEvent>(StartAdTimer);
				GameEventDispatcher.RemoveEventHandler<AdTimerFinished>(TimedAdDisplayer.DisplayAd);

				CellHelper.RePopulateCellPool();
				// Frees assets left unreferenced once the scene's objects are gone.
				Resources.UnloadUnusedAssets();
		}

		#region IObserver implementation

		override public void OnNotify(ISubject subject, System.Object args)
		{
				base.OnNotify(subject, args);


				if (subject is UIButton)
				{
						UIButton button = subject as UIButton;
						// Assumes every UIButton notification carries a ButtonState. Only a fire
						// event from the main menu button acts.
						ButtonComponent.ButtonState state = (ButtonComponent.ButtonState)args;

						if (button == m_MainMenuButton)
						{
								if (state == ButtonComponent.ButtonState.ButtonFire)
								{
										OnHomeButtonFired();
								}
						}
				}
		}

        #endregion

        /// <summary>
        /// Will remove the character of the targeted scene and add it here.
        /// </summary>
        /// <param name="objectToFind">Object token to find.</param>
        /// <param name="roomId">scene to take character from.</param>
        private void OnComingBackFromVirtualScene(string objectToFind, string roomId)
		{
				// Both parameters are needed and are unboxed directly, so they must hold an
				// eCharacters and an int.
				if (m_ViewParameters.ContainsKey("CHARACTER_KEY") && m_ViewParameters.ContainsKey("CHARACTER_CLOTHES_CHANGE_COUNT"))
				{
						GameEnums.eCharacters characterName = (GameEnums.eCharacters)m_ViewParameters["CHARACTER_KEY"];
						int changedClothesCount = (int)m_ViewParameters["CHARACTER_CLOTHES_CHANGE_COUNT"];
						InteractiveObject characterOutside = ApplicationServices.Instance.CharactersService.GetCharacter(characterName);

						if ((characterOutside) != null)
						{
								// make character to wait for loading screen to go.
								characterOutside.transform.SetParent(this.transform, true);
								characterOutside.transform.position = CHARACTER_HIDDEN_POSITION;

								// Starts the house transition outro while the character is parked
								// out of sight.
								ApplicationServices.Instance.LoadingScreenService.PlayHouseTransitionOutro(false);

								// Move to the next frame, in case target of our search isn't instanciated yet.
								DelayCall.ByOneFrame(() =>
								{
										Room targetRoom = GameServices.Instance.HouseService.GetRoomById(roomId);

										// get the virtual mirror!
										InteractiveObject mirror = targetRoom.InteractiveObjects.Find(i => i.name.Contains(objectToFind));

										if (mirror != null)
										{
												// The character is fetched again because the earlier
												// reference was captured before the frame delay.
												characterOutside = ApplicationServices.Instance.CharactersService.GetCharacter(characterName);
												GameServices.Instance.InteractionManagerService.UnregisterInteractiveObjectFromBuffers(characterOutside);

												characterOutside.transform.SetParent(this.transform, true);
												characterOutside.transform.position = mirror.transform.position;

												BaseSceneTransitionCharacterAnchorComponent targetAnchorComponent = mirror.GetInteractiveComponent<BaseSceneTransitionCharacterAnchorComponent>();
												if (targetAnchorComponent != null)
												{
														// Places the character at the mirror's exit anchor,
														// passing the number of clothing changes made in the
														// virtual scene.
														targetAnchorComponent.ForceCharacterOnMirrorExitAnchor(characterOutside, changedClothesCount);
												}
										}
								});
						}
				}
		}

		private void EnableMainCamera()
		{
				if (!CameraManager.IsInstanceNull && CameraManager.Instance.MainCamera != null)
				{
						CameraManager.Instance.MainCamera.enabled = true;
				}
		}

		private void DisableMainCamera()
		{
				// Does nothing when there is no camera manager or main camera.
				if (!CameraManager.IsInstanceNull && CameraManager.Instance.MainCamera != null)
				{
						CameraManager.Instance.MainCamera.enabled = false;
				}
		}

		private void OnFromMainMenuMusicStingerTimerEnded()
		{
				ApplicationServices.Instance.AudioService.TryPlayInGameMusic();
				m_FromMainMenuMusicStingerTimer.m_OnDone -= OnFromMainMenuMusicStingerTimerEnded;
		}

		private void OnFromMagicalMirrorTimerEnded()
		{
				ApplicationServices.Instance.AudioService.TryPlayInGameMusic();
				m_FromMagicalClosetMusicStingerTimer.m_OnDone -= OnFromMagicalMirrorTimerEnded;
		}

		private void OnHomeButtonFired()
		{
				if (m_FlowController != null && !GameServices.IsInstanceNull)
				{
						// Presses are ignored while a loading screen is showing, so a transition
						// can't be started twice.
						if (ApplicationServices.Instance.LoadingScreenService.IsShowing)
						{
								return;
						}

						// Voiceovers are stopped before the flow controller handles the main menu
						// action.
						VOController.StopAllVoiceOvers();

						m_FlowController.OnMainMenuButtonFired();

						AudioManager.Instance.PlaySFX("BDH_UI_GenericButton");
                }
		}

		private void StartAdTimer(OnSceneLoadedGameEvent onSceneLoadedEvent)
		{
				// Ad timing starts only on the load event for the game scene's key.
				if (onSceneLoadedEvent != null && onSceneLoadedEvent.Key == GAME_SCENE_KEY)
				{
						AdTimedEventHandler.StartTimer(onSceneLoadedEvent);
				}
		}
}
