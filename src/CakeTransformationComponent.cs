/*
 * Routes every cake transformation in a stack to its base, the lowest piece whose stack parent is
 * absent or has no CakeTransformationComponent; other pieces find the base with GetCakeBaseObject
 * and forward checks, processing and hints to it. The base turns a cutting tool dragged over it
 * into a slice group, chosen by the majority cake type among its stack children, and applies a
 * dropped fruit or cream topping to every child cake piece. A drag-over is not processed at once
 * while m_HintDone is false: the call is cached, and starting the hint timer leads to its OnDone
 * handler. Each processing call starts a one-second cooldown, and during it the base rejects new
 * transformations. The private helpers share the scratch lists below, so the order of calls
 * decides what HasToppingType sees.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CakeTransformationComponent : TransformationComponent
{
	#region Constants
	/// <summary>
	/// Duration in seconds of m_DragTransformationTimer, which starts when a drag-over has been
	/// cached instead of processed.
	/// </summary>
	private const float HINT_TIME = 0.5f;
	/// <summary>
	/// Cooldown in seconds, started at the end of every ProcessTransformation; while it runs and is
	/// not done, a base returns false from IsTransformationPossible.
	/// </summary>
	private const float DELAY_BETWEEN_TRANSFORMATION = 1F;

	/// <summary>
	/// Slice group prefab per cake type; when the majority type has no entry here (for example NONE
	/// when the stack holds no cake pieces), DoCuttingTransformation does nothing.
	/// </summary>
	private static readonly Dictionary<GameEnums.eCakeType, string> CAKE_SLICE_LOADER_PATHS = new Dictionary<GameEnums.eCakeType, string>()
	{
		{ GameEnums.eCakeType.CHOCOLATE, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/CakeSliceGroupLoaders/ChocolateCakeSlices_AutoLoader" },
		{ GameEnums.eCakeType.PINK, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/CakeSliceGroupLoaders/StrawberryCakeSlices_AutoLoader" },
		{ GameEnums.eCakeType.RAINBOW, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/CakeSliceGroupLoaders/RainbowCakeSlices_AutoLoader" },
		{ GameEnums.eCakeType.RED_VELVET, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/CakeSliceGroupLoaders/RedVelvetCakeSlices_AutoLoader" }
	};

	/// <summary>
	/// Name fragments matched with Contains against the other object's name; the first entry that
	/// matches wins, and no match gives NONE.
	/// </summary>
	private static readonly Dictionary<string, GameEnums.eToppingsType> ITEM_NAME_TO_TOPPING_TYPE_DICTIONARY = new Dictionary<string, GameEnums.eToppingsType>()
	{
		{"Apple", GameEnums.eToppingsType.APPLE },
		{"Banana", GameEnums.eToppingsType.BANANA},
		{"Orange", GameEnums.eToppingsType.ORANGE},
		{"Strawberry", GameEnums.eToppingsType.STRAWBERRIES},
		{"IcingBag", GameEnums.eToppingsType.WHIPPED_CREAM},
		{"CandlePack", GameEnums.eToppingsType.CANDLE}
	};
	#endregion

	#region Events
	#endregion

	#region Properties

	//Cached
	private Dictionary<GameEnums.eCakeType, int> m_CakeTypeFrequencyDictionary = new Dictionary<GameEnums.eCakeType, int>();
	/// <summary>
	/// Per-topping counts, cleared and reseeded with every enum value on each
	/// GetMajorityToppingTypeInStackChildren call.
	/// </summary>
	private Dictionary<GameEnums.eToppingsType, int> m_CakeToppingTypeFrequencyDictionary = new Dictionary<GameEnums.eToppingsType, int>();
	/// <summary>
	/// Shared scratch list. GetMajorityCakeTypeInStackChildren,
	/// GetMajorityToppingTypeInStackChildren and GetChildCakeTransformationComponents refill it.
	/// HasToppingType and StackMissingWhippedCream only read it, so their result reflects whichever
	/// of those ran last.
	/// </summary>
	private List<StackableComponent> m_ChildStackablesCalculation = new List<StackableComponent>();
	/// <summary>
	/// GetChildCakeTransformationComponents returns this same instance, so a list a caller holds is
	/// overwritten by the next call.
	/// </summary>
	private List<CakeTransformationComponent> m_ChildCakeTransformationComponentsCalculation = new List<CakeTransformationComponent>();

	//Normal
	[Header("CTC - Properties")]
	[SerializeField] private GameEnums.eCakeType m_CakeType;
	/// <summary>
	/// Pieces at SLICE level cannot be cut; they can still receive toppings.
	/// </summary>
	[SerializeField] private GameEnums.eCakeLevel m_CakeLevel;
	/// <summary>
	/// Created stopped; Initialize subscribes its OnDone handler and OnDestroy removes it.
	/// </summary>
	private Timer m_DragTransformationTimer = new Timer(HINT_TIME, false);
	/// <summary>
	/// Checked only on the base, because non-base pieces forward their checks before this timer is
	/// read.
	/// </summary>
	private Timer m_DelayBetweenTranformationTimer = new Timer(DELAY_BETWEEN_TRANSFORMATION, false);
	#endregion

	#region Accessors
	public GameEnums.eCakeType CakeType { get { return m_CakeType; } }

	public GameEnums.eCakeLevel CakeLevel { get { return m_CakeLevel; } }
	#endregion

	#region Unity Methods
	/// <summary>
	/// Clears and nulls the cached collections and detaches the timer handler that Initialize
	/// added; any helper run after this would dereference null.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		m_CakeTypeFrequencyDictionary.Clear();
		m_CakeTypeFrequencyDictionary = null;
		m_ChildStackablesCalculation.Clear();
		m_ChildStackablesCalculation = null;
		m_CakeToppingTypeFrequencyDictionary.Clear();
		m_CakeToppingTypeFrequencyDictionary = null;
		m_ChildCakeTransformationComponentsCalculation.Clear();
		m_ChildCakeTransformationComponentsCalculation = null;
		m_DragTransformationTimer.Stop();
		m_DragTransformationTimer.m_OnDone -= OnAutoProcessTransformationWaitTimerEnded;
		m_DelayBetweenTranformationTimer.Stop();
	}

	/// <summary>
	/// Both timers are advanced only here, once per frame; without these calls neither timer would
	/// ever finish.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		m_DragTransformationTimer.Update();
		m_DelayBetweenTranformationTimer.Update();
	}
	#endregion

	#region Event Trigger Methods
	#endregion

	#region Class Methods
	/// <summary>
	/// Subscribes the hint timer handler, matched by the unsubscribe in OnDestroy.
	/// </summary>
	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		m_DragTransformationTimer.m_OnDone += OnAutoProcessTransformationWaitTimerEnded;
	}

	/// <summary>
	/// Treats this component as the receiver and accepts the object if either a drag-over or a
	/// drop-on transformation is possible. The ignore and burning checks run first, so either one
	/// rejects the object before those checks.
	/// </summary>
	public override bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject, bool ignoreReceivingItemStatus = false)
	{
		if (m_IsIgnoringAllTransformation)
		{
			return false;
		}

		if (IsBurning(interactiveObject))
		{
			return false;
		}

		TransformationComponent targetTransformationComponent = interactiveObject.GetInteractiveComponent<TransformationComponent>();
		if (targetTransformationComponent != null)
		{
			if (IsTransformationPossible(targetTransformationComponent, GameEnums.eActionType.DRAG_OVER, false))
			{
				return true;
			}
			if (IsTransformationPossible(targetTransformationComponent, GameEnums.eActionType.DROPPED_ON, false))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A base decides itself: cutting tools on drag-over, named fruit or cream on drop, and whipped
	/// cream on drag-over. Any other piece returns the base's answer for the same arguments, and
	/// false if it has no stack or no base.
	/// </summary>
	public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
	{
		if (m_IsIgnoringAllTransformation)
		{
			return false;
		}

		//Cake Transformation (Cutting) Receiver - All objects can enter, but only cutting will work

		//Cake Transformation (Sticking) Receiver - All objects can enter, but only topping will work
		//Cake Transformation (Sticking) Dragger - All objects can enter and have the potential, but checking which one on the stack receives it depends on which one is applicable to the dragged object

		if (IsBurning(otherTransformationComponent.InteractiveObject))
		{
			return false;
		}

		// Objects inside a closable container are refused for drag-over and drop-on only; other
		// action types fall through.
		if (IsInClosableContainer(otherTransformationComponent.InteractiveObject))
		{
			if (actionType == GameEnums.eActionType.DRAG_OVER || actionType == GameEnums.eActionType.DROPPED_ON)
			{
				return false;
			}
		}

		//Detect receiving cutting or topping
		if (IsCakeBase())
		{
			// Cooldown since this base last processed a transformation.
			if (m_DelayBetweenTranformationTimer.IsStarted && !m_DelayBetweenTranformationTimer.IsDone)
			{
				return false;
			}

			// Cutting needs a drag-over, a CUTTING attribute and a piece that is not already a
			// slice.
			if (m_CakeLevel != GameEnums.eCakeLevel.SLICE && otherTransformationComponent.InteractiveObject.Attributes.Contains(GameEnums.eAttributes.CUTTING) && actionType == GameEnums.eActionType.DRAG_OVER)
			{
				if (TransformationHelper.IsThisObjectCurrentlyTransformable(m_InteractiveObject, actionType))
				{
					return true;
				}
			}

			// A drop works only if the object has the FRUIT or WHIPPED_CREAM attribute and its
			// name also maps to a topping, for example a name containing "Banana" gives BANANA.
			if (otherTransformationComponent.InteractiveObject.Attributes.Contains(GameEnums.eAttributes.FRUIT) || otherTransformationComponent.InteractiveObject.Attributes.Contains(GameEnums.eAttributes.WHIPPED_CREAM))
			{
				GameEnums.eToppingsType toppingType = GetToppingsTypeFromObject(otherTransformationComponent.InteractiveObject);
				if (toppingType != GameEnums.eToppingsType.NONE && (actionType == GameEnums.eActionType.DROPPED_ON))
				{
					if (TransformationHelper.IsThisObjectCurrentlyTransformable(m_InteractiveObject, actionType))
					{
						return true;
					}
				}
			}

			// Whipped cream is also accepted on drag-over, with no check of its name.
			if (otherTransformationComponent.InteractiveObject.Attributes.Contains(GameEnums.eAttributes.WHIPPED_CREAM) && actionType == GameEnums.eActionType.DRAG_OVER)
			{
				if (TransformationHelper.IsThisObjectCurrentlyTransformable(m_InteractiveObject, actionType))
				{
					return true;
				}
			}
		}
		//Dragger, find applicable receiver and recheck
		else
		{
			// Walks up to the base and asks it the same question, passing isReflectedCheck through
			// unchanged.
			InteractiveObject cakeBaseObject = GetCakeBaseObject();
			if (cakeBaseObject != null)
			{
				CakeTransformationComponent cakeTransformationComponent = cakeBaseObject.GetInteractiveComponent<CakeTransformationComponent>();
				if (cakeTransformationComponent != null)
				{
					return cakeTransformationComponent.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck);
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Runs the transformation on the base or forwards it. A drag-over arriving while m_HintDone is
	/// false is only cached and returns before the cooldown starts. Every other call, even with a
	/// null other component, clears the cache and starts the cooldown.
	/// </summary>
	public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor = null)
	{
		if (!m_HintDone && actionType == GameEnums.eActionType.DRAG_OVER)
		{
			m_CachedOtherTransformationComponent = otherTransformationComponent;
			m_CachedActionType = actionType;
			m_CachedOutputAnchor = outputAnchor;
			return;
		}

		if (otherTransformationComponent != null)
		{
			if (IsCakeBase())
			{
				// Any object that is not a cutting tool valid here goes to the topping path, which
				// does nothing when the name maps to NONE.
				if (m_CakeLevel != GameEnums.eCakeLevel.SLICE && otherTransformationComponent.InteractiveObject.Attributes.Contains(GameEnums.eAttributes.CUTTING))
				{
					DoCuttingTransformation(otherTransformationComponent, actionType, outputAnchor);
				}
				else
				{
					DoToppingTransformation(otherTransformationComponent, actionType, outputAnchor);
				}
			}
			//Dragger, find applicable receiver and redo transformation
			else
			{
				InteractiveObject cakeBaseObject = GetCakeBaseObject();
				if (cakeBaseObject != null)
				{
					CakeTransformationComponent cakeTransformationComponent = cakeBaseObject.GetInteractiveComponent<CakeTransformationComponent>();
					if (cakeTransformationComponent != null)
					{
						cakeTransformationComponent.ProcessTransformation(otherTransformationComponent, actionType, outputAnchor);
					}
				}
			}
		}

		// Clearing the cache stops PlayDropppedOnTransformationHintAsReceiver from starting the
		// hint timer again. When this call was forwarded, this piece and the base each start their
		// own cooldown.
		m_CachedOtherTransformationComponent = null;
		m_CachedActionType = GameEnums.eActionType.NONE;
		m_CachedOutputAnchor = null;
		m_DelayBetweenTranformationTimer.Start();
	}

	/// <summary>
	/// Starts the hint timer only when a drag-over was cached and the hint is not done. A base then
	/// plays the base-class hint on each child cake component; any other piece forwards the call to
	/// its base.
	/// </summary>
	public override void PlayDropppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
	{
		if(!m_HintDone && m_CachedOtherTransformationComponent != null && m_CachedActionType == GameEnums.eActionType.DRAG_OVER)
		{
			m_DragTransformationTimer.Start();
		}

		if (IsCakeBase())
		{
			List<CakeTransformationComponent> cakeTransformationComponents = GetChildCakeTransformationComponents();
			for (int i = 0; i < cakeTransformationComponents.Count; i++)
			{
				// Calls the base-class hint directly, so the child does not run this override's
				// routing and send the call back to the base.
				cakeTransformationComponents[i].BasePlayTransformationHint(draggingTransformationComponent);
			}
		}
		//Dragger, find applicable receiver and play its hint
		else
		{
			InteractiveObject cakeBaseObject = GetCakeBaseObject();
			if (cakeBaseObject != null)
			{
				CakeTransformationComponent cakeTransformationComponent = cakeBaseObject.GetInteractiveComponent<CakeTransformationComponent>();
				if (cakeTransformationComponent != null)
				{
					cakeTransformationComponent.PlayDropppedOnTransformationHintAsReceiver(draggingTransformationComponent);
				}
			}
		}
	}

	/// <summary>
	/// Sets m_HintDone back to false and rewinds the hint timer, so the next drag-over is cached
	/// and waits for the timer again.
	/// </summary>
	public override void StopDroppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent = null)
	{
		m_HintDone = false;
		m_DragTransformationTimer.Stop();
		m_DragTransformationTimer.Reset();

		if (IsCakeBase())
		{
			List<CakeTransformationComponent> cakeTransformationComponents = GetChildCakeTransformationComponents();
			for (int i = 0; i < cakeTransformationComponents.Count; i++)
			{
				cakeTransformationComponents[i].BaseStopTransformationHint(draggingTransformationComponent);
			}
		}
		//Dragger, find applicable receiver and stop its hint
		else
		{
			InteractiveObject cakeBaseObject = GetCakeBaseObject();
			if (cakeBaseObject != null)
			{
				CakeTransformationComponent cakeTransformationComponent = cakeBaseObject.GetInteractiveComponent<CakeTransformationComponent>();
				if (cakeTransformationComponent != null)
				{
					cakeTransformationComponent.StopDroppedOnTransformationHintAsReceiver(draggingTransformationComponent);
				}
			}
		}
	}

	/// <summary>
	/// A dragged cake piece also rewinds its own hint timer, so a pending hint does not fire after
	/// the drag leaves the receiver.
	/// </summary>
	public override void StopDroppedOnTransformationHintAsDraggedObject(TransformationComponent receiverTransformationComponent)
	{
		base.StopDroppedOnTransformationHintAsDraggedObject(receiverTransformationComponent);
		m_DragTransformationTimer.Stop();
		m_DragTransformationTimer.Reset();
	}

	/// <summary>
	/// Lets the base run the inherited hint on another cake component without that component's
	/// routing override.
	/// </summary>
	public void BasePlayTransformationHint(TransformationComponent draggingTransformationComponent)
	{
		base.PlayDropppedOnTransformationHintAsReceiver(draggingTransformationComponent);
	}

	/// <summary>
	/// Counterpart of BasePlayTransformationHint for stopping the inherited hint.
	/// </summary>
	public void BaseStopTransformationHint(TransformationComponent draggingTransformationComponent)
	{
		base.StopDroppedOnTransformationHintAsReceiver(draggingTransformationComponent);
	}

	/// <summary>
	/// Replaces the whole stack with a slice group. It reads the majority cake and topping types
	/// and the cream and candle flags before it unstacks and destroys the child pieces, then builds
	/// and places the group, copies the toppings to each slice, notifies listeners and destroys
	/// this base.
	/// </summary>
	private void DoCuttingTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor = null)
	{
		GameEnums.eCakeType majorityCakeType = GetMajorityCakeTypeInStackChildren();

		if(CAKE_SLICE_LOADER_PATHS.ContainsKey(majorityCakeType))
		{
			otherTransformationComponent.TriggerTransformationAnimation(this, actionType, outputAnchor);
			StackableComponent stackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
			// Read while the pieces are still stacked. Also refills m_ChildStackablesCalculation,
			// which the two HasToppingType calls below rely on.
			GameEnums.eToppingsType majorityToppingType = GetMajorityToppingTypeInStackChildren();


			// Reads the scratch list that the call just above refilled, so these two calls must
			// stay after it.
			bool hasWhippedCream = HasToppingType(GameEnums.eToppingsType.WHIPPED_CREAM);
			bool hasCandle = HasToppingType(GameEnums.eToppingsType.CANDLE);

			for (int i = 0; i < stackableComponent.ChildStackableComponents.Count; i++)
			{
				StackableComponent childStackableComponent = stackableComponent.ChildStackableComponents[i];
				stackableComponent.UnStackChild(childStackableComponent);
				childStackableComponent.InteractiveObject.DidPlayerInitiateDestruction = true;
				childStackableComponent.InteractiveObject.StartDestruction();
			}
			// Loads the slice group for the majority type; for example, a stack of two CHOCOLATE
			// pieces and one PINK piece gives the chocolate slice loader.
			InteractiveObject resultObject = InstantiateResultObject(CAKE_SLICE_LOADER_PATHS[majorityCakeType], null);
			// The slice group queues these parameters until all of its loaders have finished.
			resultObject.SendCustomParameters(m_InteractiveObject.GetCustomParametersToPass());
			PlayGenericTransformationEffect(null);
			TransformationHelper.TryToPlaceCreatedObject(m_InteractiveObject, resultObject);

			SliceGroupComponent sliceGroupComponent = resultObject.GetInteractiveComponent<SliceGroupComponent>();
			sliceGroupComponent.InteractiveObject.SendCustomParameters(m_InteractiveObject.GetCustomParametersToPass());

			if(sliceGroupComponent != null)
			{
				for (int i = 0; i < sliceGroupComponent.InteractiveObjects.Count; i++)
				{
					CakeVisualBehaviourComponent cakeVisualBehaviourComponent = sliceGroupComponent.InteractiveObjects[i].GetInteractiveComponent<CakeVisualBehaviourComponent>();
					if(cakeVisualBehaviourComponent != null)
					{
						// Each slice gets the majority topping first, then whipped cream and
						// candles if any original piece had them.
						cakeVisualBehaviourComponent.ApplyTopping(majorityToppingType);

						if(hasWhippedCream)
						{
							cakeVisualBehaviourComponent.ApplyTopping(GameEnums.eToppingsType.WHIPPED_CREAM);
						}

						if(hasCandle)
						{
							cakeVisualBehaviourComponent.ApplyTopping(GameEnums.eToppingsType.CANDLE);
						}
					}
				}
			}

			// NONE_ID stands in for the name when no object was created.
			string output = (resultObject != null) ? resultObject.CachedFormattedName : NONE_ID;

			m_ComponentNotifier.Notify(new KeyValuePair<string, object>("TransformationNotifierName", m_InteractiveObject.CachedFormattedName), new KeyValuePair<string, object>("TransformationActionType", actionType), new KeyValuePair<string, object>("TransformationCreatedObjectName", output), new KeyValuePair<string, object>("TransformationCreatedObject", resultObject));

			if (m_OnTransformationComplete != null)
			{
				m_OnTransformationComplete(resultObject);
			}
			// The completion callback fires at most once and is then dropped.
			m_OnTransformationComplete = null;
			// Marks this base as transforming and destroys it, after its children were already
			// sent to destruction above.
			IsCurrentlyTransforming = true;
			m_InteractiveObject.DidPlayerInitiateDestruction = true;
			m_InteractiveObject.StartDestruction();
		}
	}

	/// <summary>
	/// Applies the mapped topping to every cake piece in the stack and plays the effect on each one
	/// that has a visual component; the custom parameters are sent even to pieces without one.
	/// Whipped cream plays the tool's animation and keeps the tool, while every other topping
	/// object is consumed and destroyed.
	/// </summary>
	private void DoToppingTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor = null)
	{
		GameEnums.eToppingsType toppingType = GetToppingsTypeFromObject(otherTransformationComponent.InteractiveObject);

		if(toppingType == GameEnums.eToppingsType.WHIPPED_CREAM)
		{
			otherTransformationComponent.TriggerTransformationAnimation(this, actionType, outputAnchor);
		}

		if (toppingType != GameEnums.eToppingsType.NONE)
		{
			List<CakeTransformationComponent> cakeTransformationComponents = GetChildCakeTransformationComponents();
			for (int i = 0; i < cakeTransformationComponents.Count; i++)
			{
				CakeVisualBehaviourComponent cakeVisualBehaviourComponent = cakeTransformationComponents[i].InteractiveObject.GetInteractiveComponent<CakeVisualBehaviourComponent>();
				cakeTransformationComponents[i].InteractiveObject.SendCustomParameters(otherTransformationComponent.InteractiveObject.GetCustomParametersToPass());
				if (cakeVisualBehaviourComponent != null)
				{
					cakeVisualBehaviourComponent.ApplyTopping(toppingType);
					PlayGenericTransformationEffect(cakeVisualBehaviourComponent.VisualContainer);
				}
			}

			if(toppingType != GameEnums.eToppingsType.WHIPPED_CREAM)
			{
				otherTransformationComponent.IsCurrentlyTransforming = true;
				otherTransformationComponent.InteractiveObject.DidPlayerInitiateDestruction = true;
				otherTransformationComponent.InteractiveObject.StartDestruction();
			}
		}
	}

	/// <summary>
	/// False when this object has no StackableComponent; such an object also has no base, so every
	/// check on it fails.
	/// </summary>
	private bool IsCakeBase()
	{
		StackableComponent stackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
		if (stackableComponent != null)
		{
			if (stackableComponent.ParentStackableComponent == null || stackableComponent.ParentStackableComponent.InteractiveObject.GetInteractiveComponent<CakeTransformationComponent>() == null)
			{
				return true;
			}
		}
		return false;

	}

	/// <summary>
	/// Climbs parent links while the parent still has a cake component, stopping after 100 steps,
	/// and returns the highest piece reached. It returns null only when this object has no
	/// StackableComponent.
	/// </summary>
	private InteractiveObject GetCakeBaseObject()
	{
		StackableComponent stackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
		if (stackableComponent != null)
		{
			int count = 0;
			while(stackableComponent.ParentStackableComponent != null && stackableComponent.ParentStackableComponent.InteractiveObject.GetInteractiveComponent<CakeTransformationComponent>() != null)
			{
				count++;
				stackableComponent = stackableComponent.ParentStackableComponent;
				if(count >= 100)
				{
					break;
				}
			}
			return stackableComponent.InteractiveObject;
		}
		return null;
	}

	/// <summary>
	/// Counts CakeType over all stack children that have a cake component and returns the most
	/// frequent. The comparison is strict, so on a tie the entry enumerated first wins, and with no
	/// children the result is NONE.
	/// </summary>
	private GameEnums.eCakeType GetMajorityCakeTypeInStackChildren()
	{
		m_CakeTypeFrequencyDictionary.Clear();
		m_ChildStackablesCalculation.Clear();
		// Seeding every enum value with zero lets the increment below run for any CakeType without
		// a missing-key exception.
		Array arrayType = Enum.GetValues(typeof(GameEnums.eCakeType));
		foreach (GameEnums.eCakeType cakeType in arrayType)
		{
			m_CakeTypeFrequencyDictionary.Add(cakeType, 0);
		}

		StackableComponent stackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
		if (stackableComponent != null)
		{
			m_ChildStackablesCalculation.AddRange(stackableComponent.GetAllChildrenStackable());
			for (int i = 0; i < m_ChildStackablesCalculation.Count; i++)
			{
				CakeTransformationComponent cakeTransformationComponent = m_ChildStackablesCalculation[i].InteractiveObject.GetInteractiveComponent<CakeTransformationComponent>();
				if (cakeTransformationComponent != null)
				{
					m_CakeTypeFrequencyDictionary[cakeTransformationComponent.CakeType]++;
				}
			}
		}

		int max = 0;
		GameEnums.eCakeType output = GameEnums.eCakeType.NONE;
		foreach (KeyValuePair<GameEnums.eCakeType, int> item in m_CakeTypeFrequencyDictionary)
		{
			if(item.Value > max)
			{
				max = item.Value;
				output = item.Key;
			}
		}

		return output;
	}

	/// <summary>
	/// Same count as the cake type, but for each child's CurrentToppingType, and NONE counts like
	/// any other value. For example, two bare pieces and one APPLE piece give NONE, because 2 is
	/// greater than 1. Also refills the shared scratch list.
	/// </summary>
	private GameEnums.eToppingsType GetMajorityToppingTypeInStackChildren()
	{
		m_CakeToppingTypeFrequencyDictionary.Clear();
		m_ChildStackablesCalculation.Clear();
		Array arrayType = Enum.GetValues(typeof(GameEnums.eToppingsType));
		foreach (GameEnums.eToppingsType toppingType in arrayType)
		{
			m_CakeToppingTypeFrequencyDictionary.Add(toppingType, 0);
		}

		StackableComponent stackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
		if (stackableComponent != null)
		{
			m_ChildStackablesCalculation.AddRange(stackableComponent.GetAllChildrenStackable());
			for (int i = 0; i < m_ChildStackablesCalculation.Count; i++)
			{
				CakeVisualBehaviourComponent cakeVisualBehaviourComponent = m_ChildStackablesCalculation[i].InteractiveObject.GetInteractiveComponent<CakeVisualBehaviourComponent>();
				if (cakeVisualBehaviourComponent != null)
				{
					m_CakeToppingTypeFrequencyDictionary[cakeVisualBehaviourComponent.CurrentToppingType]++;
				}
			}
		}

		int max = 0;
		GameEnums.eToppingsType output = GameEnums.eToppingsType.NONE;
		foreach (KeyValuePair<GameEnums.eToppingsType, int> item in m_CakeToppingTypeFrequencyDictionary)
		{
			if (item.Value > max)
			{
				max = item.Value;
				output = item.Key;
			}
		}

		return output;
	}

	/// <summary>
	/// Checks only WHIPPED_CREAM and CANDLE flags on the pieces already in the scratch list; any
	/// other topping value returns false.
	/// </summary>
	private bool HasToppingType(GameEnums.eToppingsType toppingType)
	{
		StackableComponent stackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
		if (stackableComponent != null)
		{
			for (int i = 0; i < m_ChildStackablesCalculation.Count; i++)
			{
				CakeVisualBehaviourComponent cakeVisualBehaviourComponent = m_ChildStackablesCalculation[i].InteractiveObject.GetInteractiveComponent<CakeVisualBehaviourComponent>();
				if (cakeVisualBehaviourComponent != null)
				{
					if(toppingType == GameEnums.eToppingsType.WHIPPED_CREAM && cakeVisualBehaviourComponent.HasWhippedCream)
					{
						return true;
					}

					if (toppingType == GameEnums.eToppingsType.CANDLE && cakeVisualBehaviourComponent.HasCandles)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// True when at least one piece in the current scratch list has a visual component without
	/// whipped cream; the list is not refilled here.
	/// </summary>
	private bool StackMissingWhippedCream()
	{
		StackableComponent stackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
		if (stackableComponent != null)
		{
			for (int i = 0; i < m_ChildStackablesCalculation.Count; i++)
			{
				CakeVisualBehaviourComponent cakeVisualBehaviourComponent = m_ChildStackablesCalculation[i].InteractiveObject.GetInteractiveComponent<CakeVisualBehaviourComponent>();
				if (cakeVisualBehaviourComponent != null)
				{
					if(cakeVisualBehaviourComponent.HasWhippedCream == false)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Refills both scratch lists from GetAllChildrenStackable and returns the shared list of cake
	/// components found.
	/// </summary>
	private List<CakeTransformationComponent> GetChildCakeTransformationComponents()
	{
		m_ChildStackablesCalculation.Clear();
		m_ChildCakeTransformationComponentsCalculation.Clear();

		StackableComponent stackableComponent = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
		if (stackableComponent != null)
		{
			m_ChildStackablesCalculation.AddRange(stackableComponent.GetAllChildrenStackable());
			for (int i = 0; i < m_ChildStackablesCalculation.Count; i++)
			{
				CakeTransformationComponent cakeTransformationComponent = m_ChildStackablesCalculation[i].InteractiveObject.GetInteractiveComponent<CakeTransformationComponent>();
				if (cakeTransformationComponent != null)
				{
					m_ChildCakeTransformationComponentsCalculation.Add(cakeTransformationComponent);
				}
			}
		}

		return m_ChildCakeTransformationComponentsCalculation;
	}

	/// <summary>
	/// Substring match on the object's name, so a name such as "Strawberry(Clone)" still gives
	/// STRAWBERRIES.
	/// </summary>
	private GameEnums.eToppingsType GetToppingsTypeFromObject(InteractiveObject targetObject)
	{
		foreach(KeyValuePair<string, GameEnums.eToppingsType> item in ITEM_NAME_TO_TOPPING_TYPE_DICTIONARY)
		{
			if(targetObject.name.Contains(item.Key))
			{
				return item.Value;
			}
		}
		return GameEnums.eToppingsType.NONE;
	}
	#endregion
}
