/*
 * Connects a juicer's faucet and the animal anchor beside it to animations, looping sounds and an
 * arrow hint. Awake waits for the save handler's all-objects-initialized event, and Init then
 * hooks the faucet's tap and release events and the anchor's character added and removed events.
 * When a character arrives, the faucet's arrow hint shows for up to three seconds. A tap hides the
 * hint and plays either the animal's drink trigger with a drinking loop or, with no animal, the
 * plain pour loop. A release plays the anticipation trigger and stops the sound.
 */
using UnityEngine;

public class JuicerController : MonoBehaviour
{
	/// <summary>
	/// Seconds the arrow hint stays visible after a character arrives; m_ArrowHintTimer is built
	/// with this duration.
	/// </summary>
	protected const float ARROW_HINT_DURATION = 3f;
	/// <summary>
	/// The pour loop and the pet drinking loop both use this one key, so only one of them plays on
	/// a juicer at a time, and either stop method stops whichever one is running.
	/// </summary>
	private const string JUICER_SFX_KEY = "KitchenJuicerSFX";

	[SerializeField] protected SaveLoadHandler                           m_SaveLoadHandler;
	[SerializeField] protected JuicerFaucetLiquidPourerComponent         m_Faucet;
	[SerializeField] protected CharacterAnimationAnchorComponent         m_CharacterAnimationAnchor;
	protected                  Timer                                     m_ArrowHintTimer = new Timer(ARROW_HINT_DURATION, false);

	////////
	// Unitys Methods
	////////

	public void Awake()
	{
		// Faucet and anchor hooks are deferred to Init, which only runs once the save handler
		// reports all interactive objects initialized; with no save handler assigned, Init never
		// runs and none of the handlers are attached.
		if (m_SaveLoadHandler != null)
		{
			m_SaveLoadHandler.OnAllInteractiveObjectsInitialized += Init;
		}
	}

	////////

	public void Update()
	{
		// The hint timer only advances when it is ticked here each frame; its OnDone callback is
		// set in Init.
		m_ArrowHintTimer.Update();
	}

	////////

	public void OnDestroy()
	{
		if (m_SaveLoadHandler != null)
		{
			m_SaveLoadHandler.OnAllInteractiveObjectsInitialized -= Init;
		}


		if (m_Faucet != null)
		{
			m_Faucet.OnJuicerFaucetTapped -= OnFaucetTapped;
			m_Faucet.OnJuicerFaucetReleased -= OnFaucetReleased;
		}

		if (m_CharacterAnimationAnchor != null)
		{
			m_CharacterAnimationAnchor.m_OnCharacterRemoved -= StopArrowHint;
		}

		// The done callback is cleared before stopping, so the timer keeps no reference to this
		// destroyed controller's method.
		m_ArrowHintTimer.m_OnDone = null;
		m_ArrowHintTimer.Stop();

		StopPetDrinkingSFX();
		StopJuicerSFX();
	}

	private void Init()
	{
		if (m_SaveLoadHandler != null)
		{
			// Unsubscribing first makes Init a one-time step even if the event is raised again
			// later.
			m_SaveLoadHandler.OnAllInteractiveObjectsInitialized -= Init;
		}

		if (m_Faucet != null)
		{
			m_Faucet.OnJuicerFaucetTapped += OnFaucetTapped;
			m_Faucet.OnJuicerFaucetReleased += OnFaucetReleased;
		}

		if (m_CharacterAnimationAnchor != null)
		{
			m_CharacterAnimationAnchor.m_OnCharacterAdded += StartArrowHint;
			m_CharacterAnimationAnchor.m_OnCharacterRemoved += StopArrowHint;
		}

		m_ArrowHintTimer.m_OnDone = OnArrowHinterTimerDone;
		m_ArrowHintTimer.IsHandlingPauseManager = true;
	}


	private void OnFaucetTapped()
	{
		// The drink step sits inside the ArrowHint check, so a faucet without an arrow hint plays
		// no drink animation or sound on tap.
		if (m_Faucet != null
		 && m_Faucet.ArrowHint != null)
		{
			m_Faucet.ArrowHint.StopHintAnimation();

            TryPlayAnimalJuicerDrink();
        }
	}

	private void OnFaucetReleased()
    {
        TryPlayAnimalJuicerAnticipation();

        StopPetDrinkingSFX();
		StopJuicerSFX();
    }

	private void TryPlayAnimalJuicerDrink()
	{
		// With an animal that has a CharacterComponent, this fires JUICER_DRINK and the drinking
		// loop; otherwise it falls back to the pour loop alone.
		var animationController = GetAnimationController();
		if (animationController != null)
		{
			animationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.JUICER_DRINK, true);
			PlayPetDrinkingSFX();
		}
		else
		{
			PlayJuicerSFX();
		}
	}

	private void TryPlayAnimalJuicerAnticipation()
	{
		var animationController = GetAnimationController();
		if (animationController != null)
		{
			animationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.JUICER_ANTICIPATION, true);
		}
	}

	/// <summary>
	/// Returns null when no anchor is assigned, no character sits on it, or that character has no
	/// CharacterComponent.
	/// </summary>
	private CharacterAnimationController GetAnimationController()
	{
		CharacterAnimationController animationController = null;
		if (m_CharacterAnimationAnchor != null
		 && m_CharacterAnimationAnchor.Character != null)
		{
			var characterComponent = m_CharacterAnimationAnchor.Character.GetInteractiveComponent<CharacterComponent>();

			if (characterComponent != null)
			{
				animationController = characterComponent.CharacterAnimationController;
			}
		}

		return animationController;
	}

	////////

	private void StartArrowHint(CharacterAnimationAnchorComponent component)
	{
		if (m_Faucet != null
		 && m_Faucet.ArrowHint != null)
		{
			m_Faucet.ArrowHint.PlayHintAnimation();
			// Once the timer is started, OnArrowHinterTimerDone hides the hint after
			// ARROW_HINT_DURATION, unless a tap or the character leaving stops it sooner.
			m_ArrowHintTimer.Start();
		}
	}

	private void StopArrowHint(CharacterAnimationAnchorComponent component)
	{
		if (m_Faucet != null
		 && m_Faucet.ArrowHint != null)
		{
			m_Faucet.ArrowHint.StopHintAnimation();
			m_ArrowHintTimer.Stop();
		}
	}

	private void OnArrowHinterTimerDone()
	{
		if (m_Faucet != null
		 && m_Faucet.ArrowHint != null)
		{
            m_Faucet.ArrowHint.StopHintAnimation();
        }
	}

	////////

    private void PlayJuicerSFX()
    {
        // Skipped while a loop under the shared key already plays on this object, so repeated taps
        // don't stack sounds.
        if (!AudioManager.Instance.IsLooping3DSFXPlaying(JUICER_SFX_KEY, gameObject)) {
            AudioManager.Instance.Play3DLoopingSFXUnderTransform(gameObject,
                                                                 AudioManager.eSfxType.SFX,
                                                                 transform,
                                                                 "BDH_Kitch_JuicePour_START",
                                                                 "BDH_Kitch_JuicePour_LOOP",
                                                                 "BDH_Kitch_JuicePour_END",
                                                                 JUICER_SFX_KEY,
                                                                 AudioService.IN_GAME_3D_SFX_DATA);
        }
    }

    private void StopJuicerSFX()
    {
        // The IsInstanceNull check lets this run from OnDestroy without touching a missing audio
        // manager instance.
        if (!AudioManager.IsInstanceNull && AudioManager.Instance.IsLooping3DSFXPlaying(JUICER_SFX_KEY, gameObject))
        {
            AudioManager.Instance.StopLooping3DSFX(JUICER_SFX_KEY, gameObject);
        }
    }


    private void PlayPetDrinkingSFX()
    {
        if (!AudioManager.Instance.IsLooping3DSFXPlaying(JUICER_SFX_KEY, gameObject))
        {
            AudioManager.Instance.Play3DLoopingSFXUnderTransform(
                gameObject,
                AudioManager.eSfxType.SFX,
                transform,
                "BDH_Pet_Drinking_START",
                "BDH_Pet_Drinking_LOOP",
                "BDH_Pet_Drinking_END",
                JUICER_SFX_KEY,
                AudioService.IN_GAME_3D_SFX_DATA
            );
        }
    }

    private void StopPetDrinkingSFX()
    {
        if (!AudioManager.IsInstanceNull && AudioManager.Instance.IsLooping3DSFXPlaying(JUICER_SFX_KEY, gameObject))
        {
            AudioManager.Instance.StopLooping3DSFX(JUICER_SFX_KEY, gameObject);
        }
    }
}
