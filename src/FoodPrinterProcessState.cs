/*
 * Prints the previewed food. On entry the shared tray rises to its up anchor; on arrival the food
 * is loaded by id, stacked onto the printer, and scaled up from zero while the tray lowers and
 * particles play. When the scale-up completes, or when the failure timer expires because no food
 * survived, the door opens and the tray slides out, and only then does the context move to its
 * next state. Tray tweens are stored on the context, and the failure timer is ticked in
 * UpdateState with its callback cleared in OnEnd.
 */
#region Namespaces
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
#endregion

public class FoodPrinterProcessState : ProcessorProcessState
{
	#region Constants

	const string FOOD_PREFAB_PATH = "Prefabs/Gameplay/Kitchen/Food/";
	const string PIE_FOOD_PREFAB_PATH = FOOD_PREFAB_PATH + "PieRelated/";
	const string TURKEY_FOOD_PREFAB_PATH = FOOD_PREFAB_PATH + "Turkey/";
	
	const float FOOD_SPAWN_ANIMATION_DURATION = 0.8f;
	const float SHOW_TRAY_ANIMATION_DURATION = 1f;
	const float MOVE_TRAY_UP_DURATION = 0.5f;
	const float PRINT_FOOD_DURATION = 2.0f;
	const int   AMOUNT_TO_DESTROY = 2;
	#endregion

	#region Static

	/// <summary>
	/// Food ids whose prefabs live in a subfolder. Any id not listed here loads from the base food
	/// folder.
	/// </summary>
	private static readonly Dictionary<string, string> m_AlternativeFoodToPath = new Dictionary<string, string> {
		{ "CreamOpenPieSlice", PIE_FOOD_PREFAB_PATH },
		{ "WholeTurkey_Raw", TURKEY_FOOD_PREFAB_PATH },
	};

	#endregion

	#region Fields

	[SerializeField]
	protected ParticleSystem				m_FoodCreationParticleSystem;

	protected FoodPrinterContext			m_FoodPrinterContext;
	/// <summary>
	/// A fallback for prints that produced no food. Its 2 s matches the scale-up, so the tray still
	/// comes out on the same schedule.
	/// </summary>
	protected Timer							m_PrintFoodFailureTimer = new Timer(PRINT_FOOD_DURATION);

	protected DG.Tweening.Tweener			m_FoodScaleUpTweener;

	protected InteractiveObject				m_PrintedFood;

	#endregion

	#region Properties

	protected FoodPrinterContext FoodPrinterContext
	{
		get
		{
			if (m_FoodPrinterContext == null)
			{
				m_FoodPrinterContext = m_CurrentContext as FoodPrinterContext;
			}

			return m_FoodPrinterContext;
		}
	}
	#endregion

	#region Inherited

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (m_PrintFoodFailureTimer != null)
		{
			m_PrintFoodFailureTimer.m_OnDone = null;
			m_PrintFoodFailureTimer.Stop();
		}
	}

	public override void OnBegin()
	{
		base.OnBegin();

		MoveTrayUp();

		// The state is paused/unpaused on speed up start/end so we need to hanlde the pausing manually through the pause manager
		m_PrintFoodFailureTimer.IsHandlingPauseManager = true;
		// The callback is wired on each entry and cleared in OnEnd, so an expiry after exit cannot
		// move the tray.
		m_PrintFoodFailureTimer.m_OnDone = MoveTrayOut;
	}

	public override void UpdateState()
	{
		base.UpdateState();

		m_PrintFoodFailureTimer.Update();
	}

	public override void OnEnd()
	{
		base.OnEnd();

		m_PrintFoodFailureTimer.m_OnDone = null;
		m_PrintFoodFailureTimer.Stop();
	}

	#endregion

	#region Private

	private void GenerateCurrentFood()
	{
		// Instantiate the new Food
		InstantiateCurrentFood();

		// Lowering takes PRINT_FOOD_DURATION, the same as the scale-up, so the tray and the food
		// finish together.
		MoveTrayDown();

		// trigger effect
		m_FoodCreationParticleSystem.Play();

		// print the food
		PrintCurrentFood();
	}

	private void PrintCurrentFood()
	{
		if (m_PrintedFood != null)
		{
			KillFoodScaleUpTweener();
			// Any earlier scale tween is killed first so two tweens never fight over the
			// transform, and the food grows from zero scale.
			m_PrintedFood.transform.localScale = Vector3.zero;

			m_FoodScaleUpTweener = m_PrintedFood.transform.DOScale(1f, PRINT_FOOD_DURATION)
				.SetEase(Ease.OutBounce)
				.OnComplete(MoveTrayOut);
			VisualBehaviourComponent visualBehaviourComponent = m_PrintedFood.GetInteractiveComponent<VisualBehaviourComponent>();
			if(visualBehaviourComponent != null){
				visualBehaviourComponent.TryPlaySteamEffect();
			}
		}
		else
		{
			// No food was attached, so this timer stands in for the scale-up completion and calls
			// MoveTrayOut after 2 s.
			m_PrintFoodFailureTimer.Restart();
		}
	}

	private void MoveTrayUp()
	{
		FoodPrinterContext.MoveTrayTweener = FoodPrinterContext.FoodPrinterTray.DOMove(FoodPrinterContext.FoodPrinterTrayUpAnchor.position, MOVE_TRAY_UP_DURATION)
		.OnComplete(GenerateCurrentFood);
	}

	private void MoveTrayDown()
	{
		FoodPrinterContext.MoveTrayTweener = FoodPrinterContext.FoodPrinterTray.DOMove(FoodPrinterContext.DefaultTrayPosition, PRINT_FOOD_DURATION);
	}

	private void MoveTrayOut()
	{
		// Both the scale-up and the failure timer end here. The check drops a call that arrives
		// after the machine has left this state.
		if (FoodPrinterContext.CurrentState.StateId == StateId)
		{
			FoodPrinterContext.OpenDoor();
			FoodPrinterContext.MoveTrayTweener = FoodPrinterContext.FoodPrinterTray.DOMove(FoodPrinterContext.FoodPrinterTrayOutAnchor.position, SHOW_TRAY_ANIMATION_DURATION)
			.OnComplete(OnTrayOut);
		}
	}

	private void OnTrayOut()
	{
		FoodPrinterContext.TriggerNextState();
	}

	private void InstantiateCurrentFood()
	{
		bool hasBeenAttachedToPlate = false;

		string foodPrefabPath = FOOD_PREFAB_PATH;
		// For example, "WholeTurkey_Raw" loads from the Turkey subfolder, and any other id loads
		// from the base path.
		if (m_AlternativeFoodToPath.ContainsKey(FoodPrinterContext.CurrentlyPreviewedItemId))
		{
			foodPrefabPath = m_AlternativeFoodToPath[FoodPrinterContext.CurrentlyPreviewedItemId];
		}

		// fallback system if local performance system is supported.
		if (!GameServices.IsInstanceNull && GameServices.Instance.ItemPerformanceService != null)
		{
			// destroy others if instantiating cannot handle performance tho.
			GameServices.Instance.ItemPerformanceService.PreDestroyObjects(AMOUNT_TO_DESTROY);
		}

		m_PrintedFood = HouseItemLoader.LoadInteractiveObject(FoodPrinterContext.CurrentlyPreviewedItemId, foodPrefabPath);
		if (m_PrintedFood != null)
		{
			m_PrintedFood.Initialize();

			var closestAnchor = FoodPrinterContext.StackableComponent.GetClosestAnchorPosition(transform.position);
			// The default vector means no anchor was found, and the food then keeps its spawn
			// position.
			if (closestAnchor != GameConstants.Common.DEFAULT_VECTOR_3_VALUE)
			{
				m_PrintedFood.transform.position = closestAnchor;
			}

			var stackableComponent = m_PrintedFood.GetInteractiveComponent<StackableComponent>();
			if (stackableComponent != null)
			{
				// A successful stack attaches the food to the printer's plate, and only a
				// successful stack keeps the object.
				var hasBeenStacked = FoodPrinterContext.StackableComponent.StackChild(m_PrintedFood.GetInteractiveComponent<StackableComponent>(), false, 0.0f);
				if (hasBeenStacked)
				{
					hasBeenAttachedToPlate = true;
				}
			}

			if (!hasBeenAttachedToPlate)
			{
				// Food that cannot be stacked is destroyed and the field cleared, so
				// PrintCurrentFood takes the failure-timer path.
				m_PrintedFood.StartDestruction();
				m_PrintedFood = null;

				KillFoodScaleUpTweener();
			}
		}
	}

	private void KillFoodScaleUpTweener()
	{
		if (m_FoodScaleUpTweener != null)
		{
			m_FoodScaleUpTweener.Kill();
			m_FoodScaleUpTweener = null;
		}
	}
	#endregion
}
