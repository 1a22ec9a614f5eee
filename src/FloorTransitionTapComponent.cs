/*
 * Moves the player to another floor when tapped, optionally after moving a transform from a start
 * anchor to an end anchor while touch input is switched off. A DOTween sequence carries the
 * animation and, when it completes, turns input back on and tries the transition. The transition
 * runs only in the game view with no loading screen, and only when the camera's current floor
 * differs from the configured one. Entering the garden also updates saved VIP or non-VIP visit
 * counts and reports them to telemetry.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using TelraTia.Telemetry;

/**
 * @brief A component that moves the Player Actor between floors of the House.
 */
public class FloorTransitionTapComponent : BaseTapComponent
{
	/// <summary>
	/// Wait appended after the move, so input returns and the transition starts half a second after
	/// the animation ends.
	/// </summary>
	private const float POST_ANIMATION_DELAY = 0.5f;

	[Header("FTTC - Animation Parameters")]
	[SerializeField]
	private bool m_AnimateBeforeTransition;
	[SerializeField]
	[ConditionalShow("m_AnimateBeforeTransition")]
	private float m_AnimationDuration = 1.0f;
	[SerializeField]
	[ConditionalShow("m_AnimateBeforeTransition")]
	private Transform m_AnimationTransform;
	[SerializeField]
	[ConditionalShow("m_AnimateBeforeTransition")]
	private Transform m_InitialAnimationAnchor;
	[SerializeField]
	[ConditionalShow("m_AnimateBeforeTransition")]
	private Transform m_EndAnimationAnchor;

	/// <summary>
	/// The sounds to be played when transitioning to a given destination room ID.
	/// </summary>
	public static readonly Dictionary<string, string> DESTINATION_ROOM_ID_TO_SFX = new Dictionary<string, string>()
	{
		{ "RoomKitchen", "BDH_Garden_PatioDoor" },
	};

	[Header("FTTC - Transition Parameters")]
	[SerializeField]
	private GameEnums.eFloor m_NextFloorType;
	[SerializeField]
	private string m_RoomIdToSnapTo = string.Empty;

	private Sequence m_AnimationSequence;

	void OnEnable()
	{
		// Puts the animated transform back at the start anchor, so every enable replays the move
		// from the same place.
		if (m_AnimateBeforeTransition)
		{
			m_AnimationTransform.position = m_InitialAnimationAnchor.position;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		CleanUp();
	}

	public override void StartPreDestruction(bool detachGameplayDependencies = false)
	{
		base.StartPreDestruction(detachGameplayDependencies);
		CleanUp();
	}

	public override void OnTapped()
	{
		base.OnTapped();

		if (m_AnimateBeforeTransition)
		{
			// Make it so the player can't do anything else during this animation
			SingletonComponent<TouchManager>.Instance.IsHandlingTouches = false;

			// Only destinations listed in the table play a sound; any other room is silent.
			if (DESTINATION_ROOM_ID_TO_SFX.ContainsKey(m_RoomIdToSnapTo))
			{
				AudioManager.Instance.PlaySFX(DESTINATION_ROOM_ID_TO_SFX[m_RoomIdToSnapTo]);
			}

			// Any previous sequence is handed to ZalviMex.Destroy before the field is replaced, so
			// repeated taps don't leave the old sequence behind.
			ZalviMex.Destroy(m_AnimationSequence);
			m_AnimationSequence = DOTween.Sequence();
			m_AnimationSequence.Append(m_AnimationTransform.DOMove(m_EndAnimationAnchor.position, m_AnimationDuration));
			m_AnimationSequence.AppendInterval(POST_ANIMATION_DELAY);
			// Input is turned back on before the transition attempt, so it is restored even when
			// TryInitiateFloorTransition returns early.
			m_AnimationSequence.OnComplete(() =>
			{
				SingletonComponent<TouchManager>.Instance.IsHandlingTouches = true;
				TryInitiateFloorTransition();
			});
		}
		else
		{
			TryInitiateFloorTransition();
		}
	}

	protected void CleanUp()
	{
		// Input is restored only while a sequence is still active, since OnTapped switched it off
		// and the completion callback is the only other place that turns it back on.
		if (m_AnimationSequence != null && m_AnimationSequence.IsActive())
		{
			SingletonComponent<TouchManager>.Instance.IsHandlingTouches = true;
		}
		ZalviMex.Destroy(m_AnimationSequence);
	}

	private void TryInitiateFloorTransition()
	{
		// validating is needed in the end, so we aren't transitioning when user isn't in the game, or already in a state of transition
		if (FlowManager.IsInstanceNull || !(FlowManager.Instance.CurrentView is GameSceneView) || ApplicationServices.Instance.LoadingScreenService.IsShowing)
			return;

		string currentRoomId = GameServices.Instance.HouseService.GetCurrentRoomIdByCameraPosition();

		Floor currentFloor = GameServices.Instance.HouseService.GetFloorOfRoom(currentRoomId);
		Floor nextFloor = GameServices.Instance.HouseService.GetFloorOfType(m_NextFloorType);

		// Nothing happens when either floor can't be found or when the player is already on the
		// target floor.
		if (currentFloor != nextFloor && currentFloor != null && nextFloor != null)
		{
			GameServices.Instance.FloorChangeService.MoveToFloorFromCamera(nextFloor.FloorIndex, currentFloor.FloorIndex, m_RoomIdToSnapTo);

			// Each visit count is loaded with 0 as the default, increased by one and saved; the
			// first VIP visit therefore saves and sends "1".
			if (m_RoomIdToSnapTo == "RoomGarden")
			{
				if (BDHHelper.IsUserVIP())
				{
					// send VIP garden entry event
					Telemetry.Garden_VIP_Visited("KitchenDoor");

					// collect & send the Player has Entered the Garden VIP property
					int wasGardenEnteredVIPCount = 1 + SaveManager.Instance.Load("SAVED_GARDEN_ENTERED_VIP_COUNT", 0);

					SaveManager.Instance.Save("SAVED_GARDEN_ENTERED_VIP_COUNT", wasGardenEnteredVIPCount);
					SingletonComponent<LandanoTelemetryWrapper>.Instance.SetUserProperty("GardenVIPVisited", wasGardenEnteredVIPCount.ToString());
					SingletonComponent<LandanoTelemetryWrapper>.Instance.UpdateUserProperties();
				}
				else
				{
					// send non-VIP garden entry event
					Telemetry.Garden_NonVIP_Visited("KitchenDoor");

					// collect & send the Player has Entered the Garden non-VIP property
					int wasGardenEnteredNonVIPCount = 1 + SaveManager.Instance.Load("SAVED_GARDEN_ENTERED_NON_VIP_COUNT", 0);

					SaveManager.Instance.Save("SAVED_GARDEN_ENTERED_NON_VIP_COUNT", wasGardenEnteredNonVIPCount);
					SingletonComponent<LandanoTelemetryWrapper>.Instance.SetUserProperty("GardenNonVIPVisited", wasGardenEnteredNonVIPCount.ToString());
					SingletonComponent<LandanoTelemetryWrapper>.Instance.UpdateUserProperties();
				}
			}
		}
	}

	public override void InitializationIntegrityCheck(bool isExecutingOffline)
	{
		base.InitializationIntegrityCheck(isExecutingOffline);

		if (m_AnimateBeforeTransition)
		{
			// This check only logs an error; OnTapped would still use the missing references.
			if (m_AnimationTransform == null || m_EndAnimationAnchor == null || m_InitialAnimationAnchor == null)
			{
				Debug.LogErrorFormat(gameObject, "[Floor Transition Tap Component Error] Object {0} has m_AnimateBeforeTransition checked, but it has null elements.", name);
			}
		}
	}
}
