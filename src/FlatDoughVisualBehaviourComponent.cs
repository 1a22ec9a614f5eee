/*
 * Shows a crust's toppings and saves them. Each topping type is recorded once in m_AppliedToppings
 * and spawned from a prefab chosen by the topping type and by the crust state that the
 * FlatDoughTransformationComponent reports. The spawned topping is parented under that topping's
 * anchor, and its renderers and mesh filters are added before shadow data is rebuilt. Save writes
 * one bool per topping type; Load only collects the true ones into m_LoadedToppings and Initialize
 * spawns them, so Load must run before Initialize for saved toppings to appear. The transformation
 * component reads CurrentToppingTypes to refuse duplicates and to copy toppings onto replacement
 * objects.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Collections;

public class FlatDoughVisualBehaviourComponent : VisualBehaviourComponent
{
	#region Types
	/// <summary>
	/// One lookup row: the prefab to spawn for a topping type on a crust in a given state.
	/// </summary>
	[System.Serializable]
	private class PizzaToppingData
	{
		public GameEnums.eToppingsType m_ToppingsType;
		public GameEnums.eAttributes m_PizzaState;
		public string m_PrefabPath;

		public PizzaToppingData(GameEnums.eToppingsType toppingsType, GameEnums.eAttributes pizzaState, string prefabPath)
		{
			m_ToppingsType = toppingsType;
			m_PizzaState = pizzaState;
			m_PrefabPath = prefabPath;
		}
	}
	#endregion
	//------------------------------------------------------------------------/
	#region Public Unity Properties
	[SerializeField, Header("PizzaVBC - Components")] private Transform m_CheeseAnchor;
	/// <summary>
	/// Each topping type is parented under its own anchor, chosen in GetToppingAnchor.
	/// </summary>
	[SerializeField] private Transform m_SauceAnchor;
	[SerializeField] private Transform m_GreenPepperAnchor;
	[SerializeField] private Transform m_PepperoniAnchor;
	#endregion
	//------------------------------------------------------------------------/
	#region Accessors
	public List<GameEnums.eToppingsType> CurrentToppingTypes { get { return m_AppliedToppings; } }
	/// <summary>
	/// Falls back to NONE when the object has no FlatDoughTransformationComponent; no table row
	/// uses NONE, so toppings are then listed but not spawned.
	/// </summary>
	private GameEnums.eAttributes PizzaState
	{
		get
		{
			FlatDoughTransformationComponent pizzaTransformationComponent = m_InteractiveObject.GetInteractiveComponent<FlatDoughTransformationComponent>();
			if (pizzaTransformationComponent != null)
			{
				return pizzaTransformationComponent.PizzaState;
			}
			return GameEnums.eAttributes.NONE;
		}
	}
	#endregion
	//------------------------------------------------------------------------/
	#region Properties	
	private static readonly List<PizzaToppingData> PIZZA_TOPPINGS_INFOS = new List<PizzaToppingData>()
	{
		new PizzaToppingData(GameEnums.eToppingsType.TOMATO_SAUCE, GameEnums.eAttributes.RAW, "Prefabs/Gameplay/Kitchen/Food/PizzaRelated/Toppings/Pizza_TomatoSauceTopping"),
		new PizzaToppingData(GameEnums.eToppingsType.CHEESE, GameEnums.eAttributes.RAW, "Prefabs/Gameplay/Kitchen/Food/PizzaRelated/Toppings/Pizza_CheeseTopping"),
		new PizzaToppingData(GameEnums.eToppingsType.PEPPERONIS, GameEnums.eAttributes.RAW, "Prefabs/Gameplay/Kitchen/Food/PizzaRelated/Toppings/Pizza_pepperoniLayerRaw"),
		new PizzaToppingData(GameEnums.eToppingsType.GREEN_PEPPERS, GameEnums.eAttributes.RAW, "Prefabs/Gameplay/Kitchen/Food/PizzaRelated/Toppings/Pizza_GreenPeppersLayer"),

		new PizzaToppingData(GameEnums.eToppingsType.TOMATO_SAUCE, GameEnums.eAttributes.COOKED, "Prefabs/Gameplay/Kitchen/Food/PizzaRelated/Toppings/Pizza_TomatoSauceToppingCooked"),
		new PizzaToppingData(GameEnums.eToppingsType.CHEESE, GameEnums.eAttributes.COOKED, "Prefabs/Gameplay/Kitchen/Food/PizzaRelated/Toppings/Pizza_CheeseToppingCooked"),
		new PizzaToppingData(GameEnums.eToppingsType.PEPPERONIS, GameEnums.eAttributes.COOKED, "Prefabs/Gameplay/Kitchen/Food/PizzaRelated/Toppings/Pizza_pepperoniLayerCooked"),
		new PizzaToppingData(GameEnums.eToppingsType.GREEN_PEPPERS, GameEnums.eAttributes.COOKED, "Prefabs/Gameplay/Kitchen/Food/PizzaRelated/Toppings/Pizza_GreenPeppersLayerCooked"),

		new PizzaToppingData(GameEnums.eToppingsType.TOMATO_SAUCE, GameEnums.eAttributes.SLICED, "Prefabs/Gameplay/Kitchen/Food/PizzaRelated/Toppings/PizzaSlice_TomatoTopping"),
		new PizzaToppingData(GameEnums.eToppingsType.CHEESE, GameEnums.eAttributes.SLICED, "Prefabs/Gameplay/Kitchen/Food/PizzaRelated/Toppings/PizzaSlice_CheeseTopping"),
		new PizzaToppingData(GameEnums.eToppingsType.PEPPERONIS, GameEnums.eAttributes.SLICED, "Prefabs/Gameplay/Kitchen/Food/PizzaRelated/Toppings/PizzaSlice_PepperoniLayer"),
		new PizzaToppingData(GameEnums.eToppingsType.GREEN_PEPPERS, GameEnums.eAttributes.SLICED, "Prefabs/Gameplay/Kitchen/Food/PizzaRelated/Toppings/PizzaSlice_GreenPepperLayer"),
	};

	/// <summary>
	/// Save keys, one bool per topping; a key missing on load counts as false.
	/// </summary>
	private const string SAVE_TOPPING_CHEESE_KEY 	 = "SavedToppingCheese";
	private const string SAVE_TOPPING_SAUCE_KEY 	 = "SavedToppingSauce";
	private const string SAVE_TOPPING_PEPPERONI_KEY  = "SavedToppingPepperoni";
	private const string SAVE_TOPPING_GREENPEPPER_KEY = "SavedToppingGreenPepper";

	/// <summary>
	/// Holds only the most recently spawned topping; earlier ones stay under their anchors.
	/// </summary>
	private CakeTopping m_SpawnedTopping;
	private List<GameEnums.eToppingsType> m_AppliedToppings = new List<GameEnums.eToppingsType>();
	/// <summary>
	/// Filled by Load and applied in Initialize.
	/// </summary>
	private List<GameEnums.eToppingsType> m_LoadedToppings = new List<GameEnums.eToppingsType>();
	#endregion
	//------------------------------------------------------------------------/
	#region Base Methods
	public override Hashtable Save()
	{
		// All four types are written, true or false, so a save made here always has every key Load
		// looks for.
		Hashtable genericDataHashTable = new Hashtable();

		genericDataHashTable.Add(SAVE_TOPPING_SAUCE_KEY, m_AppliedToppings.Contains(GameEnums.eToppingsType.TOMATO_SAUCE));
		genericDataHashTable.Add(SAVE_TOPPING_CHEESE_KEY, m_AppliedToppings.Contains(GameEnums.eToppingsType.CHEESE));
		genericDataHashTable.Add(SAVE_TOPPING_PEPPERONI_KEY, m_AppliedToppings.Contains(GameEnums.eToppingsType.PEPPERONIS));
		genericDataHashTable.Add(SAVE_TOPPING_GREENPEPPER_KEY, m_AppliedToppings.Contains(GameEnums.eToppingsType.GREEN_PEPPERS));

		return genericDataHashTable;
	}

	public override void Load(Hashtable content)
	{
		base.Load(content);

		// Loaded toppings are appended in a fixed order (sauce, cheese, pepperoni, green pepper),
		// whatever order they were first applied in.
		if (content.ContainsKey(SAVE_TOPPING_SAUCE_KEY))
		{
			bool savedValue = SerializationHelper.DeSerializeBool(content[SAVE_TOPPING_SAUCE_KEY]);
			if (savedValue)
			{
				m_LoadedToppings.Add(GameEnums.eToppingsType.TOMATO_SAUCE);
			}
		}

		if (content.ContainsKey(SAVE_TOPPING_CHEESE_KEY))
		{
			bool savedValue = SerializationHelper.DeSerializeBool(content[SAVE_TOPPING_CHEESE_KEY]);
			if (savedValue)
			{
				m_LoadedToppings.Add(GameEnums.eToppingsType.CHEESE);
			}
		}

		if (content.ContainsKey(SAVE_TOPPING_PEPPERONI_KEY))
		{
			bool savedValue = SerializationHelper.DeSerializeBool(content[SAVE_TOPPING_PEPPERONI_KEY]);
			if (savedValue)
			{
				m_LoadedToppings.Add(GameEnums.eToppingsType.PEPPERONIS);
			}
		}

		if (content.ContainsKey(SAVE_TOPPING_GREENPEPPER_KEY))
		{
			bool savedValue = SerializationHelper.DeSerializeBool(content[SAVE_TOPPING_GREENPEPPER_KEY]);
			if (savedValue)
			{
				m_LoadedToppings.Add(GameEnums.eToppingsType.GREEN_PEPPERS);
			}
		}
	}

	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);

		// Spawns whatever Load collected; nothing else applies m_LoadedToppings.
		ApplyToppings(m_LoadedToppings);
	}

	public void ApplyTopping(GameEnums.eToppingsType toppingsType)
	{
		// A type already listed is ignored, so repeated calls neither duplicate the entry nor
		// spawn a second prefab.
		if (!m_AppliedToppings.Contains(toppingsType))
		{
			m_AppliedToppings.Add(toppingsType);

			// The crust state picks the prefab: for example, CHEESE on a COOKED crust loads the
			// cooked cheese row; if no row matches, the type stays listed with nothing spawned.
			PizzaToppingData pizzaToppingsData = FindToppingsData(toppingsType, PizzaState);
			if (pizzaToppingsData != null)
			{
				m_SpawnedTopping = Instantiate(Resources.Load<CakeTopping>(pizzaToppingsData.m_PrefabPath));
				Transform pizzaToppingAnchor = GetToppingAnchor(toppingsType);
				m_SpawnedTopping.transform.parent = pizzaToppingAnchor;

				// Reset position because might've been parented to something else
				m_SpawnedTopping.transform.localPosition = Vector3.zero;
				m_SpawnedTopping.transform.localEulerAngles = Vector3.zero;
				m_SpawnedTopping.transform.localScale = Vector3.one;

				// The topping's renderers and mesh filters join this component's lists, then
				// InitializeShadowData runs again with them included.
				m_Renderers.AddRange(m_SpawnedTopping.Renderers);
				m_MeshFilters.AddRange(m_SpawnedTopping.MeshFilters);

				InitializeShadowData();
			}
		}
	}

	public void ApplyToppings(List<GameEnums.eToppingsType> toppingsType)
	{
		// Applies the types in list order; ApplyTopping skips any already present.
		for (int i = 0; i < toppingsType.Count; i++)
		{
			ApplyTopping(toppingsType[i]);
		}
	}
	#endregion
	//------------------------------------------------------------------------/
	#region Support Methods
	private PizzaToppingData FindToppingsData(GameEnums.eToppingsType toppingType, GameEnums.eAttributes pizzaState)
	{
		// Linear scan returning the first row that matches both type and state, or null.
		for (int i = 0; i < PIZZA_TOPPINGS_INFOS.Count; i++)
		{
			PizzaToppingData toppingData = PIZZA_TOPPINGS_INFOS[i];
			if (toppingData.m_ToppingsType == toppingType && toppingData.m_PizzaState == pizzaState)
				return toppingData;
		}
		return null;
	}

	private Transform GetToppingAnchor(GameEnums.eToppingsType toppingData)
	{
		// Returns null for any type without an anchor, such as NONE.
		switch (toppingData)
		{
			case GameEnums.eToppingsType.CHEESE: return m_CheeseAnchor;
			case GameEnums.eToppingsType.TOMATO_SAUCE: return m_SauceAnchor;
			case GameEnums.eToppingsType.PEPPERONIS: return m_PepperoniAnchor;
			case GameEnums.eToppingsType.GREEN_PEPPERS: return m_GreenPepperAnchor;
		}

		return null;
	}
	#endregion
}
