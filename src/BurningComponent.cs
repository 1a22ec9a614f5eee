/*
 * Drives an object through an overcook-then-burn cycle. StartOvercooking runs a timer, and when it
 * ends the object catches fire. While burning, a pooled particle system plays along the object's
 * mesh, a sequence tweens each renderer's blend toward a burnt texture over m_BurningDuration, and
 * a repeating timer keeps telling nearby characters to panic. When the blend finishes, ashes grow
 * in the object's place and the object then destroys itself; ExtinguishFire instead returns it to
 * IDLE. Objects stacked onto a burning or overcooking object take over its progress, and both
 * timers are ticked from Update.
 */
using System.Collections.Generic;
using DG.Tweening;
using static GameConstants;
using UnityEngine;

public class BurningComponent : BaseInteractiveComponent
{
	#region Nested classes

	/// <summary>
	/// IDLE moves to OVERCOOKING through StartOvercooking, and OVERCOOKING moves to BURNING when
	/// the overcook timer ends. BURNING is left through ExtinguishFire or StopOvercooking, while
	/// TryResetState refuses to leave it.
	/// </summary>
	public enum BurningState { IDLE, OVERCOOKING, BURNING }
	
	#endregion
	
	#region Constants

	private const float ASHES_SCALE_DURATION = 0.5f;
	private const float OVERCOOK_DURATION = 20;
	private const float BURNING_DURATION = 10;
	private const float PANIC_TRIGGER_TIME = 1.38f;

	private const string ASHES_FOLDER_PATH = "Prefabs/Gameplay/Kitchen/Objects/";
	private const string ASHES_PREFAB_NAME = "AshesInteractiveObject";

	/// <summary>
	/// Parent attributes that may hold the ashes in place of the burnt item; on any other parent
	/// the ashes vanish at once.
	/// </summary>
	private static readonly List<GameEnums.eAttributes> ASHES_STACKING_ACCEPTED_ATTRIBUTES = new List<GameEnums.eAttributes>()
	{
		GameEnums.eAttributes.PLATES,
		GameEnums.eAttributes.COOKING_PAN,
		GameEnums.eAttributes.PIE_TRAY,
		GameEnums.eAttributes.STOVE_TOP
	};

	#endregion

	#region Member Variables

	[SerializeField] protected MeshFilter m_FireParticlesMeshFilter = null;
	[SerializeField] protected Texture m_BurningLerpTexture = null;
	[SerializeField] protected Transform m_FireParticlesAnchor = null;

	[SerializeField] protected float m_OvercookingDuration = OVERCOOK_DURATION;
	[SerializeField] protected float m_BurningDuration = BURNING_DURATION;

	protected Sequence m_BurningSequence;
	protected Tweener m_AshesTweener;
	protected ParticleSystem m_FireParticles;

	/// <summary>
	/// Per-renderer material copies made when the fire starts. They are created with new Material,
	/// so OnDestroy destroys them explicitly.
	/// </summary>
	private List<Material> m_DuplicatedMaterials = new List<Material>();

	/// <summary>
	/// Created with zero duration; StartOvercooking supplies the real duration when it starts the
	/// timer.
	/// </summary>
	protected Timer m_OvercookingTimer = new Timer(0);
	/// <summary>
	/// The period between panic notifications; the same value is passed as each reaction's
	/// duration.
	/// </summary>
	protected Timer m_PanicLoopTimer = new Timer(PANIC_TRIGGER_TIME);

	protected BurningState m_CurrentState = BurningState.IDLE;

	#endregion
	
	#region Properties
	
	public BurningState CurrentState
	{
		get { return m_CurrentState; }
	}

	#endregion
	
	#region Unity Methods

	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		if (m_OvercookingTimer != null)
		{
			m_OvercookingTimer.m_OnDone = null;
		}
		
		if (m_PanicLoopTimer != null)
		{
			m_PanicLoopTimer.Stop();
			m_PanicLoopTimer.m_OnDone = null;
		}
		
		if (m_BurningSequence != null)
		{
			m_BurningSequence.Kill();
		}

		if (m_AshesTweener != null)
		{
			m_AshesTweener.Kill();
		}
		
		// Materials created at runtime are not freed along with the GameObject, so each copy is
		// destroyed here.
		for (int i = m_DuplicatedMaterials.Count - 1; i >= 0; --i)
		{
			Destroy(m_DuplicatedMaterials[i]);
			m_DuplicatedMaterials[i] = null;
		}

		m_DuplicatedMaterials.Clear();
		m_DuplicatedMaterials = null;

		m_FireParticlesMeshFilter = null;
	}

	protected override void Update ()
	{
		base.Update();
		// The timers are ticked manually; without these calls they never reach their done
		// callbacks.
		m_OvercookingTimer.Update();
		m_PanicLoopTimer.Update();
	}

	#endregion

	#region BurningComponent implementation

	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		m_OvercookingTimer.IsHandlingPauseManager = true;
		m_OvercookingTimer.m_OnDone += OnOvercookTimerDone;

		m_PanicLoopTimer.IsHandlingPauseManager = true;
		m_PanicLoopTimer.m_OnDone += OnPanicLoopTimerDone;

        StackableComponent stackableComponent = InteractiveObject.GetInteractiveComponent<StackableComponent>();

	    if (stackableComponent != null)
	    {
	        // Lets fire or overcooking spread to objects that get stacked onto this one.
	        stackableComponent.m_OnAttached += OnObjectAttachedToBurningObject;
	    }
	}
  
  /// <summary>
  /// -1 is a sentinel meaning the serialized m_OvercookingDuration. The call only starts from IDLE,
  /// so a running overcook is not restarted; for example, passing 7 makes the object ignite about 7
  /// s later.
  /// </summary>
  public void StartOvercooking(float duration = -1.0f)
  {
    if (m_CurrentState == BurningState.IDLE)
	   {
      if (duration == -1.0f){
        duration = m_OvercookingDuration;
      }
      m_CurrentState = BurningState.OVERCOOKING;
      m_OvercookingTimer.Start(duration);
    }
  }

	/// <summary>
	/// Returns to IDLE and resets the timer from either active state. The burning sequence,
	/// particles and materials are left as they are.
	/// </summary>
	public void StopOvercooking()
	{
		if (m_CurrentState == BurningState.BURNING || m_CurrentState == BurningState.OVERCOOKING)
		{
			m_CurrentState = BurningState.IDLE;
			m_OvercookingTimer.Reset();
		}
	}

	/// <summary>
	/// Whenever the base allows a reset, this resets the overcooking timer as a side effect; it
	/// then reports resettable only in IDLE.
	/// </summary>
	public override bool IsResettable()
	{
		if (!base.IsResettable())
		{
			return false;
		}

		m_OvercookingTimer.Reset();
		return m_CurrentState == BurningState.IDLE;
	}

	/// <summary>
	/// A burning object cannot be reset this way; an overcooking one goes back to IDLE with its
	/// timer cleared.
	/// </summary>
	public void TryResetState()
	{
		if (m_CurrentState != BurningState.BURNING)
		{
			m_OvercookingTimer.Reset();
			m_CurrentState = BurningState.IDLE;
		}
	}

    public override void OnDragBegin()
    {
        base.OnDragBegin();

        // Picking up an overcooking item cancels the overcook, but a burning item keeps burning.
        TryResetState();

	    if (m_FireParticles != null)
	    {
	        // Moves the flames onto the selected layer while dragging; OnDragEnd puts them back on
	        // the default layer.
	        m_FireParticles.gameObject.layer = LayerInfo.Layers.SELECTED_LAYER;
	    }
    }
    
    public override void OnDragEnd()
    {
        base.OnDragEnd();

	    if (m_FireParticles != null)
	    {
	        m_FireParticles.gameObject.layer = LayerInfo.Layers.DEFAULT_LAYER;
	    }
    }

    public void ExtinguishFire()
    {
        if (m_CurrentState == BurningState.BURNING)
        {
            ResetMaterials();
            // Killing the sequence does not run OnComplete, so an extinguished object never turns
            // to ashes.
            m_BurningSequence.Kill();
			m_PanicLoopTimer.Stop();
            if (m_FireParticles != null)
            {
                m_FireParticles.Stop();
                GameServices.Instance.BurningParticlesProviderService.ReturnParticleSystemToPool(m_FireParticles);
                m_FireParticles = null;
            }
            InteractiveObject.Attributes.Remove(GameEnums.eAttributes.BURNING);
            // Undoes the interaction and receiving locks that TriggerFire set.
            m_InteractiveObject.IsInteractable = true;
            m_InteractiveObject.SetComponentIsReceivingItemFlag(true);
            m_CurrentState = BurningState.IDLE;
        }
    }

    /// <summary>
    /// Does nothing if the object is already burning. The pool hands back null when empty, and
    /// TriggerFire then burns without particles.
    /// </summary>
    protected void TryTriggerFire(float startTextureLerpValue = 0, float elapsedTime = 0)
    {
        if (m_CurrentState != BurningState.BURNING)
        {
            var particles = GameServices.Instance.BurningParticlesProviderService.RequestParticleSystem();

	        TriggerFire(particles, startTextureLerpValue, elapsedTime);
            AudioManager.Instance.TryPlay3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, audioEventName:"BDH_FI_Flammable");
        }
    }

	protected void TriggerFire(ParticleSystem fireParticles, float startTextureLerpValue = 0, float elapsedTime = 0)
	{
	    InteractiveObject.Attributes.Add(GameEnums.eAttributes.BURNING);

		m_CurrentState = BurningState.BURNING;

		m_InteractiveObject.IsInteractable = false;
		m_InteractiveObject.SetComponentIsReceivingItemFlag(false);

        if (fireParticles != null)
        {
            m_FireParticles = fireParticles;
            // Parented under the anchor so the flames follow the object as it moves.
            m_FireParticles.transform.parent = m_FireParticlesAnchor;
            m_FireParticles.transform.localPosition = Vector3.zero;

            // Emits from the object's mesh at the mesh filter's local scale so the flames cover
            // its shape.
            var shape = fireParticles.shape;
            shape.shapeType = ParticleSystemShapeType.Mesh;
            shape.mesh = m_FireParticlesMeshFilter.mesh;
            shape.scale = m_FireParticlesMeshFilter.transform.localScale;

            fireParticles.Play();
        }

        m_BurningSequence = DOTween.Sequence();

		VisualBehaviourComponent visualBehaviour = InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();

		for (int i = 0; i < visualBehaviour.Renderers.Count; i++)
		{
		    var rendererInstance = visualBehaviour.Renderers[i];
			// Each renderer gets its own copy, so blending this object does not change others that
			// share the material.
			var materialInstance = new Material(rendererInstance.sharedMaterial);
			m_DuplicatedMaterials.Add(materialInstance);
			materialInstance.name += " (Instance)";

			materialInstance.SetTexture("_LerpTex", m_BurningLerpTexture);
			rendererInstance.sharedMaterial = materialInstance;

			materialInstance.SetFloat("_TextureBlend", startTextureLerpValue);
			// All tweens are inserted at time 0 and run together. For example, with a 10 s burn, a
			// child ignited at 4 s elapsed with blend 0.4 tweens from 0.4 to 1 over 6 s and
			// finishes with its parent.
			m_BurningSequence.Insert(0, materialInstance.DOFloat(1, "_TextureBlend", m_BurningDuration - elapsedTime));
		}

		m_BurningSequence.OnComplete(OnBurningDone);

		m_PanicLoopTimer.Start();
		TriggerPanicOnNearbyCharacters();
	}

	protected void GenerateAsh()
	{
		// If the prefab fails to load, nothing further happens here, so OnAshesSpawned is not
		// reached and this path does not destroy the object.
		InteractiveObject ashesInstance = HouseItemLoader.LoadInteractiveObject(ASHES_PREFAB_NAME, ASHES_FOLDER_PATH);

		if (ashesInstance != null)
		{
			ashesInstance.transform.parent = FlowManager.Instance.CurrentView.transform;
			ashesInstance.Initialize();
			ashesInstance.transform.position = InteractiveObject.transform.position;
			
			//Check if we are held by a surface or an item
			var stackableComponent = InteractiveObject.GetInteractiveComponent<StackableComponent>();

			if (InteractiveObject.SurfaceAnchor != null)
			{
				var surface = InteractiveObject.SurfaceAnchor;
				surface.DetachObject(InteractiveObject);
				// On a surface, the ashes take the burnt object's place on the same surface.
				surface.AttachObject(ashesInstance);
			}
			else if (stackableComponent != null && stackableComponent.ParentStackableComponent != null)
			{
				var parent = stackableComponent.ParentStackableComponent;

				if (InteractiveObjectHelper.AttributeListIntersectionCheck(parent.InteractiveObject.Attributes,
					ASHES_STACKING_ACCEPTED_ATTRIBUTES))
				{
					// The burnt item is unstacked with force, then the ashes are snapped into the
					// same parent.
					parent.UnStackChild(stackableComponent, true);
					parent.StackChild(ashesInstance.GetInteractiveComponent<StackableComponent>(), true);
				}
				else
				{
					ashesInstance.GetInteractiveComponent<AshesStackableComponent>().VanishAshes();
				}
			}
			else
			{
				// For a loose object, the ashes are registered as a spawned object.
				GameServices.Instance.InteractionManagerService.RegisterToSpawnedObjectBuffer(ashesInstance);
			}

			// Will use following like to grow the ashes
			VisualBehaviourComponent visualBehaviour = ashesInstance.GetInteractiveComponent<VisualBehaviourComponent>();
			// The ashes start at zero scale and grow over ASHES_SCALE_DURATION to the factor that
			// fits them to the burnt object's collider bounds. The burnt object is destroyed only
			// once this tween completes.
			visualBehaviour.VisualContainer.localScale = Vector3.zero;

			Vector3 targetScale = Vector3.one;
		    float scaleFactor = BoundsHelper.GetScaleFactorToFitIntoBounds(InteractiveObject.Collider.bounds,
		        visualBehaviour.InteractiveObject.Collider.bounds);
		    targetScale *= scaleFactor;

			m_AshesTweener = visualBehaviour.VisualContainer.DOScale(targetScale, ASHES_SCALE_DURATION).OnComplete(OnAshesSpawned);
		}
	}
	
	protected void ResetMaterials()
	{
		VisualBehaviourComponent visualBehaviour = InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
		for (int i = 0; i < visualBehaviour.Renderers.Count; i++)
		{
			var matInstance = visualBehaviour.Renderers[i];
		}
	}

	protected void OnAshesSpawned()
	{
		var stackableComponenet = InteractiveObject.GetInteractiveComponent<StackableComponent>();
		if (stackableComponenet != null)
		{
			var childStackableComponents = stackableComponenet.ChildStackableComponents;
			// Iterates from the end so unvisited entries keep their indexes if unstacking removes
			// them from the list. Each released child goes to the spawned-object buffer before its
			// holder is destroyed.
			for (var i = childStackableComponents.Count - 1; i >= 0; i--)
			{
				var obj = childStackableComponents[i].InteractiveObject;
				stackableComponenet.UnStackChild(childStackableComponents[i], true);
				GameServices.Instance.InteractionManagerService.RegisterToSpawnedObjectBuffer(obj);
			}
		}

		InteractiveObject.DidPlayerInitiateDestruction = true;
		InteractiveObject.StartDestruction();
	}
	#endregion

	#region Event handling

	private void OnOvercookTimerDone()
    {
		TryTriggerFire();
	}

	private void OnBurningDone()
	{
		// Ends the panic loop and returns the flames to the pool before the ashes are made.
		m_PanicLoopTimer.Stop();

		if (m_FireParticles != null)
		{
			GameServices.Instance.BurningParticlesProviderService.ReturnParticleSystemToPool(m_FireParticles);
		}
		
		InteractiveObject.Attributes.Remove(GameEnums.eAttributes.BURNING);
		GenerateAsh();
		// Hides the burnt object's visuals while the ashes grow in its place.
		InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>().VisualContainer.gameObject.SetActive(false);
	}

	private void TriggerPanicOnNearbyCharacters()
	{
		// The reaction lasts PANIC_TRIGGER_TIME, the same as the loop period, so each notification
		// runs until the next one.
		CharacterReactionData reactionData = new CharacterReactionData(GameEnums.eCharacterReactionDataType.BURNING,
		                                                               InteractiveObject,
		                                                               string.Empty,
																	   true,
																	   PANIC_TRIGGER_TIME,
		                                                               InteractiveObject.transform, 
		                                                               GameEnums.eLookAtBehaviour.UNLIMITED);

		m_ComponentNotifier.Notify (new KeyValuePair<string, object>("CharacterReactionData", reactionData));
	}

	private void OnPanicLoopTimerDone()
	{
		TriggerPanicOnNearbyCharacters();
		// Restarts itself, so notifications repeat every PANIC_TRIGGER_TIME until the timer is
		// stopped by ExtinguishFire, OnBurningDone or OnDestroy.
		m_PanicLoopTimer.Start();
	}

	private void OnObjectAttachedToBurningObject(Transform transform, InteractiveObject attachedObject)
	{
	    BurningComponent burningComponentAttached = attachedObject.GetInteractiveComponent<BurningComponent>();
        if (burningComponentAttached != null && m_CurrentState == BurningState.BURNING)
        {
            VisualBehaviourComponent visualBehaviourComponent = InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
            if(visualBehaviourComponent.Renderers.Count > 0)
            {
                // Reads the current blend from the first renderer; after TriggerFire this is this
                // object's own material copy.
                float textureLerpValue = visualBehaviourComponent.Renderers[0].sharedMaterial.GetFloat("_TextureBlend");
                // Passes the blend and the elapsed sequence time so the child's burn ends together
                // with this one.
                burningComponentAttached.TryTriggerFire(textureLerpValue, m_BurningSequence.Elapsed(true));
            }
        }
	    else if (burningComponentAttached != null && m_CurrentState == BurningState.OVERCOOKING)
	    {
            // The child overcooks only for the time left here, so both objects catch fire
            // together.
            burningComponentAttached.StartOvercooking(m_OvercookingTimer.TimeLeft);
	    }
	}

    #endregion
}
