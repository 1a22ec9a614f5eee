/*
 * Drives the transformations of a pizza crust. A cooked crust touched by a cutting tool is
 * replaced by a sliced prefab. Dropped ingredients whose object name matches a topping are added
 * as visual toppings. A raw crust cooked on an oven or stove top becomes the cooked prefab, and a
 * bare raw crust dropped on a pie tray is handed to the base class. IsTransformationPossible and
 * IsInteractiveObjectAcceptable decide which case applies; ProcessTransformation and
 * CompleteProcessTransformation carry it out, and each prefab replacement made here copies the
 * topping list held by the sibling FlatDoughVisualBehaviourComponent onto the new object before
 * destroying this one. Cookie-cutter objects skip all of this and get base behaviour, while a
 * drag-over that comes before the hint is done is only cached, and hint playback then starts a
 * HINT_TIME timer whose done event goes to OnAutoProcessTransformationWaitTimerEnded.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FlatDoughTransformationComponent : TransformationComponent
{
	#region Public Unity Properties
	/// <summary>
	/// Set in the inspector and decides which branches apply: COOKED allows cutting, RAW allows
	/// cooking and the pie tray, and any state allows toppings.
	/// </summary>
	[SerializeField, Header("PTC - Properties")] private GameEnums.eAttributes m_PizzaState;
	#endregion
	//------------------------------------------------------------------------/
	#region Accessors
	public GameEnums.eAttributes PizzaState { get { return m_PizzaState; } }

	public override bool IsCurrentlyTransforming
	{
		get
		{
			return base.IsCurrentlyTransforming;
		}
		set
		{
			// Once the flag is true, later assignments, including false, are ignored, so a crust
			// that has started its cutting replacement cannot be re-enabled through this property.
			if (!m_IsCurrentlyTransforming)
				base.IsCurrentlyTransforming = value;
		}
	}
	#endregion
	//------------------------------------------------------------------------/
	#region Properties
	private const float HINT_TIME = 0.5f;

	private const string PIZZA_SLICED_PATH = "Prefabs/Gameplay/Kitchen/Food/PizzaRelated/PizzaCrustSlices_AutoLoader";
	private const string PIZZA_RAW_PATH = "Prefabs/Gameplay/Kitchen/Food/PizzaRelated/PizzaDough";
	private const string PIZZA_COOKED_PATH = "Prefabs/Gameplay/Kitchen/Food/PizzaRelated/PizzaDoughCooked";

	/// <summary>
	/// Name substrings mapped to topping types, where both sausage forms count as pepperoni;
	/// GetToppingsTypeFromObject matches with Contains, so an object named "Cheese(Clone)" maps to
	/// CHEESE.
	/// </summary>
	private static readonly Dictionary<string, GameEnums.eToppingsType> ITEM_NAME_TO_TOPPING_TYPE_DICTIONARY = new Dictionary<string, GameEnums.eToppingsType>()
	{
		{ "Pepperoni", 		GameEnums.eToppingsType.PEPPERONIS },
		{ "SausageRaw", 	GameEnums.eToppingsType.PEPPERONIS },
		{ "SausageCooked", 	GameEnums.eToppingsType.PEPPERONIS },
		{ "Tomato",			GameEnums.eToppingsType.TOMATO_SAUCE },
		{ "Cheese",			GameEnums.eToppingsType.CHEESE },
		{ "GreenPepper",	GameEnums.eToppingsType.GREEN_PEPPERS },
	};
	//-------------------------------------------------/
	private FlatDoughTransformationComponent m_PizzaTransformationComponent ;
	/// <summary>
	/// Holds the topping list that every topping and pie-tray check reads; those checks use it
	/// without a null check, so it must be found in Initialize.
	/// </summary>
	private FlatDoughVisualBehaviourComponent m_PizzaVisualBehaviorComponent;

	/// <summary>
	/// Counts HINT_TIME (0.5 s) once hint playback starts on a cached drag-over; Update ticks it
	/// and Initialize wires its done event.
	/// </summary>
	private Timer m_DragTransformationTimer = new Timer(HINT_TIME, false);
	#endregion
	//------------------------------------------------------------------------/
	#region Base Methods
	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Stops the countdown and detaches the handler added in Initialize so a destroyed
		// component is not called back.
		m_DragTransformationTimer.Stop();
		m_DragTransformationTimer.m_OnDone -= OnAutoProcessTransformationWaitTimerEnded;
	}

	protected override void Update()
	{
		base.Update();
		// The timer only advances here, once per frame.
		m_DragTransformationTimer.Update();
	}

	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		// Kept so hint playback can reach BasePlayTransformationHint and get the base-class
		// highlight.
		m_PizzaTransformationComponent = this.InteractiveObject.GetInteractiveComponent<FlatDoughTransformationComponent>();
		m_PizzaVisualBehaviorComponent = this.InteractiveObject.GetInteractiveComponent<FlatDoughVisualBehaviourComponent>();

		m_DragTransformationTimer.m_OnDone += OnAutoProcessTransformationWaitTimerEnded;
	}

	public override bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject, bool ignoreReceivingItemStatus = false)
	{
		if (m_IsIgnoringAllTransformation)
			return false;

		if (ShouldPerformBaseBehaviour(interactiveObject))
			return base.IsInteractiveObjectAcceptable(interactiveObject, ignoreReceivingItemStatus);

		if (IsBurning(interactiveObject))
			return false;

		// Accepts the object if it could transform this crust either by hovering (DRAG_OVER) or by
		// being dropped (DROPPED_ON); COOKING is not checked here.
		TransformationComponent interactiveObjectTransformationComponent = interactiveObject.GetInteractiveComponent<TransformationComponent>();
		if (interactiveObjectTransformationComponent != null)
		{
			if (IsTransformationPossible(interactiveObjectTransformationComponent, GameEnums.eActionType.DRAG_OVER))
				return true;

			if (IsTransformationPossible(interactiveObjectTransformationComponent, GameEnums.eActionType.DROPPED_ON))
				return true;
		}

		return false;
	}

	public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
	{
		if (m_IsIgnoringAllTransformation)
			return false;

		// Cookie cutters skip every pizza rule below and take the base decision.
		if (ShouldPerformBaseBehaviour(otherTransformationComponent.InteractiveObject))
			return base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck);

		// Nothing new starts while the other object is burning or while this crust is already
		// transforming.
		if (IsBurning(otherTransformationComponent.InteractiveObject) || m_IsCurrentlyTransforming)
			return false;

		if (IsInClosableContainer(otherTransformationComponent.InteractiveObject))
		{
			// Items inside a closable container cannot be hovered or dropped onto the crust; other
			// actions such as COOKING continue to the checks below.
			if (actionType == GameEnums.eActionType.DRAG_OVER || actionType == GameEnums.eActionType.DROPPED_ON)
				return false;
		}

		// CUTTING
		if (otherTransformationComponent.InteractiveObject.Attributes.Contains(GameEnums.eAttributes.CUTTING))
		{
			// Only a cooked crust can be cut, and only by hovering the cutting tool over it.
			if (m_PizzaState == GameEnums.eAttributes.COOKED)
			{
				if (actionType == GameEnums.eActionType.DRAG_OVER)
				{
					if (TransformationHelper.IsThisObjectCurrentlyTransformable(m_InteractiveObject, actionType, false))
						return true;
				}
			}
		}

		// TOPPINGS
		GameEnums.eToppingsType toppingsTye = GetToppingsTypeFromObject(otherTransformationComponent.InteractiveObject);
		// A topping is accepted on drop in any crust state, but each type only once; for example,
		// a second Cheese object is refused once CHEESE is listed.
		if (toppingsTye != GameEnums.eToppingsType.NONE)
		{
			if (actionType == GameEnums.eActionType.DROPPED_ON)
			{
				if (!m_PizzaVisualBehaviorComponent.CurrentToppingTypes.Contains(toppingsTye))
				{
					if (TransformationHelper.IsThisObjectCurrentlyTransformable(m_InteractiveObject, actionType, false))
						return true;
				}
			}
		}

		// COOK ON STOVE / OVEN
		if (otherTransformationComponent.InteractiveObject.Attributes.Contains(GameEnums.eAttributes.OVEN) ||
			otherTransformationComponent.InteractiveObject.Attributes.Contains(GameEnums.eAttributes.STOVE_TOP))
		{
			// Cooking needs a raw crust and the COOKING action; the cooked result is built later
			// in CompleteProcessTransformation.
			if (m_PizzaState == GameEnums.eAttributes.RAW && actionType == GameEnums.eActionType.COOKING)
			{
				if (TransformationHelper.IsThisObjectCurrentlyTransformable(m_InteractiveObject, actionType, false))
					return true;
			}
		}

		// PIE TRAY
		if (otherTransformationComponent.InteractiveObject.Attributes.Contains(GameEnums.eAttributes.PIE_TRAY))
		{
			if (m_PizzaState == GameEnums.eAttributes.RAW && actionType == GameEnums.eActionType.DROPPED_ON)
			{
				// Only a raw crust with no toppings goes on a pie tray, and even then the base
				// class gives the final answer.
				if (m_PizzaVisualBehaviorComponent.CurrentToppingTypes.Count == 0)
				{
					if (TransformationHelper.IsThisObjectCurrentlyTransformable(m_InteractiveObject, actionType, false))
						return base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck);
				}
			}
		}

		// Any other pairing is refused.
		return false;
	}

	public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor = null)
	{
		if (ShouldPerformBaseBehaviour(otherTransformationComponent.InteractiveObject))
		{
			base.ProcessTransformation(otherTransformationComponent, actionType, outputAnchor);
			return;
		}

		// Before the hint is done, a drag-over is not acted on: its arguments are cached, and
		// PlayDropppedOnTransformationHintAsReceiver starts the timer only when such a cached
		// drag-over exists.
		if (!m_HintDone && actionType == GameEnums.eActionType.DRAG_OVER)
		{
			m_CachedOtherTransformationComponent = otherTransformationComponent;
			m_CachedActionType = actionType;
			m_CachedOutputAnchor = outputAnchor;
		}
		else
		{
			// Any real processing restarts the pending hint countdown.
			m_DragTransformationTimer.Reset();

			// The branches are tried in order: cutting for a cooked crust, then the pie tray for a
			// bare raw crust, then toppings; a cooked crust not hit by a cutter, or a raw one not
			// on a tray, still falls through to the topping check.
			if (m_PizzaState == GameEnums.eAttributes.COOKED)
			{
				if (otherTransformationComponent.InteractiveObject.Attributes.Contains(GameEnums.eAttributes.CUTTING))
				{
					DoCuttingTransformation(otherTransformationComponent, actionType, outputAnchor);
					return;
				}
			}
			else if (m_PizzaState == GameEnums.eAttributes.RAW)
			{
				if (m_PizzaVisualBehaviorComponent.CurrentToppingTypes.Count == 0)
				{
					if (otherTransformationComponent.InteractiveObject.Attributes.Contains(GameEnums.eAttributes.PIE_TRAY))
					{
						base.ProcessTransformation(otherTransformationComponent, actionType, outputAnchor);
						return;
					}
				}
			}

			GameEnums.eToppingsType toppingsTye = GetToppingsTypeFromObject(otherTransformationComponent.InteractiveObject);

			if (toppingsTye != GameEnums.eToppingsType.NONE)
			{
				// A repeated topping type is ignored, leaving both objects untouched.
				if (!m_PizzaVisualBehaviorComponent.CurrentToppingTypes.Contains(toppingsTye))
				{
					DoToppingTransformation(otherTransformationComponent, actionType, outputAnchor);
					return;
				}
			}
		}
	}

	protected override void CompleteProcessTransformation(TransformationAnimationData transformationAnimationData, bool isReflectedCall = false)
	{
		// A COOKING completion then builds the cooked crust whether or not the base completion
		// ran, so a topped crust still bakes.
		if (m_PizzaVisualBehaviorComponent.CurrentToppingTypes.Count == 0)
			base.CompleteProcessTransformation(transformationAnimationData, isReflectedCall); // Ignore oven baking behavior

		if (transformationAnimationData != null)
		{
			if (transformationAnimationData.ActionType == GameEnums.eActionType.COOKING)
			{
				DoCookingTransformation();
			}
		}
	}

	public override void PlayDropppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
	{
		if (ShouldPerformBaseBehaviour(draggingTransformationComponent.InteractiveObject))
		{
			base.PlayDropppedOnTransformationHintAsReceiver(draggingTransformationComponent);
			return;
		}

		// On drag over start hint timer!
		if (!m_HintDone)
		{
			// The countdown only starts if ProcessTransformation has cached a drag-over.
			if (m_CachedOtherTransformationComponent != null && m_CachedActionType == GameEnums.eActionType.DRAG_OVER)
				m_DragTransformationTimer.Start();
		}


		// Actual Highlighting
		m_PizzaTransformationComponent.BasePlayTransformationHint(draggingTransformationComponent);
	}

	public override void StopDroppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
	{
		base.StopDroppedOnTransformationHintAsReceiver(draggingTransformationComponent);

		// Clearing m_HintDone means the next drag-over is cached and delayed again instead of
		// being processed at once.
		m_HintDone = false;
		m_DragTransformationTimer.Stop();
		m_DragTransformationTimer.Reset();
	}

	public override void StopDroppedOnTransformationHintAsDraggedObject(TransformationComponent receiverTransformationComponent)
	{
		base.StopDroppedOnTransformationHintAsDraggedObject(receiverTransformationComponent);

		// Stops the countdown when this crust is the dragged side as well.
		m_DragTransformationTimer.Stop();
		m_DragTransformationTimer.Reset();
	}
	#endregion
	//------------------------------------------------------------------------/
	#region Hint Methods
	public void BasePlayTransformationHint(TransformationComponent draggingTransformationComponent)
	{
		// Lets the cached instance call the base hint directly, bypassing this class's override
		// and its timer logic.
		base.PlayDropppedOnTransformationHintAsReceiver(draggingTransformationComponent);
	}
	#endregion
	//------------------------------------------------------------------------/
	#region Transformation Methods
	private void DoCuttingTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor = null)
	{
		// The cutter plays its animation against this crust before the crust is replaced.
		otherTransformationComponent.TriggerTransformationAnimation(this, actionType, outputAnchor);

		StackableComponent stackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();

		// Unstack pizza crust group components
		for (int i = 0; i < stackableComponent.ChildStackableComponents.Count; i++)
		{
			var childStackable = stackableComponent.ChildStackableComponents[i];
			stackableComponent.UnStackChild(childStackable, true);
		}

		// The sliced prefab replaces this crust and is placed relative to it; each slice with a
		// FlatDoughVisualBehaviourComponent then gets a copy of this crust's toppings.
		InteractiveObject newInteractiveObject = InstantiateResultObject(PIZZA_SLICED_PATH);
		PlayGenericTransformationEffect();

		TransformationHelper.TryToPlaceCreatedObject(m_InteractiveObject, newInteractiveObject);

		// Add toppings!
		SliceGroupComponent createdCrustSliceGroupComponent = newInteractiveObject.GetInteractiveComponent<SliceGroupComponent>();
		FlatDoughVisualBehaviourComponent otherVisualBehaviourComponent = this.InteractiveObject.GetInteractiveComponent<FlatDoughVisualBehaviourComponent>();
		if (createdCrustSliceGroupComponent != null)
		{
			for (int i = 0; i < createdCrustSliceGroupComponent.InteractiveObjects.Count; i++)
			{
				FlatDoughVisualBehaviourComponent createdCrustSliceVisualBehaviour = createdCrustSliceGroupComponent.InteractiveObjects[i].GetInteractiveComponent<FlatDoughVisualBehaviourComponent>();
				if (createdCrustSliceVisualBehaviour != null)
				{
					createdCrustSliceVisualBehaviour.ApplyToppings(otherVisualBehaviourComponent.CurrentToppingTypes);
				}
			}
		}

		// The completion callback gets the new object and is then cleared so it fires only once.
		if (m_OnTransformationComplete != null)
			m_OnTransformationComplete.Invoke(newInteractiveObject);
		m_OnTransformationComplete = null;

		// Setting the flag locks it through the setter before this crust is destroyed.
		IsCurrentlyTransforming = true;
		m_InteractiveObject.DidPlayerInitiateDestruction = true;
		m_InteractiveObject.StartDestruction();
	}

	private void DoToppingTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor = null)
	{
		// Unstack if part of a stack
		if (actionType == GameEnums.eActionType.DROPPED_ON)
			UnstackChildrenObject(otherTransformationComponent, 10.0f);

		// Add toppings!
		GameEnums.eToppingsType toppingsType = GetToppingsTypeFromObject(otherTransformationComponent.InteractiveObject);
		// Order matters: the topping joins this crust's list before DoRawTransformation copies
		// that list, so a plain flat dough receiving Tomato becomes a raw pizza dough already
		// carrying TOMATO_SAUCE.
		if (toppingsType != GameEnums.eToppingsType.NONE)
		{
			FlatDoughVisualBehaviourComponent visualBehaviourComponent = this.InteractiveObject.GetInteractiveComponent<FlatDoughVisualBehaviourComponent>();
			if (visualBehaviourComponent != null)
			{
				visualBehaviourComponent.ApplyTopping(toppingsType);

				// Play effect!
				PlayGenericTransformationEffect(visualBehaviourComponent.VisualContainer);

				// Let's create the raw object now!
				DoRawTransformation();
			}

			// Replace the toppings!
			otherTransformationComponent.IsCurrentlyTransforming = true;
			// The ingredient object is used up whether or not this crust had a visual component.
			otherTransformationComponent.InteractiveObject.DidPlayerInitiateDestruction = true;
			otherTransformationComponent.InteractiveObject.StartDestruction();
		}
	}

	private void DoCookingTransformation()
	{
		// The cooked prefab replaces this crust and receives its topping list; the callback fires
		// once and this crust is destroyed.
		InteractiveObject newInteractiveObject = InstantiateResultObject(PIZZA_COOKED_PATH);
		PlayGenericTransformationEffect();

		TransformationHelper.TryToPlaceCreatedObject(m_InteractiveObject, newInteractiveObject);

		// Add toppings!
		FlatDoughVisualBehaviourComponent targetVisualBehaviourComponent = newInteractiveObject.GetInteractiveComponent<FlatDoughVisualBehaviourComponent>();
		FlatDoughVisualBehaviourComponent otherVisualBehaviourComponent = this.InteractiveObject.GetInteractiveComponent<FlatDoughVisualBehaviourComponent>();
		if (targetVisualBehaviourComponent != null)
		{
			targetVisualBehaviourComponent.ApplyToppings(otherVisualBehaviourComponent.CurrentToppingTypes);
		}

		if (m_OnTransformationComplete != null)
			m_OnTransformationComplete.Invoke(newInteractiveObject);
		m_OnTransformationComplete = null;

		m_InteractiveObject.DidPlayerInitiateDestruction = true;
		m_InteractiveObject.StartDestruction();
	}

	private GameEnums.eToppingsType GetToppingsTypeFromObject(InteractiveObject targetObject)
	{
		// Matches on the Unity object name, not CachedFormattedName, and returns the value of the
		// first key found as a substring, or NONE if no key matches.
		foreach (var toppingsPair in ITEM_NAME_TO_TOPPING_TYPE_DICTIONARY)
		{
			if (targetObject.name.Contains(toppingsPair.Key))
			{
				return toppingsPair.Value;
			}
		}

		return GameEnums.eToppingsType.NONE;
	}

	private void DoRawTransformation()
	{
		// Only an object whose formatted name is exactly "FlatDough" is swapped for the raw pizza
		// prefab; any other crust stays in place and just shows the new topping.
		if (m_InteractiveObject.CachedFormattedName == "FlatDough")
		{
			InteractiveObject newInteractiveObject = InstantiateResultObject(PIZZA_RAW_PATH);
			TransformationHelper.TryToPlaceCreatedObject(m_InteractiveObject, newInteractiveObject);

			// Add toppings!
			FlatDoughVisualBehaviourComponent targetVisualBehaviourComponent = newInteractiveObject.GetInteractiveComponent<FlatDoughVisualBehaviourComponent>();
			FlatDoughVisualBehaviourComponent otherVisualBehaviourComponent = this.InteractiveObject.GetInteractiveComponent<FlatDoughVisualBehaviourComponent>();
			if (targetVisualBehaviourComponent != null)
			{
				targetVisualBehaviourComponent.ApplyToppings(otherVisualBehaviourComponent.CurrentToppingTypes);
			}

			m_InteractiveObject.DidPlayerInitiateDestruction = true;
			m_InteractiveObject.StartDestruction();
		}
	}
	#endregion
	//------------------------------------------------------------------------/
	#region Support Methods
	private bool ShouldPerformBaseBehaviour(InteractiveObject incomingObject)
	{
		// Any of the three cookie-cutter attributes sends the call to base behaviour.
		return InteractiveObjectHelper.HasAttribute(incomingObject, GameEnums.eAttributes.HUMAN_COOKIE_CUTTER) ||
			   InteractiveObjectHelper.HasAttribute(incomingObject, GameEnums.eAttributes.PINE_COOKIE_CUTTER) ||
			   InteractiveObjectHelper.HasAttribute(incomingObject, GameEnums.eAttributes.STAR_COOKIE_CUTTER);
	}
	#endregion
}
