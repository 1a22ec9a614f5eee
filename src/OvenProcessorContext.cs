/*
 * Drives an oven's door, interior light and cooking-window tint around the container
 * transformation processor it extends. Init clones the two renderer materials per instance,
 * subscribes the light and particle handlers to the door events, and hooks the stack slots so that
 * an attached cooking interface's button can start a timed cook; OnDestroy removes these hooks and
 * destroys the clones. A process begins only from idle or before any state is set, and only when
 * the contents can be cooked. With a cooking tool, the button toggles the door, lights the oven,
 * tints the window and runs a 3 s timer that reverses all of this. While that runs, the door tap
 * validation gets false.
 */
#region Namespaces
using UnityEngine;
using DG.Tweening;
#endregion

public class OvenProcessorContext : ContainerTransformationProcessorContext
{
	#region Constants
	/// <summary>
	/// The shader colour property animated on both the light material and the window material.
	/// </summary>
	const string					EFFECT_SHADER_COLOR_NAME = "_TintColor";
	const float						COOKING_WINDOW_EFFECT_DURATION = 2f;
	const float						OVEN_LIGHT_TRANSITION_DURATION = 0.5f;
	const float						COOKING_TOOL_COOKING_DURATION = 3f;
	const float						TURN_OFF_OVEN_DURATION = 0.5f;

	/// <summary>
	/// Progress targets passed to SetProgress: full when a tool cook starts, empty when it stops.
	/// </summary>
	const float						OVEN_ONE_PERCENT_PROGRESS = 1f;
	const float						OVEN_ZERO_PERCENT_PROGRESS = 0f;
	#endregion

	#region Fields
	[SerializeField]
	protected TapSlideOpenComponent				m_SlideOpenComponent;

	[SerializeField]
	[Header("OvenCTP - Parameters")]
	Color32											m_WindowNotCookingColor;
	[SerializeField]
	Color32											m_WindowCookingColor;
	[SerializeField]
	Color32											m_OvenLightOnColor;
	[SerializeField]
	Color32											m_OvenLightOffColor;

	[SerializeField]
	[Header("OvenCTP - Components")]
	Renderer                                    	m_OvenLightRenderer;
	[SerializeField]
	Renderer                                    	m_OvenCookingWindowRenderer;

	[SerializeField]
	ParticleSystem									m_PostCookingDoorOpenParticle;

	ContainerTransformationComponent				m_ContainerTransformationComponent;

	Tweener											m_CookingWindowTweener;
	/// <summary>
	/// Direction flags: each one blocks re-entering the same transition while still allowing an
	/// immediate reversal.
	/// </summary>
	bool											m_IsCookingWindowEffectActivating;
	bool											m_IsCookingWindoweffectDeactivating;

	Tweener											m_OvenLightTweener;
	bool											m_IsOvenLightActivating;
	bool											m_IsOvenLightDeactivating;
	/// <summary>
	/// Set once a cook completes; consumed and cleared by the next door opening.
	/// </summary>
	bool											m_HasJustCooked;
	/// <summary>
	/// Per-instance copies made in Init so that tinting one oven does not recolour others sharing
	/// the asset.
	/// </summary>
	Material										m_OvenCookingWindowRendererMaterial;
	Material										m_OvenLightRendererMaterial;

	/// <summary>
	/// A fixed 3 s cook for the cooking-tool path; when it completes, the oven turns back off.
	/// </summary>
	Timer											m_CookingToolCookingTimer = new Timer(COOKING_TOOL_COOKING_DURATION);
	/// <summary>
	/// True between TurnOnOvenWithCookingTool and TurnOffOvenWithCookingTool, and inverted into the
	/// door tap validation.
	/// </summary>
	bool											m_CookingStarted;
	#endregion

	#region Properties
	public ContainerTransformationComponent ContainerTransformationComponent
	{
		get { return m_ContainerTransformationComponent; }
	}

	public bool HasJustCooked
	{
		get { return m_HasJustCooked; }

		set { m_HasJustCooked = value; }
	}
	#endregion

	#region Inherited
	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Removes the handlers Init added, so the components stop calling into a destroyed oven.
		if (m_TapOpenComponent != null)
		{
			m_TapOpenComponent.m_OnOpenStarted -= TurnOnOvenLight;
			m_TapOpenComponent.m_OnClosed -= TurnOffOvenLight;
			m_TapOpenComponent.m_OnOpenStarted -= TryPlayPostCookingDoorParticles;
			m_TapOpenComponent.OnButtonTappedValidationRequest -= IsCookingProcessStarted;
			m_SlideOpenComponent.OnButtonTappedValidationRequest -= IsCookingProcessStarted;
		}

		//Tweeners Cleanup
		StopCookingWindowTweener();
		StopOvenLightTweener();

		// Materials created with new are not freed along with the GameObject, so they are
		// destroyed here explicitly.
		if (m_OvenCookingWindowRendererMaterial != null)
		{
			Destroy(m_OvenCookingWindowRendererMaterial);
			m_OvenCookingWindowRendererMaterial = null;
		}

		if (m_OvenLightRendererMaterial != null)
		{
			Destroy(m_OvenLightRendererMaterial);
			m_OvenLightRendererMaterial = null;
		}

		if (m_StackableComponents != null)
		{
			for (int i = 0; i < m_StackableComponents.Count; ++i)
			{
				m_StackableComponents[i].m_OnAttached -= LinkCookingInterfaceProcessButtonToOven;
				m_StackableComponents[i].m_OnDetached -= UnlinkCookingInterfaceProcessButtonFromOven;
			}
		}

		if (m_CookingInterfaceComponent != null)
		{
			// Drops the button handler of a cooking interface that is still attached.
			m_CookingInterfaceComponent.ProcessCookingButton.ButtonFiredResponse -= TurnOnOvenWithCookingTool;
			m_CookingInterfaceComponent = null;
		}

		m_CookingToolCookingTimer.Stop();
		m_CookingToolCookingTimer.m_OnDone -= TurnOffOvenWithCookingTool;
	}

	public override void Init()
	{
		base.Init();

		// Without this component the error is logged, and TryBeginProcess and CloseIfFull never
		// start a cook.
		m_ContainerTransformationComponent = m_TransformationComponent as ContainerTransformationComponent;
		if (m_ContainerTransformationComponent == null)
		{
			Debug.LogError("[Oven Error] The oven does not have a Container Transformation Component Attached!");
		}

		// Clones the shared material and assigns the clone back, so later DOColor calls through
		// sharedMaterial affect only this oven.
		m_OvenCookingWindowRendererMaterial = new Material(m_OvenCookingWindowRenderer.sharedMaterial);
		m_OvenCookingWindowRenderer.sharedMaterial = m_OvenCookingWindowRendererMaterial;

		m_OvenLightRendererMaterial = new Material(m_OvenLightRenderer.sharedMaterial);
		m_OvenLightRenderer.sharedMaterial = m_OvenLightRendererMaterial;

		// Both of these handlers run when the door starts opening, particles first, then the
		// light.
		m_TapOpenComponent.m_OnOpenStarted += TryPlayPostCookingDoorParticles;
		m_TapOpenComponent.m_OnOpenStarted += TurnOnOvenLight;
		m_TapOpenComponent.m_OnClosed += TurnOffOvenLight;
		m_TapOpenComponent.OnButtonTappedValidationRequest += IsCookingProcessStarted;
		m_SlideOpenComponent.OnButtonTappedValidationRequest += IsCookingProcessStarted;

		if (m_StackableComponents != null)
		{
			for (int i = 0; i < m_StackableComponents.Count; ++i)
			{
				m_StackableComponents[i].m_OnAttached += LinkCookingInterfaceProcessButtonToOven;
				m_StackableComponents[i].m_OnDetached += UnlinkCookingInterfaceProcessButtonFromOven;
			}
		}

		// The state is paused/unpaused on speed up start/end so we need to hanlde the pausing manually through the pause manager
		m_CookingToolCookingTimer.IsHandlingPauseManager = true;
		// TurnOffOvenWithCookingTool runs when the 3 s tool cook ends.
		m_CookingToolCookingTimer.m_OnDone += TurnOffOvenWithCookingTool;

		// Starts the light fading toward its off colour and sets the deactivating flag, so further
		// TurnOffOvenLight calls are ignored until the light is turned on.
		TurnOffOvenLight();
	}

	#region Effects Handling
	public void SetOvenLight(bool setActive)
	{
		if (setActive)
		{
			TurnOnOvenLight();
		}
		else
		{
			TurnOffOvenLight();
		}
	}

	public void SetCookingWindowEffect(bool setActive)
	{
		if (setActive)
		{
			TryActivateCookingWindowEffect();
		}
		else
		{
			TryDeactivateCookingWindowEffect();
		}
	}
	#endregion

	protected override void Update()
	{
		base.Update();

		// The tool timer only advances through this per-frame call.
		m_CookingToolCookingTimer.Update();
	}

	protected override void TryBeginProcess()
	{
		// A cook begins only from idle or before any state exists, so a second request while
		// cooking is ignored.
		if (m_CurrentState == null || m_CurrentState.StateId == (string)eProcessorStateID.IDLE)
		{
			if (m_ContainerTransformationComponent != null && m_ContainerTransformationComponent.IsContainerTransformationPossible(GameEnums.eActionType.COOKING))
			{
				BeginProcess();
			}
		}
	}

	protected override void TryCancelProcess()
	{
		base.TryCancelProcess();
		// The window tint goes back to the not-cooking colour whenever a cancel is attempted,
		// whether or not the base class cancelled anything.
		SetCookingWindowEffect(false);
	}

	protected override void CloseIfFull(Transform attachedTransform, InteractiveObject attachedInteractiveObject)
	{
		// Ovens with a cooking interface never auto-close; the tool's button drives the door
		// instead.
		if (m_CookingInterfaceComponent != null)
		{
			return;
		}

		//Close Oven Door after adding an object
		if (IsFull())
		{
			// The door only closes when it is open or opening and the contents can be cooked, so a
			// full oven of uncookable items stays open.
			if (m_TapOpenComponent.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.OPENED || m_TapOpenComponent.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.OPENING)
			{
				if (m_ContainerTransformationComponent != null && m_ContainerTransformationComponent.IsContainerTransformationPossible(GameEnums.eActionType.COOKING))
				{
					ToggleOvenDoor();
				}
			}
		}
	}
	#endregion

	#region Private
	void TurnOnOvenLight()
	{
		// A repeat call in the same direction is ignored; a call in the other direction first
		// kills the running tween, so two colour tweens never overlap.
		if (m_IsOvenLightActivating)
		{
			return;
		}

		StopOvenLightTweener();

		m_IsOvenLightActivating = true;
		m_IsOvenLightDeactivating = false;

		// This writes through sharedMaterial, which Init pointed at the per-instance clone.
		m_OvenLightTweener = m_OvenLightRenderer.sharedMaterial.DOColor(m_OvenLightOnColor, EFFECT_SHADER_COLOR_NAME, OVEN_LIGHT_TRANSITION_DURATION);
	}

	void TurnOffOvenLight()
	{
		if (m_IsOvenLightDeactivating)
		{
			return;
		}

		StopOvenLightTweener();

		m_IsOvenLightActivating = false;
		m_IsOvenLightDeactivating = true;

		m_OvenLightTweener = m_OvenLightRenderer.sharedMaterial.DOColor(m_OvenLightOffColor, EFFECT_SHADER_COLOR_NAME, OVEN_LIGHT_TRANSITION_DURATION);
	}

	void StopOvenLightTweener()
	{
		if (m_OvenLightTweener != null)
		{
			// Kill(false) leaves the colour mid-transition, so the next tween starts from where
			// this one stopped.
			m_OvenLightTweener.Kill(false);
			m_OvenLightTweener = null;
		}
	}

	void TryActivateCookingWindowEffect()
	{
		// The same guard as the light: a repeated activation is ignored, and a reversal kills the
		// running tween first.
		if (m_IsCookingWindowEffectActivating)
		{ 
			return;
		}

		StopCookingWindowTweener();

		m_IsCookingWindowEffectActivating = true;
		m_IsCookingWindoweffectDeactivating = false;

		// The window fades to the cooking colour over 2 s.
		m_CookingWindowTweener = m_OvenCookingWindowRenderer.sharedMaterial.DOColor(m_WindowCookingColor, EFFECT_SHADER_COLOR_NAME, COOKING_WINDOW_EFFECT_DURATION); 
	}

	void TryDeactivateCookingWindowEffect()
	{
		if (m_IsCookingWindoweffectDeactivating)
		{
			return;
		}

		StopCookingWindowTweener();

		m_IsCookingWindowEffectActivating = false;
		m_IsCookingWindoweffectDeactivating = true;

		m_CookingWindowTweener = m_OvenCookingWindowRenderer.sharedMaterial.DOColor(m_WindowNotCookingColor, EFFECT_SHADER_COLOR_NAME, COOKING_WINDOW_EFFECT_DURATION); 
	}

	void StopCookingWindowTweener()
	{
		if (m_CookingWindowTweener != null)
		{
			m_CookingWindowTweener.Kill(false);
			m_CookingWindowTweener = null;
		}
	}

	void TryPlayPostCookingDoorParticles()
	{
		if (m_HasJustCooked)
		{
			m_PostCookingDoorOpenParticle.Play();
		}

		// Cleared on every opening, so the particles play at most once per cook.
		m_HasJustCooked = false;
	}

	void ToggleOvenDoor()
	{
		// Taps both open components together so they toggle in step.
		AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Kitch_OvenCook");
		m_TapOpenComponent.OnTapped();
		m_SlideOpenComponent.OnTapped();
	}

	void LinkCookingInterfaceProcessButtonToOven(Transform attachedTransform, InteractiveObject attachedInteractiveObject)
	{
		if (m_CookingInterfaceComponent != null)
		{
			// Does nothing when no cooking interface is set at the moment the attach fires.
			m_CookingInterfaceComponent.ProcessCookingButton.ButtonFiredResponse += TurnOnOvenWithCookingTool;
		}
	}

	void UnlinkCookingInterfaceProcessButtonFromOven(Transform attachedTransform, InteractiveObject attachedInteractiveObject)
	{
		if (m_CookingInterfaceComponent != null)
		{
			// Clearing the reference also re-enables automatic door closing in CloseIfFull.
			m_CookingInterfaceComponent.ProcessCookingButton.ButtonFiredResponse -= TurnOnOvenWithCookingTool;
			m_CookingInterfaceComponent = null;
		}
	}

	void TurnOnOvenWithCookingTool()
	{
		//Start transformation
		ToggleOvenDoor();
		TurnOnOvenLight();
		TryActivateCookingWindowEffect();
		// The progress bar fills to 1 over the same 3 s as the cook timer.
		SetProgress(OVEN_ONE_PERCENT_PROGRESS, COOKING_TOOL_COOKING_DURATION);

		// TryBeginProcess still applies its idle and cookable checks, even though the light, tint
		// and progress have already started.
		TryBeginProcess();
		m_CookingToolCookingTimer.Start();

		m_CookingStarted = true;
	}

	void TurnOffOvenWithCookingTool()
	{
		//Stop transformation
		ToggleOvenDoor();
		TurnOffOvenLight();
		TryDeactivateCookingWindowEffect();
		// Progress drains to 0 over 0.5 s.
		SetProgress(OVEN_ZERO_PERCENT_PROGRESS, TURN_OFF_OVEN_DURATION);

		m_CookingStarted = false;
	}

	bool IsCookingProcessStarted(bool isStarted)
	{
		// The argument is ignored; the result is false for the whole of a tool cook.
		return !m_CookingStarted;
	}

	#endregion
}
