using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This is a visual behaviour exclusive to the cake when being in transformation process (and not when cooked already).
/// The goal of this component is to add toppings to the cake and to interact freely with the whipped cream and candles.
/// The cake comes in different levels (bottom, middle, top and slice), so the topping prefabs are re-added per level
/// into nested topping anchors held by this component.
/// </summary>
public class CakeVisualBehaviourComponent : VisualBehaviourComponent
{
	[Header("CakeVBC - Components")]
	[SerializeField] private Transform m_ToppingsAnchor;

	[SerializeField] private Transform m_WhippedCreamToppingsAnchor;

	[SerializeField] private Transform m_CandlesToppingsAnchor;

	// Current topping to be spawned [not whipped cream or candles]
	private CakeTopping m_SpawnedTopping;
	private CakeTopping m_WhippedCreamTopping;
	private CakeTopping m_CandlesTopping;

	/// <summary>
	/// Looked up by topping type and cake level; the first match wins, so a duplicate pair would
	/// never be reached and a missing pair spawns nothing.
	/// </summary>
	private static readonly List<CakeToppingData> CAKE_TOPPINGS_INFOS = new List<CakeToppingData>
	{
		new CakeToppingData(GameEnums.eToppingsType.APPLE, GameEnums.eCakeLevel.TOP, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/AppleTopTop"),
		new CakeToppingData(GameEnums.eToppingsType.APPLE, GameEnums.eCakeLevel.MIDDLE, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/AppleMiddleTop"),
		new CakeToppingData(GameEnums.eToppingsType.APPLE, GameEnums.eCakeLevel.BOTTOM, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/AppleBottomTop"),
		new CakeToppingData(GameEnums.eToppingsType.APPLE, GameEnums.eCakeLevel.SLICE, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/AppleCakeSlice"),

		new CakeToppingData(GameEnums.eToppingsType.BANANA, GameEnums.eCakeLevel.TOP, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/BananaTopTop"),
		new CakeToppingData(GameEnums.eToppingsType.BANANA, GameEnums.eCakeLevel.MIDDLE, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/BananaMiddleTop"),
		new CakeToppingData(GameEnums.eToppingsType.BANANA, GameEnums.eCakeLevel.BOTTOM, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/BananaBottomTop"),
		new CakeToppingData(GameEnums.eToppingsType.BANANA, GameEnums.eCakeLevel.SLICE, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/BananaCakeSlice"),

		new CakeToppingData(GameEnums.eToppingsType.ORANGE, GameEnums.eCakeLevel.TOP, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/OrangeTopTop"),
		new CakeToppingData(GameEnums.eToppingsType.ORANGE, GameEnums.eCakeLevel.MIDDLE, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/OrangeMiddleTop" ),
		new CakeToppingData(GameEnums.eToppingsType.ORANGE, GameEnums.eCakeLevel.BOTTOM, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/OrangeBottomTop"),
		new CakeToppingData(GameEnums.eToppingsType.ORANGE, GameEnums.eCakeLevel.SLICE, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/OrangeCakeSlice"),

		new CakeToppingData(GameEnums.eToppingsType.STRAWBERRIES, GameEnums.eCakeLevel.TOP, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/StrawberryTopTop"),
		new CakeToppingData(GameEnums.eToppingsType.STRAWBERRIES, GameEnums.eCakeLevel.MIDDLE, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/StrawberryMiddleTop"),
		new CakeToppingData(GameEnums.eToppingsType.STRAWBERRIES, GameEnums.eCakeLevel.BOTTOM, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/StrawberryBottomTop"),
		new CakeToppingData(GameEnums.eToppingsType.STRAWBERRIES, GameEnums.eCakeLevel.SLICE, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/StrawberryCakeSlice"),

		new CakeToppingData(GameEnums.eToppingsType.WHIPPED_CREAM, GameEnums.eCakeLevel.TOP, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/CakeLayer_Cream_TopTop"),
		new CakeToppingData(GameEnums.eToppingsType.WHIPPED_CREAM, GameEnums.eCakeLevel.MIDDLE, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/CakeLayer_Cream_SideMiddle"),
		new CakeToppingData(GameEnums.eToppingsType.WHIPPED_CREAM, GameEnums.eCakeLevel.BOTTOM, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/CakeLayer_Cream_SideBottom"),
		new CakeToppingData(GameEnums.eToppingsType.WHIPPED_CREAM, GameEnums.eCakeLevel.SLICE, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/CakeSliceLayer_Cream"),

		new CakeToppingData(GameEnums.eToppingsType.CANDLE, GameEnums.eCakeLevel.TOP, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/CakeLayer_Candle_Top"),
		new CakeToppingData(GameEnums.eToppingsType.CANDLE, GameEnums.eCakeLevel.MIDDLE, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/CakeLayer_Candle_Middle"),
		new CakeToppingData(GameEnums.eToppingsType.CANDLE, GameEnums.eCakeLevel.BOTTOM, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/CakeLayer_Candle_Bottom"),
		new CakeToppingData(GameEnums.eToppingsType.CANDLE, GameEnums.eCakeLevel.SLICE, "Prefabs/Gameplay/Kitchen/Food/CakeRelated/Toppings/Layouts/CakeSliceLayer_Candles"),
	};

	private GameEnums.eToppingsType m_CurrentToppingType;
	public GameEnums.eToppingsType CurrentToppingType { get { return m_CurrentToppingType; } }

	private bool m_HasWhippedCream;
	public bool HasWhippedCream { get { return m_HasWhippedCream; } }

	private bool m_HasCandles;
	public bool HasCandles { get { return m_HasCandles; } }



	// SAVE/LOAD
	private const string SAVE_TOPPING_TYPE_KEY = "SavedToppingType";
	private const string SAVE_WHIPPED_CREAM_KEY = "HasWhippedCream";
	private const string SAVE_CANDLES_KEY = "HasCandles";

	// COLOR OF WHIPPED CREAM
	private const string COLOR_SAVE_KEY = "WhippedCreamColorKey";
	private const string COLOR_PASS_KEY = "WhippedCreamColorPass";
	private GameEnums.eWhippedCreamColors m_WhippedCreamCachedColor;

	/// <summary>
	/// Anything without a CakeTransformationComponent is treated as a slice, so it gets the slice
	/// layouts.
	/// </summary>
	private GameEnums.eCakeLevel CakeLevel
	{
		get
		{
			CakeTransformationComponent cakeTransformationComponent = m_InteractiveObject.GetInteractiveComponent<CakeTransformationComponent>();
			if (cakeTransformationComponent != null)
			{
				return cakeTransformationComponent.CakeLevel;
			}
			return GameEnums.eCakeLevel.SLICE;
		}
	}

	public override System.Collections.Hashtable Save()
	{
		Hashtable visualBehaviourData = new Hashtable();
		visualBehaviourData.Add(SAVE_TOPPING_TYPE_KEY, m_CurrentToppingType.ToString());
		visualBehaviourData.Add(SAVE_WHIPPED_CREAM_KEY, m_HasWhippedCream);
		visualBehaviourData.Add(SAVE_CANDLES_KEY, m_HasCandles);
		// Stored as the int value, while Load reads it back through an int parse of its string
		// form, so the two must stay compatible.
		visualBehaviourData.Add(COLOR_SAVE_KEY, (int)m_WhippedCreamCachedColor);
		return visualBehaviourData;

	}
	public override void Load(System.Collections.Hashtable content)
	{
		base.Load(content);
		if (content.ContainsKey(SAVE_TOPPING_TYPE_KEY))
		{
			string visualBehaviourData = content[SAVE_TOPPING_TYPE_KEY].ToString();
			// Enum.Parse throws on a name that is not an eToppingsType member, so renaming a
			// member breaks older saves.
			m_CurrentToppingType = (GameEnums.eToppingsType)Enum.Parse(typeof(GameEnums.eToppingsType), visualBehaviourData);
		}

		if (content.ContainsKey(SAVE_WHIPPED_CREAM_KEY))
		{
			m_HasWhippedCream = SerializationHelper.DeSerializeBool(content[SAVE_WHIPPED_CREAM_KEY]);
		}

		if (content.ContainsKey(SAVE_CANDLES_KEY))
		{
			m_HasCandles = SerializationHelper.DeSerializeBool(content[SAVE_CANDLES_KEY]);
		}

		if (content.ContainsKey(COLOR_SAVE_KEY))
		{
			int colorIndex = 0;
			// A value that does not parse as an int leaves the cached colour unchanged instead of
			// failing the load.
			if (int.TryParse(content[COLOR_SAVE_KEY].ToString(), out colorIndex))
			{
				m_WhippedCreamCachedColor = (GameEnums.eWhippedCreamColors)Enum.Parse(typeof(GameEnums.eWhippedCreamColors), colorIndex.ToString());
			}
		}
	}

	// this method is called after pool state is recycled and object is loaded as it should be. the parameters dictionary should contain all the parameters needed to maintain the object configuration
	public override void LoadCustomParameters(Dictionary<string, object> parameters)
	{
		base.LoadCustomParameters(parameters);
		if (parameters != null)
		{
			if (parameters.ContainsKey(COLOR_PASS_KEY))
			{
				// This direct cast throws if the dictionary holds anything other than an
				// eWhippedCreamColors under this key.
				m_WhippedCreamCachedColor = (GameEnums.eWhippedCreamColors)parameters[COLOR_PASS_KEY];
			}
		}
	}

	public override void AddCustomParametersToPassToDictionary(Dictionary<string, object> previousData)
	{
		base.AddCustomParametersToPassToDictionary(previousData);
		if (previousData == null)
		{
			// This new dictionary is local to the method, so the colour added below never reaches
			// a caller that passed null.
			previousData = new Dictionary<string, object>();
		}

		// Add throws if the key is already present, so this must run at most once per dictionary.
		previousData.Add(COLOR_PASS_KEY, m_WhippedCreamCachedColor);
	}

	public override void Initialize(InteractiveObject interactiveObject)
	{
		// important, ties interactive object to VBC
		base.Initialize(interactiveObject);

		// just in case its being re-loaded after layering.
		ApplyTopping(CurrentToppingType);
		// Cream and candles are re-applied only from their flags, so Load must set the flags
		// before Initialize runs.
		if (m_HasWhippedCream)
			ApplyTopping(GameEnums.eToppingsType.WHIPPED_CREAM);
		if (m_HasCandles)
			ApplyTopping(GameEnums.eToppingsType.CANDLE);
	}

	public void ApplyTopping(GameEnums.eToppingsType toppingsType)
	{
		// Highlights are restored and their timer stopped before the renderer lists change, so no
		// highlight pass runs on renderers that are about to be destroyed.
		ReturnObjectHighlights();
		m_ReturnObjectHighlightsTimer.Stop();
		// Removal only clears the slot that matches this type, so fruit, cream and candles stay
		// independent and each can appear once.
		RemoveExisingToppings(toppingsType);

		if (toppingsType != GameEnums.eToppingsType.WHIPPED_CREAM && toppingsType != GameEnums.eToppingsType.CANDLE) // whipped cream has different udpate and highlight flow
			m_CurrentToppingType = toppingsType;

		CakeToppingData cakeToppingData = FindToppingsData(toppingsType, CakeLevel);

		// Apparently we're able to layer on top of the cake before the visual behavior system is even triggered, so we had to add this strange way
		// of assuring fresh references and material of the cream to update.
		Material whippedCreamCachedMaterial = GameServices.Instance.GameVFXService.GetMaterialFromColorEnum(m_WhippedCreamCachedColor);

		if (cakeToppingData != null)
		{
			if (toppingsType == GameEnums.eToppingsType.WHIPPED_CREAM)
			{
				m_WhippedCreamTopping = AddTopping(m_WhippedCreamToppingsAnchor, cakeToppingData);
				if (whippedCreamCachedMaterial != null)
				{
					// sharedMaterial swaps the material asset without creating a per-renderer
					// instance copy.
					for (int i = 0; i < m_WhippedCreamTopping.Renderers.Count; i++)
					{
						m_WhippedCreamTopping.Renderers[i].sharedMaterial = whippedCreamCachedMaterial;
					}
				}
				// The flag is set only when a layout exists for this level, so a missing entry
				// leaves the cake without cream after the next reload.
				m_HasWhippedCream = true;
			}
			else if (toppingsType == GameEnums.eToppingsType.CANDLE)
			{
				m_CandlesTopping = AddTopping(m_CandlesToppingsAnchor, cakeToppingData);
				m_HasCandles = true;
			}
			else
			{
				m_SpawnedTopping = AddTopping(m_ToppingsAnchor, cakeToppingData);
			}
		}
	}

	/// <summary>
	/// This is a linear scan of 20 entries: 5 topping types times 4 cake levels.
	/// </summary>
	private CakeToppingData FindToppingsData(GameEnums.eToppingsType toppingType, GameEnums.eCakeLevel cakeLevel)
	{
		CakeToppingData foundToppingDatum;
		for (int i = 0; i < CAKE_TOPPINGS_INFOS.Count; i++)
		{
			foundToppingDatum = CAKE_TOPPINGS_INFOS[i];
			if (foundToppingDatum.m_ToppingsType == toppingType && foundToppingDatum.m_CakeLevel == cakeLevel)
			{
				return foundToppingDatum;
			}
		}
		return null;
	}

	private void RemoveExisingToppings(GameEnums.eToppingsType toppingsType)
	{
		// cream topping is treated differently
		if (toppingsType == GameEnums.eToppingsType.WHIPPED_CREAM)
		{
			if (m_WhippedCreamTopping != null) // this will filter if necessary only, there can only be one cream at a time.
			{
				DestroyTopping(m_WhippedCreamTopping);
				m_WhippedCreamTopping = null;
				m_HasWhippedCream = false;
			}
		}
		else if (toppingsType == GameEnums.eToppingsType.CANDLE)
		{
			if (m_CandlesTopping != null) // this will filter if necessary only, there can only be one candles topping at a time.
			{
				DestroyTopping(m_CandlesTopping);
				m_CandlesTopping = null;
				m_HasCandles = false;
			}
		}
		else
		{
			if (m_SpawnedTopping != null) // this will filter if necessary only, there can only be one topping at a time.
			{
				DestroyTopping(m_SpawnedTopping);
				m_SpawnedTopping = null;

				// prevent toppings to show up after layering without intention
				m_CurrentToppingType = GameEnums.eToppingsType.NONE;
			}
		}
	}

	private CakeTopping AddTopping(Transform parent, CakeToppingData toppingData)
	{
		// This throws if the prefab path does not resolve to a CakeTopping, because the null from
		// Resources.Load reaches Instantiate.
		CakeTopping newTopping = GameObject.Instantiate(Resources.Load<CakeTopping>(toppingData.m_PrefabPath));
		newTopping.transform.parent = parent;
		newTopping.transform.localPosition = Vector3.zero;
		newTopping.transform.localEulerAngles = Vector3.zero;
		newTopping.transform.localScale = Vector3.one;

		// Topping renderers join the cake's own lists so highlighting and bounds cover them.
		// DestroyTopping must remove exactly these again.
		m_Renderers.AddRange(newTopping.Renderers);

		// meshesFilters are not necessary for the cake bounds - but this will guarantee full capture and highlight of the cake
		m_MeshFilters.AddRange(newTopping.MeshFilters);

		return newTopping;
	}

	private void DestroyTopping(CakeTopping topping)
	{
		if (topping != null)
		{
			for (int i = 0; i < topping.Renderers.Count; i++)
			{
				// Each renderer is removed from the lists before Destroy, so the lists never keep
				// destroyed references.
				m_Renderers.Remove(topping.Renderers[i]);
			}

			// meshesFilters are not necessary for the cake bounds - but this will guarantee full capture and highlight of the cake
			for (int i = 0; i < topping.MeshFilters.Count; i++)
			{
				m_MeshFilters.Remove(topping.MeshFilters[i]);
			}

			GameObject.Destroy(topping.gameObject);
		}
	}

	[Serializable]
	private class CakeToppingData
	{
		public GameEnums.eToppingsType m_ToppingsType;
		public GameEnums.eCakeLevel m_CakeLevel;
		public string m_PrefabPath;

		public CakeToppingData(GameEnums.eToppingsType toppingsType, GameEnums.eCakeLevel cakeLevel, string prefabPath)
		{
			m_ToppingsType = toppingsType;
			m_CakeLevel = cakeLevel;
			m_PrefabPath = prefabPath;

		}
	}
}
