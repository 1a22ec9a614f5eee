using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using TelraTia.Extensions;

/// <summary>
/// Component that contains the transformation component of bathtub.
/// </summary>
public class BathtubTransformationComponent : TransformationComponent
{
	#region Constants

	/// <summary>
	/// The same property name is used for both the water and the foam materials, so both shaders
	/// must expose it.
	/// </summary>
	private const string COLOR_PROPERTY = "_TintColor";
	private const string FILL_FOAM_TRIGGER = "FILL_FOAM";
	private const string DRAIN_FOAM_TRIGGER = "DRAIN_FOAM";
	private const float FOAM_RISE_DURATION = 3.0f;
	private const float FOAM_DRAIN_DURATION = 1.5f;
	private const float LERPING_DURATION = 1.5f;
	private const float WATER_COLOR_LERPING_DELAY_DURATION = 1.5f;
	/// <summary>
	/// Caps masks per foam fill; each pulled mask shrinks the foam one step, so m_BathtubFoamStates
	/// needs at least this many meshes (indices 0 to 2).
	/// </summary>
	private const int MAX_NUMBER_OF_BUBBLE_MASK = 3;

	// Bubble Mask paths
	private const string BUBBLE_MASK_BEARD_PATH = "Prefabs/Gameplay/Characters/Customizations/BubbleMaskBeard";
	private const string BUBBLE_MASK_CAT_EARS_PATH = "Prefabs/Gameplay/Characters/Customizations/BubbleMaskCatEars";
	private const string BUBBLE_MASK_CROWN_PATH = "Prefabs/Gameplay/Characters/Customizations/BubbleMaskCrown";
	private const string BUBBLE_MASK_HORNS_PATH = "Prefabs/Gameplay/Characters/Customizations/BubbleMaskHorns";
	private const string BUBBLE_MASK_TOP_HAT_PATH = "Prefabs/Gameplay/Characters/Customizations/BubbleMaskTopHat";
	private const string BUBBLE_MASK_GLASSES_PATH = "Prefabs/Gameplay/Characters/Customizations/BubbleMaskGlasses";
	private const string BUBBLE_MASK_RABBIT_EARS_PATH = "Prefabs/Gameplay/Characters/Customizations/BubbleMaskRabbitEars";
	private const string BUBBLE_MASK_UNICORN_EARS_PATH = "Prefabs/Gameplay/Characters/Customizations/BubbleMaskUnicornEars";
	private const string BUBBLE_MASK_MUSTACHE_EYE_BROWS_PATH = "Prefabs/Gameplay/Characters/Customizations/BubbleMaskMustacheEyeBrows";

	/// <summary>
	/// Nine masks and at most three spawned per fill means no mask repeats until the pool refills
	/// in GetBubbleMaskPath.
	/// </summary>
	private static readonly List<string> BUBBLE_MASK_PATHS = new List<string>
	{
		BUBBLE_MASK_BEARD_PATH,
		BUBBLE_MASK_CAT_EARS_PATH,
		BUBBLE_MASK_CROWN_PATH,
		BUBBLE_MASK_HORNS_PATH,
		BUBBLE_MASK_TOP_HAT_PATH,
		BUBBLE_MASK_GLASSES_PATH,
		BUBBLE_MASK_RABBIT_EARS_PATH,
		BUBBLE_MASK_UNICORN_EARS_PATH,
		BUBBLE_MASK_MUSTACHE_EYE_BROWS_PATH
	};

	#endregion

	#region Exposed fields

	// Water
	[Header("Water")]
	[SerializeField]
	protected MeshRenderer m_WaterMeshRenderer = null;

	// Splash
	[Header("Splash")]
	[SerializeField]
	protected Transform m_BathBombSplashTransform = null;
	[SerializeField]
	protected ParticleSystem m_BombCenterSplash = null;
	[SerializeField]
	protected ParticleSystem m_BombSideSplash = null;
	[SerializeField]
	protected ParticleSystem m_Effervescent = null;

	// Bathtub foam
	[Header("Bathtub Foam")]
	[SerializeField]
	protected Animator m_BathtubFoamAnimator = null;
	[SerializeField]
	protected MeshRenderer m_BathtubFoamRenderer = null;
	[SerializeField]
	protected MeshFilter m_BathtubFoamMeshFilter = null;
	[SerializeField]
	protected List<Mesh> m_BathtubFoamStates = new List<Mesh>();
	// Bubble Mask
	[Header("Bubble Mask")]
	[SerializeField]
	protected Transform m_BubbleMaskSpawnAnchor = null;

	#endregion

	#region Private fields

	/// <summary>
	/// Per-instance copies made in Initialize so colour tweens do not change the shared asset; they
	/// are destroyed in OnDestroy.
	/// </summary>
	private Material m_WaterSharedMaterial = null;
	private Material m_FoamSharedMaterial = null;
	private Color m_OrignalWaterColor = Color.white;
	private Color m_CurrentWaterColor = Color.white;
	private Color m_BathbombColor = Color.white;
	/// <summary>
	/// Chain: bomb starts the colour delay timer, which tints and starts the rise timer, which
	/// spawns the first mask.
	/// </summary>
	protected Timer m_BathtubFoamRiseTimer = new Timer(FOAM_RISE_DURATION, false);
	protected Timer m_BathtubFoamDrainTimer = new Timer(FOAM_DRAIN_DURATION, false);
	protected Timer m_WaterColorLerpingDelayTimer = new Timer(WATER_COLOR_LERPING_DELAY_DURATION, false);
	private bool m_BathTubIsFilled = false;
	private int m_BubbleMaskCounter = 0;
	private InteractiveObject m_CurrentSpawnedMaskObject = null;
	private List<string> m_MaskPaths = new List<string>();
	Tweener m_BathtubWaterTweener = null;
	Tweener m_BathtubFoamTweener = null;

	#endregion

	#region Overriden methods

	/// <summary>
    /// Called every frame.
    /// </summary>
    protected override void Update()
    {
        // These timers only advance here, so their callbacks fire from Update and pause with the
        // component.
        base.Update();

		m_BathtubFoamRiseTimer.Update();
		m_BathtubFoamDrainTimer.Update();
		m_WaterColorLerpingDelayTimer.Update();
    }

	/// <summary>
	/// Called when class is going to destroyed.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Stop all timers.
		m_BathtubFoamRiseTimer.Stop();
		// Callbacks are cleared so a timer fired late cannot reach a destroyed component.
		m_BathtubFoamRiseTimer.m_OnDone = null;

		m_BathtubFoamDrainTimer.Stop();
		m_BathtubFoamDrainTimer.m_OnDone = null;

		m_WaterColorLerpingDelayTimer.Stop();
		m_WaterColorLerpingDelayTimer.m_OnDone = null;

		// Destroy shared materials created in Initialize.
		if(m_WaterSharedMaterial != null)
		{
			Destroy(m_WaterSharedMaterial);
		}

		if(m_FoamSharedMaterial != null)
		{
			Destroy(m_FoamSharedMaterial);
		}

		// Kill all hanging tweeners.
		if(m_BathtubWaterTweener != null)
        {
            m_BathtubWaterTweener.Kill();
            m_BathtubWaterTweener = null;
        }

        if(m_BathtubFoamTweener != null)
        {
            m_BathtubFoamTweener.Kill();
            m_BathtubFoamTweener = null;
        }

		// Stop sfx.
		if(!AudioManager.IsInstanceNull)
		{
			AudioManager.Instance.Stop3DSFX("BDH_Bath_BathBomb", gameObject);
		}
	}

	/// <summary>
	/// Initializes the interactive component and the interactive object (initializing bathtub with the water surface component).
	/// </summary>
	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);

		// Reset values.
		m_CurrentSpawnedMaskObject = null;

		// Initialize all material properties.
		m_WaterSharedMaterial = new Material(m_WaterMeshRenderer.sharedMaterial);
		// The copy must be assigned before the colour is read below, so the original colour comes
		// from the copy.
		m_WaterMeshRenderer.sharedMaterial = m_WaterSharedMaterial;

		m_FoamSharedMaterial = new Material(m_BathtubFoamRenderer.sharedMaterial);
		m_BathtubFoamRenderer.sharedMaterial = m_FoamSharedMaterial;

		// Drains restore this colour, so it must be read before any tint is applied.
		m_OrignalWaterColor = m_WaterMeshRenderer.sharedMaterial.GetColor(COLOR_PROPERTY);
		m_CurrentWaterColor = m_OrignalWaterColor;

		// Initialize all timer properties.
		m_BathtubFoamRiseTimer.m_OnDone = OnBathtubFoamRisen;
		m_BathtubFoamRiseTimer.IsHandlingPauseManager = true;

		m_BathtubFoamDrainTimer.m_OnDone = ResetBathtubFoam;
		m_BathtubFoamDrainTimer.IsHandlingPauseManager = true;

		m_WaterColorLerpingDelayTimer.m_OnDone = LerpWaterColor;
		m_WaterColorLerpingDelayTimer.IsHandlingPauseManager = true;
	}

	/// <summary>
	/// Custom intialization by BathtubController.
	/// </summary>
	public void InitializedByBathtubController(BathtubController bathtubController)
	{
		// Subscribe/Add to delegate.
		bathtubController.OnBathtubStatusChanged += ChangeBathtubStatus;
	}

    /// <summary>
    /// Checks if transformation is possible.
    /// </summary>
	public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
	{
		// A bomb is refused while the tub is empty, whatever the base rules allow.
		return m_BathTubIsFilled && base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck);
	}

	public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor)
	{
		// Get the transform data.
		TransformationData transformationData = GetTransformationData(otherTransformationComponent, actionType, false, false);
		// Only bath bombs are handled; any other matching transformation does nothing here.
		if(transformationData != null
			&& otherTransformationComponent.InteractiveObject.Attributes.Contains(GameEnums.eAttributes.BATH_BOMB))
		{
			// Add bathbomb into the bath.
			AddBathbomb(otherTransformationComponent.InteractiveObject, otherTransformationComponent.InteractiveObject.transform.position);
		}
	}

	#endregion

	#region Particle effect methods

	/// <summary>
	/// Adds Bathbomb into the bathtub water.
	/// </summary>
	public void AddBathbomb(InteractiveObject bomb, Vector3 explosionPosition)
	{
		// Without all three particle systems there is no splash and no tint, but the foam still
		// resets and the bomb is still destroyed.
		if(m_BombCenterSplash != null
			&& m_BombSideSplash != null
			&& m_Effervescent != null)
		{
			// Make sure splash is at water surface.
			m_BathBombSplashTransform.position = explosionPosition;

			// Set color to bathbomb color.
			BathbombDataComponent bathbombDataComponent = bomb.GetInteractiveComponent<BathbombDataComponent>();
			m_BathbombColor = bathbombDataComponent.BathBombColor;

			// Center splash.
			ParticleSystem.MainModule mainModule = m_BombCenterSplash.main;
			// Splashes use the colour the water had before this bomb, so a second bomb splashes in
			// the previous tint.
			mainModule.startColor = m_CurrentWaterColor;

			// Side splash.
			mainModule = m_BombSideSplash.main;
			mainModule.startColor = m_CurrentWaterColor;

			// Effervescent.
			mainModule = m_Effervescent.main;
			mainModule.startColor = m_BathbombColor;

			// Play all particles
			m_BombCenterSplash.Play();
			m_BombSideSplash.Play();
			m_Effervescent.Play();

			// Play sfx.
			AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Bath_BathBomb", AudioService.IN_GAME_3D_SFX_DATA);

			// Start timer for water color lerping because the delay need for the effect.
			m_WaterColorLerpingDelayTimer.Start();
		}

		// Destroy any existing foam mask before showing foam.
		TryDestroyCurrentSpawnFoam();

		// Reset bathtub foam.
		ResetBathtubFoam();

		// Destroy the bomb.
		bomb.DidPlayerInitiateDestruction = true;
		// The bomb is always destroyed, even when the particle systems are missing.
		bomb.StartDestruction(false);
	}

	#endregion

	#region Foam bubble mask methods

	/// <summary>
	/// Lerps to water original water color.
	/// </summary>
	public void LerpToOriginalWaterColor()
	{
		// Kill currently tweening.
		if(m_BathtubWaterTweener != null)
        {
            m_BathtubWaterTweener.Kill();
            m_BathtubWaterTweener = null;
        }

		if(m_WaterMeshRenderer != null)
		{
			// Only the water is tweened back here; the foam keeps its tint.
			m_BathtubWaterTweener = m_WaterMeshRenderer.sharedMaterial.DOColor(m_OrignalWaterColor, COLOR_PROPERTY, LERPING_DURATION);
		}
	}

	/// <summary>
	/// Drains the bathtub foam.
	/// </summary>
	public void DrainBathtubFoam()
	{
		// Clearing both triggers stops a pending fill from playing after the drain.
		ResetTriggers();

		// Set trigger
		m_BathtubFoamAnimator.SetTrigger(DRAIN_FOAM_TRIGGER);

		// Start timer.
		m_BathtubFoamDrainTimer.Start();

		// Reset to orignal water color.
		m_CurrentWaterColor = m_OrignalWaterColor;

		// Destroy any existing foam mask.
		TryDestroyCurrentSpawnFoam();
	}

	#endregion

	#region Foam bubble mask methods (Private)

	/// <summary>
	/// Lerps to bathbomb water color.
	/// </summary>
	private void LerpWaterColor()
	{
		ResetTriggers();

		// Set trigger
		m_BathtubFoamAnimator.SetTrigger(FILL_FOAM_TRIGGER);

		// Start timer.
		m_BathtubFoamRiseTimer.Start();

		// Kill currently running tweenings.
		if(m_BathtubWaterTweener != null)
		{
			m_BathtubWaterTweener.Kill();
            m_BathtubWaterTweener = null;
		}

		if(m_BathtubFoamTweener != null)
        {
            m_BathtubFoamTweener.Kill();
            m_BathtubFoamTweener = null;
        }

        // Starting a new tint kills the running tweens, so a second bomb mid-fade restarts from
        // the current colour.
        m_BathtubFoamTweener = m_BathtubFoamRenderer.sharedMaterial.DOColor(m_BathbombColor, COLOR_PROPERTY, LERPING_DURATION);

		// Lerp to bathbomb color.
		m_BathtubWaterTweener = m_WaterMeshRenderer.sharedMaterial.DOColor(m_BathbombColor, COLOR_PROPERTY, LERPING_DURATION);

		// Set current color to bathbomb.
		m_CurrentWaterColor = m_BathbombColor;
	}

	/// <summary>
	/// Called when bathtub foam has risen.
	/// </summary>
	private void OnBathtubFoamRisen()
	{
		// Spawn new mask for character.
		CreateNewBubbleMask();
	}

	/// <summary>
	/// Changes the bathtub status.
	/// </summary>
	private void ChangeBathtubStatus(bool status)
	{
		m_BathTubIsFilled = status;
	}

	/// <summary>
	/// Creates a new bubble mask object for character.
	/// </summary>
	private void CreateNewBubbleMask()
	{
		// Only spawn three masks.
		if(m_BubbleMaskCounter < MAX_NUMBER_OF_BUBBLE_MASK)
		{
			// Instantiate new mask.
			m_CurrentSpawnedMaskObject = Instantiate<InteractiveObject>(Resources.Load<InteractiveObject>(GetBubbleMaskPath()));
			// Parented and recentred after Initialize so the mask ends up on the anchor with local
			// values reset.
			m_CurrentSpawnedMaskObject.Initialize();
			m_CurrentSpawnedMaskObject.transform.parent = m_BubbleMaskSpawnAnchor;
			// Make sure mask is centered.
			m_CurrentSpawnedMaskObject.transform.ResetLocalValues();

			// The mask was already used above, so this check does not guard against a failed load.
			if(m_CurrentSpawnedMaskObject != null)
			{
				// Try based to custom BubbleFoamCharacterCustomizationComponent.
				BubbleFoamCharacterCustomizationComponent bubbleFoamCharacterCustomizationComponent = m_CurrentSpawnedMaskObject.GetInteractiveComponent<BubbleFoamCharacterCustomizationComponent>();
				if(bubbleFoamCharacterCustomizationComponent != null)
				{
					// Set foam color.
					bubbleFoamCharacterCustomizationComponent.SetColor(m_CurrentWaterColor);
				}

				// Add onto delegate.
				m_CurrentSpawnedMaskObject.AddOnObjectDragBeginAction(OnFoamDragBegin);
			}
		}
	}

	/// <summary>
	/// Deals with drag begin of current foam mask object.
	/// </summary>
	private void OnFoamDragBegin(InteractiveObject interactiveObject)
	{
		// Remove from delegate.
		interactiveObject.RemoveOnObjectDragBeginAction(OnFoamDragBegin);

		// Release from foam spawn anchor.
		interactiveObject.transform.parent = FlowManager.Instance.CurrentView.transform;
		// Scale and rotation are reset because the mask leaves the anchor's space when moved under
		// the current view.
		interactiveObject.transform.localScale = Vector3.one;
		interactiveObject.transform.localEulerAngles = Vector3.zero;

		// Increase counter.
		m_BubbleMaskCounter++;

		// Reset vars.
		m_CurrentSpawnedMaskObject = null;

		// Spawn new mask for character.
		CreateNewBubbleMask();

		if(m_BubbleMaskCounter < MAX_NUMBER_OF_BUBBLE_MASK)
		{
			// Shrink the foam mesh.
			m_BathtubFoamMeshFilter.mesh = m_BathtubFoamStates[m_BubbleMaskCounter];
		}
		else
		{
			// Hide the mesh.
			m_BathtubFoamRenderer.enabled = false;

			// Start drain (all bubble masks are done).
			DrainBathtubFoam();
		}
	}

	/// <summary>
	/// Resets the bathtub foam mesh and states.
	/// </summary>
	private void ResetBathtubFoam()
	{
		// Reset variable.
		m_BubbleMaskCounter = 0;

		// Show bathtub foam renderer.
		m_BathtubFoamMeshFilter.mesh = m_BathtubFoamStates[m_BubbleMaskCounter];
		// Re-enables the renderer hidden when the last mask was pulled.
		m_BathtubFoamRenderer.enabled = true;
	}

	/// <summary>
	/// Tries to destroy current spawn foam mask.
	/// </summary>
	private void TryDestroyCurrentSpawnFoam()
	{
		// Destroy current mask spawned if not dragged.
		if(m_CurrentSpawnedMaskObject != null && !m_CurrentSpawnedMaskObject.IsDragged)
		{
			m_CurrentSpawnedMaskObject.DidPlayerInitiateDestruction = true;
			m_CurrentSpawnedMaskObject.StartDestruction(false);
			m_CurrentSpawnedMaskObject = null;
		}
	}

	/// <summary>
	/// Gets the path according to index.
	/// </summary>
	/// <returns>The bubble mask path.</returns>
	private string GetBubbleMaskPath()
	{
		// Refills the pool only when it is empty, so masks run through all nine before any
		// repeats.
		if(m_MaskPaths.Count == 0)
		{
			m_MaskPaths.AddRange(BUBBLE_MASK_PATHS);
		}

		// Get a random path.
		int index = Random.Range(0, m_MaskPaths.Count);
		string path = m_MaskPaths[index];
		// Remove from the copy of the const path list.
		m_MaskPaths.RemoveAt(index);

		return path;
	}

	/// <summary>
	/// Resets the animator triggers.
	/// </summary>
	private void ResetTriggers()
	{
		m_BathtubFoamAnimator.ResetTrigger(FILL_FOAM_TRIGGER);
		m_BathtubFoamAnimator.ResetTrigger(DRAIN_FOAM_TRIGGER);
	}

	#endregion
}
