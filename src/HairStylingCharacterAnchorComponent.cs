/*
 * Drives a hair-styling chair that characters are dropped into and later come back from. Dropping
 * a character on the empty chair lowers it and takes off a towel hairstyle. It also blocks touch
 * input, saves game data, turns the chair with a DOTween sequence and starts m_Timer, which loads
 * the next scene through the house transition intro when it finishes.
 * ForceCharacterOnMirrorExitAnchor runs the return trip: the chair starts lowered and turned, then
 * a timed sequence turns it back, plays particles, raises it and finally stands the character
 * beside it. m_Sequence is the single shared tween, so each path kills it before building a new
 * one, while m_CharacterInChair and m_Spinning gate drops and tap spins.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System;

public class HairStylingCharacterAnchorComponent : BaseSceneTransitionCharacterAnchorComponent
{
	protected const string CHAIR_DOWN_ANIM_NAME = "HELMETON";
	protected const string CHAIR_DOWN_ANIM_NAME_SNAP = "HELMETON_SNAP";
	protected const string CHAIR_UP_ANIM_NAME = "HELMETOFF";

	/// <summary>
	/// Seconds m_Timer runs before ChangeScene; the timer starts DELAY_SEQUENCE_TIME after the
	/// drop, so the scene load begins about 1.75 s after the drop.
	/// </summary>
	protected const float DELAY_CHARACTER_DROPPED = 1.5f;
	protected const float DELAY_SEQUENCE_TIME = 0.25f;
	protected const float DELAY_HAT_VISIBLE_TIME = 0.25f;

	/// <summary>
	/// Exit time of the return sequence when the character has no gender entry; it equals the
	/// female total of 2.5 + 3.0.
	/// </summary>
	protected const float OUTRO_DELAY_CHARACTER_STAND_UP_DEFAULT = 5.5f;
	protected const float OUTRO_DELAY_CHARACTER_STAND_UP_ANIM = 3.0f;
	protected const float OUTRO_DELAY_CHAIR_UP = 2.5f;
	protected const float OUTRO_DELAY_ROTATE_CHAIR = 1.0f;
	protected const float OUTRO_DELAY_START_PARTICLES = 0.5f;

	protected const float DURATION_ROTATE_CHAIR = 1f;

	protected const float ROT_AMOUNT = 360f;

	protected const float HAIRCHAIR_FLOOR_HEIGHT = 8.0f;

	/// <summary>
	/// Chair yaw while occupied: the drop sequence turns to it, and the return sequence starts from
	/// it and turns back to zero.
	/// </summary>
	protected static readonly Vector3 END_ROTATION = new Vector3(0, 210, 0);

	/// <summary>
	/// Chair-up phase length per gender, added to OUTRO_DELAY_CHARACTER_STAND_UP_ANIM to time the
	/// exit: female 2.5 + 3.0 = 5.5 s, male 3.3 + 3.0 = 6.3 s.
	/// </summary>
	protected static readonly Dictionary<GameEnums.eGender, float> OFF_CHAIR_ANIM_DURATION_BY_GENDER_DICTIONARY = new Dictionary<GameEnums.eGender, float>()
	{
		{GameEnums.eGender.FEMALE, OUTRO_DELAY_CHAIR_UP},
		{GameEnums.eGender.MALE, 3.3f}
	};

	/// <summary>
	/// Hair customization names treated as towels and taken off when a character is dropped into
	/// the chair.
	/// </summary>
	protected static readonly List<string> TOWELS = new List<string>()
	{
		"BathTowel1",
		"BathTowel2",
		"BathTowel3",
		"BathTowel4",
	};
	/// <summary>
	/// The only tween this chair owns; every path that creates a new one calls KillTween first.
	/// </summary>
	protected Sequence m_Sequence;
	/// <summary>
	/// True from a drop or forced return until the character leaves; while set, OnCharacterDropped
	/// and OnTapped do nothing.
	/// </summary>
	protected bool m_CharacterInChair;
	/// <summary>
	/// True only while a tap spin runs; cleared by the spin's OnComplete or by KillTween.
	/// </summary>
	protected bool m_Spinning;

	protected BaseTapComponent m_BaseTapComponent;
	
	[SerializeField]
	[Header("HairStyling Parameters")]
	protected Animator m_ChairAnimator;
	
	[SerializeField]
	protected List<ParticleSystem> m_ParticleEffects;
	
	[SerializeField]
	protected Transform m_RotateAnchor;

	[SerializeField]
	[Header("Sit CAAC - Parameters")]
	protected GameEnums.eCharacterSitIdleAnimationType m_SitIdleAnimationType;

	/// <summary>
	/// Created stopped; it is started in SaveAndBeginToHairStylingSequence and advanced each frame
	/// in Update.
	/// </summary>
	protected Timer m_Timer = new Timer(DELAY_CHARACTER_DROPPED, false);

	[SerializeField]
	protected bool m_DoSeamlessStandUpAssist = true;

	protected override string SceneAction
	{ 
		get
		{
			return "GO_TO_HAIR_STYLING";
		}
	}

	protected override void Update()
	{
		base.Update();
		// The shown code advances m_Timer only here, so ChangeScene depends on this per-frame
		// call.
		m_Timer.Update();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Killing without completion means pending sequence callbacks, such as
		// OnCharacterOutOfChair, do not run after the chair is gone.
		KillTween(false);
		m_Timer.Stop();
		m_Timer.m_OnDone -= ChangeScene;

		if(m_BaseTapComponent != null)
		{
			m_BaseTapComponent.m_OnTapped -= OnTapped;
			m_BaseTapComponent = null;
		}
	}

	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		// Balanced by the unsubscriptions in StartPreDestruction and OnDestroy.
		m_Timer.m_OnDone += ChangeScene;
		m_Timer.IsHandlingPauseManager = true;

		m_BaseTapComponent = m_InteractiveObject.GetInteractiveComponent<BaseTapComponent>();

		if(m_BaseTapComponent != null)
		{
			m_BaseTapComponent.m_OnTapped += OnTapped;
		}
	}

	public override void StartPreDestruction(bool detachGameplayDependencies = false)
	{
		base.StartPreDestruction(detachGameplayDependencies);
		KillTween(false);
		m_Timer.Stop();
		m_Timer.m_OnDone -= ChangeScene;
	}

	public override void OnCharacterRemoved()
	{
		m_Sequence.Destroy();

		if(m_Character != null)
		{
			// Stands the character up using the serialized seamless-assist flag and shows a hat
			// that a sequence may have hidden.
			m_Character.GetInteractiveComponent<CharacterComponent>().CharacterAnimationController.StandUp(m_DoSeamlessStandUpAssist);
			SetCharacterHatVisible(true);
		}

		base.OnCharacterRemoved();

		m_CharacterInChair = false;
	}

	public override void ForceCharacterOnMirrorExitAnchor(InteractiveObject character, int clothingChangedCount)
	{
		GameServices.Instance.UIService.ShowDefaultPanels(false);

		character.IsDraggable = false;
		// Set first so drops and tap spins are refused until OnCharacterOutOfChair clears it.
		m_CharacterInChair = true;

		// The snap trigger and the direct rotation put the chair in its occupied pose at once,
		// matching where the drop sequence left it.
		m_ChairAnimator.SetTrigger(CHAIR_DOWN_ANIM_NAME_SNAP);
		m_RotateAnchor.localEulerAngles = END_ROTATION;

		base.ForceCharacterOnMirrorExitAnchor(character, clothingChangedCount);

		CharacterComponent characterComp = character.GetInteractiveComponent<CharacterComponent>();
		m_Character.MoveToAnimationAnchor(this, true);
		PlayAnimation(characterComp);

		characterComp.CharacterAnimationAnchorComponent = this;

		KillTween(false);
		m_Sequence = DOTween.Sequence();

		//Calculate the timing
		GameEnums.eGender characterGender = GameEnums.eGender.NONE;
		float gotoMirrorAnimTime = OUTRO_DELAY_CHARACTER_STAND_UP_DEFAULT;
		float offChairAnimDuration;
		// An unknown character or a gender missing from the table keeps the 5.5 s default; a male
		// character exits at 6.3 s.
		if(GameConstants.CHARACTER_TO_GENDER.TryGetValue(characterComp.CharacterName, out characterGender)
			&& OFF_CHAIR_ANIM_DURATION_BY_GENDER_DICTIONARY.TryGetValue(characterGender, out offChairAnimDuration))
		{
			gotoMirrorAnimTime = offChairAnimDuration + OUTRO_DELAY_CHARACTER_STAND_UP_ANIM;
		}


		// The hat stays hidden until the 1.25 s callback below.
		SetCharacterHatVisible(false);
		// Timeline from sequence start: particles at 0.5 s, turn back to zero from 1.0 to 2.0 s,
		// hat shown at 1.25 s, chair raised at 2.5 s, moving-out trigger at 3.0 s, exit at
		// gotoMirrorAnimTime.
		m_Sequence
			.Insert(OUTRO_DELAY_ROTATE_CHAIR, m_RotateAnchor.DOLocalRotate(Vector3.zero, DURATION_ROTATE_CHAIR)) // t = 1.0
			.InsertCallback(OUTRO_DELAY_START_PARTICLES, () =>
			{
				for(int i = 0; i < m_ParticleEffects.Count; ++i)
				{
					m_ParticleEffects[i].Play();
				}
			})
			.InsertCallback(1.25f, () =>
			{
				SetCharacterHatVisible(true);
			})
			.InsertCallback(OUTRO_DELAY_CHAIR_UP, () =>
			{
				m_ChairAnimator.SetTrigger(CHAIR_UP_ANIM_NAME);
			})
			.InsertCallback(OUTRO_DELAY_CHARACTER_STAND_UP_ANIM, () =>
			{
				characterComp.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.HAIRCHAIR_MOVINGOUT);
			})
			.InsertCallback(gotoMirrorAnimTime, () =>
			{
				OnCharacterOutOfChair(characterComp, character, clothingChangedCount);
			});
		AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Bath_HairChairTurn", AudioService.IN_GAME_3D_SFX_DATA);
	}

	protected void OnCharacterOutOfChair(CharacterComponent characterComp, InteractiveObject character, int clothingChangedCount)
	{
		Transform footTransform = characterComp.RightFootTransform;
		// The exit spot takes the right foot's horizontal position at the end of the moving-out
		// animation and the fixed floor height, so the character stays where the animation left
		// it.
		m_CharacterExitAnchor.position = new Vector3(footTransform.position.x, HAIRCHAIR_FLOOR_HEIGHT, footTransform.position.z);
		characterComp.CharacterAnimationController.StandUpImmediately();

		characterComp.CharacterAnimationAnchorComponent = null;
		character.transform.position = m_CharacterExitAnchor.position; // should be the same, but just in case

		// The character is only made draggable again after it is removed from the anchor.
		RemoveCharacterFromAnchor(character, clothingChangedCount);

		m_CharacterInChair = false;
		character.IsDraggable = true;
	}

	protected override bool OnCharacterDropped(InteractiveObject interactiveObject)
	{
		// A drop onto an occupied chair returns false without calling the base.
		if (!m_CharacterInChair)
		{  
			if (base.OnCharacterDropped(interactiveObject))
			{
				m_CharacterInChair = true;

				RemoveCharacterTowel();

				m_ChairAnimator.SetTrigger(CHAIR_DOWN_ANIM_NAME);

				//block touches
				//this is locked until scene change for now, but might be ok.
				SingletonComponent<TouchManager>.Instance.CancelAllTouches();
				SingletonComponent<TouchManager>.Instance.IsHandlingTouches = false;

				// Saving and the chair turn start 0.25 s after the drop; the timer they start adds
				// 1.5 s before the scene change.
				DelayCall.BySeconds(DELAY_SEQUENCE_TIME, () =>
				{
					SaveAndBeginToHairStylingSequence(interactiveObject);
				});

				AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Bath_HairChairTurn", AudioService.IN_GAME_3D_SFX_DATA);
	
				return true;
			}
		}

		return false;
	}

	#region helper

	/// <summary>
	/// Stores the character's seat state and house, elevator and character data before the scene
	/// change. It then records the dropped character's name and starts the 1 s turn to
	/// END_ROTATION, with the hat hidden at 0.25 s, and starts m_Timer.
	/// </summary>
	protected void SaveAndBeginToHairStylingSequence(InteractiveObject interactiveObject)
	{
		//leave the seat
		interactiveObject.GetInteractiveComponent<CharacterComponent>().UpdateCharacterDataInfo(false);
		GameServices.Instance.HouseService.SaveWholeHouse();
		GameServices.Instance.ElevatorService.SaveContent();
		ApplicationServices.Instance.CharactersService.SaveToFile();
		m_CurrentDroppedCharacter = interactiveObject.GetInteractiveComponent<CharacterComponent>().CharacterName;

		KillTween(false);
		m_Sequence = DOTween.Sequence();
		m_Sequence.Insert(0f, m_RotateAnchor.DOLocalRotate(END_ROTATION, DURATION_ROTATE_CHAIR));
		m_Sequence.InsertCallback(DELAY_SEQUENCE_TIME, () =>
		{
			SetCharacterHatVisible(false);
		});

		m_Timer.Start();
	}

	protected void RemoveCharacterTowel()
	{
		if(m_Character != null)
		{
			CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();

			if (characterComponent != null)
			{
				CharacterCustomizationComponent characterCustomizationComponent = null;
				// Only a hair customization whose formatted name is in TOWELS is removed; it is
				// reparented to the current view, moved to the cloth drop anchor and registered as
				// a simulated vertical-only drag end.
				characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary.TryGetValue(GameEnums.eCharacterCustomizationBodyParts.HAIR, out characterCustomizationComponent);

				if (characterCustomizationComponent != null && TOWELS.Contains(characterCustomizationComponent.InteractiveObject.CachedFormattedName))
				{
					characterComponent.TryRemoveCustomization(characterCustomizationComponent.InteractiveObject, false);
					characterCustomizationComponent.InteractiveObject.SetParent(FlowManager.Instance.CurrentView.transform, false, false);

					characterCustomizationComponent.InteractiveObject.MoveTo(m_AnchorToDropCloths.transform.position, 0.0f);
					GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(characterCustomizationComponent.InteractiveObject);
				}
			}
		}
	}

	/// <summary>
	/// Does nothing when there is no character, no hat entry, a null hat or no shape component on
	/// the hat.
	/// </summary>
	protected void SetCharacterHatVisible(bool visible)
	{
		if (m_Character != null)
		{
			CharacterComponent characterComponent = m_Character.GetInteractiveComponent<CharacterComponent>();
			if (characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary.ContainsKey(GameEnums.eCharacterCustomizationBodyParts.HAT))
			{
				CharacterCustomizationComponent characterCustomizationComponent = characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary[GameEnums.eCharacterCustomizationBodyParts.HAT];
				if (characterCustomizationComponent != null)
				{
					CharacterShapeVisualBehaviourComponent hatShapeComponent = characterCustomizationComponent.InteractiveObject.GetInteractiveComponent<CharacterShapeVisualBehaviourComponent>();
					if(hatShapeComponent != null)
					{
						if(visible)
						{
							hatShapeComponent.ShowHat();
						}
						else
						{
							hatShapeComponent.HideHat();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs when m_Timer finishes; GoToVirtualScene is called once the house transition intro
	/// reports it is done.
	/// </summary>
	protected void ChangeScene()
	{
		ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingIntroDone += GoToVirtualScene;
		ApplicationServices.Instance.LoadingScreenService.PlayHouseTransitionIntro(GameServices.Instance.ElevatorService.CurrentFloor, false, false, true);
	}

	/// <summary>
	/// Uses the character's configured custom trigger, setting its blend float first when asked, or
	/// else sits the character with the serialized idle type.
	/// </summary>
	protected override void PlayAnimation(CharacterComponent characterComponent)
	{
		if(characterComponent != null)
		{
			CharacterAnimationAnchorComponent.AnimationAnchorData data = GetCustomAnimationAnchorData(characterComponent.CharacterName);
			if(data != null && data.m_CustomAnimationTriggers != GameEnums.eCharacterAnimationTriggers.NONE)
			{
				if(data.m_UseCustomBlendValue)
				{
					characterComponent.CharacterAnimationController.SetAnimatorFloat(data.m_BlendValueName, data.m_CustomBlendValue);
				}
				characterComponent.CharacterAnimationController.PlayTrigger(data.m_CustomAnimationTriggers);
			}
			else
			{
				characterComponent.CharacterAnimationController.Sit(m_SitIdleAnimationType);
			}
		}
	}

	/// <summary>
	/// With autoComplete true the sequence is first completed to its end state, and with false it
	/// stops where it is. m_Spinning is also cleared so a killed spin does not block later taps.
	/// </summary>
	protected void KillTween(bool autoComplete)
	{
		if(m_Sequence != null)
		{
			m_Spinning = false;
			m_Sequence.Kill(autoComplete);
			m_Sequence = null;
		}
	}

	protected void OnTapped()
	{
		if(!m_CharacterInChair && !m_Spinning)
		{
			// Completes any leftover sequence so the spin starts from that sequence's end
			// rotation.
			KillTween(true);

			m_Spinning = true;
			m_Sequence = DOTween.Sequence();
			// A relative full turn over 1 s; FastBeyond360 keeps a 360° turn from being reduced to
			// no change.
			m_Sequence.Append(m_RotateAnchor.DORotate(new Vector3(0, ROT_AMOUNT, 0), DURATION_ROTATE_CHAIR, RotateMode.FastBeyond360)
				.SetRelative(true)
				.OnComplete(() =>
				{
					m_Spinning = false;
				}));

			AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Bath_HairChairTurn", AudioService.IN_GAME_3D_SFX_DATA);
		}
	}

	#endregion
}
