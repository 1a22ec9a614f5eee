/*
 * Manages a drink container's stack of coloured liquid layers, plus an optional whipped cream
 * topping and attached sliced fruit. Layers come from an editor-set pool of LiquidContent objects;
 * Fill puts a new layer on top and, once the stack exceeds the pool size minus one, drains the
 * bottom layer at the same time. Layer fills and drains report back through callbacks, and
 * m_IsFilling stays set until both are done, blocking further fills and transformations. Load only
 * caches saved colours and fruit, and Initialize replays them, so Load must come first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LiquidContainerTransformationComponent : TransformationComponent
{
	//* Consts
	protected const float FILL_DURATION = 0.75f;
	/// <summary>
	/// Each layer drains for this divided by m_MaxLayerCount, so with a pool of four one layer
	/// takes 0.5 / 3, about 0.17 s.
	/// </summary>
	protected const float CONSUMPTION_DURATION = 0.5f;

	protected const string LIQUID_COLOR_SAVE_KEY = "LIQUID_COLOR_SAVE_KEY";
	protected const string HAS_WHIPPED_CREAM_SAVE_KEY = "HAS_WHIPPED_CREAM_SAVE_KEY";
	protected const string HAS_SLICED_FRUIT_SAVE_KEY = "HAS_SLICED_FRUIT_SAVE_KEY";

	// Sliced fruit prefab paths
	protected static readonly Dictionary<string, string> SLICED_FRUIT_DICTIONARY = new Dictionary<string, string>()
	{
		{ "LemonHalf", "Prefabs/Gameplay/Kitchen/Food/AttachableSlicedFruits/SlicedLemon" },
		{ "OrangeHalf", "Prefabs/Gameplay/Kitchen/Food/AttachableSlicedFruits/SlicedOrange" },
		{ "AppleHalf", "Prefabs/Gameplay/Kitchen/Food/AttachableSlicedFruits/SlicedApple" },
		{ "Strawberry", "Prefabs/Gameplay/Kitchen/Food/AttachableSlicedFruits/StrawberrySingle" },
	};

	//* Editor fields
	[SerializeField]
	protected List<LiquidContent> m_LiquidContentsPool = new List<LiquidContent>();
	/// <summary>
	/// When true, filling wipes existing stains and emptying the last layer adds stains in its
	/// colour.
	/// </summary>
	[SerializeField]
	protected bool m_CanHaveStains = true;
	[SerializeField]
	protected Transform m_WhippedCreamAnchor;
	[SerializeField][Header("Sliced Fruit")]
	protected Transform m_SlicedFruitAnchor;

	//* Privates & Protected
	protected StainGroupComponent m_StainGroupComponent;

	/// <summary>
	/// Active layers, bottom first; the last entry is the top layer, which carries the whipped
	/// cream anchor.
	/// </summary>
	protected List<LiquidContent> m_LiquidContents = new List<LiquidContent>();

	/// <summary>
	/// Kept index-aligned with m_LiquidContents: both lists gain entries at the end in Fill and
	/// lose the same index on removal.
	/// </summary>
	protected List<Renderer> m_LiquidRenderers = new List<Renderer>();

	/// <summary>
	/// Set by non-instant fills; cleared by the layer callbacks once neither the top fill nor the
	/// bottom drain is running, or directly by the consume methods.
	/// </summary>
	protected bool m_IsFilling = false;
	protected bool m_IsAddingTopLayer = false;
	protected bool m_IsRemovingBottomLayer = false;
	/// <summary>
	/// Pool size minus one, leaving a spare pooled layer for the one being drained while a new one
	/// fills.
	/// </summary>
	protected int m_MaxLayerCount;

	protected VisualBehaviourComponent m_VisualBehaviourComponent;
	private string m_AttachedSlicedFruitKey;
	private LiquidContainerAttachableVisual m_AttachedSlicedFruitVisual;

	private string m_SlicedFruitToCreate;

	//Saved datas
	protected List<Color> m_LoadedColor = new List<Color>();

	protected float m_CachedCustomConsumeAllDuration = -1f;

	public virtual bool IsEmpty
	{
		get { return m_LiquidContents.Count == 0; }
	}

	public List<Renderer> LiquidRenderers
	{
		get { return m_LiquidRenderers; }
	}

	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);

		//* Initialize all liquid content
		for (int i = 0; i < m_LiquidContentsPool.Count; i++)
		{
			m_LiquidContentsPool[i].Init();
		}

		m_MaxLayerCount = m_LiquidContentsPool.Count - 1;

		m_StainGroupComponent = InteractiveObject.GetInteractiveComponent<StainGroupComponent>();

		// Cached colours are refilled instantly in saved order, bottom first; instant fills leave
		// m_IsFilling unset, so the repeated calls are not blocked.
		if (m_LoadedColor.Count > 0)
		{
			for (int i = 0; i < m_LoadedColor.Count; i++)
			{
				Fill(m_LoadedColor[i], true);
			}
		}

		//* Get visual component on the containter
		m_VisualBehaviourComponent = m_InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
		// Fruit queued by Load is built only here because attaching needs
		// m_VisualBehaviourComponent, fetched just above.
		if (m_SlicedFruitToCreate != null)
		{
			CreateAndAttachSlicedFruit(m_SlicedFruitToCreate);

			m_SlicedFruitToCreate = null;
		}
	}

	public override void Reset()
	{
		base.Reset();


		// Forces every layer to finish draining and empties the lists before the topping, fruit
		// and pour sound are cleared.
		AutoCompleteConsumption();

		if (m_WhippedCreamAnchor != null)
		{
			m_WhippedCreamAnchor.gameObject.SetActive(false);
		}

		if (m_AttachedSlicedFruitVisual != null)
		{
			DestroyCurrentAttachedSlicedFruit();
		}

		//Stop looping SFX
		if (!AudioManager.IsInstanceNull && AudioManager.Instance.IsLooping3DSFXPlaying("LiquidPourSFX", gameObject))
		{
			AudioManager.Instance.StopLooping3DSFX("LiquidPourSFX", gameObject);
		}
	}

	public override Hashtable Save()
	{
		Hashtable save = base.Save();
		if (save == null)
		{
			save = new Hashtable();
		}

		Hashtable liquidContentList = new Hashtable();
		Hashtable saveColor = null;
		for (int i = 0; i < m_LiquidContents.Count; i++)
		{
			// Each colour is stored under its index as a string key, which Load reads back from 0
			// up to the count minus one.
			saveColor = SerializationHelper.SerializeColor(m_LiquidContents[i].LiquidColor, new Hashtable());
			liquidContentList.Add(i.ToString(), saveColor);
		}

		save.Add(LIQUID_COLOR_SAVE_KEY, liquidContentList);

		if (m_WhippedCreamAnchor != null)
		{
			save.Add(HAS_WHIPPED_CREAM_SAVE_KEY, m_WhippedCreamAnchor.gameObject.activeSelf);
		}

		// A fruit key is saved only while a fruit is attached, since destroying the fruit sets the
		// key to null.
		if (m_SlicedFruitAnchor != null && m_AttachedSlicedFruitKey != null)
		{
			save.Add(HAS_SLICED_FRUIT_SAVE_KEY, m_AttachedSlicedFruitKey);
		}

		return save;
	}

	public override void Load(Hashtable content)
	{
		base.Load(content);

		if (content.ContainsKey(LIQUID_COLOR_SAVE_KEY))
		{
			Hashtable liquidContentList = (Hashtable)content[LIQUID_COLOR_SAVE_KEY];

			// Layers are restored in their saved order, bottom layer first
			for (int i = 0; i < liquidContentList.Count; i++)
			{
				Hashtable colorHashtable = liquidContentList[i.ToString()] as Hashtable;
				if (colorHashtable != null)
				{
					m_LoadedColor.Add(SerializationHelper.DeSerializeColor(colorHashtable));
				}
			}
		}

		if (m_WhippedCreamAnchor != null)
		{
			if (content.Contains(HAS_WHIPPED_CREAM_SAVE_KEY))
			{
				m_WhippedCreamAnchor.gameObject.SetActive(SerializationHelper.DeSerializeBool(content[HAS_WHIPPED_CREAM_SAVE_KEY]));
			}
		}

		if (m_SlicedFruitAnchor != null)
		{
			if (content.ContainsKey(HAS_SLICED_FRUIT_SAVE_KEY))
			{
				// The key is kept even when the dictionary does not know it, in which case no
				// fruit prefab is queued.
				m_AttachedSlicedFruitKey = content[HAS_SLICED_FRUIT_SAVE_KEY].ToString();

				if(SLICED_FRUIT_DICTIONARY.ContainsKey(m_AttachedSlicedFruitKey))
				m_SlicedFruitToCreate = SLICED_FRUIT_DICTIONARY[m_AttachedSlicedFruitKey];
			}
		}
	}

	public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
	{
		if (!base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck) || m_IsFilling)
		{
			return false;
		}

		//Special Case For Liquid Container. If the source is empty or has multiple items it's not possible (can not pour while carrying a stack)
		if (otherTransformationComponent is LiquidContainerTransformationComponent)
		{
			int itemInOtherStack = 0;
			StackableComponent stackable = otherTransformationComponent.InteractiveObject.GetInteractiveComponent<StackableComponent>();
			if (stackable != null)
			{
				itemInOtherStack = stackable.GetAllItemsInStack(true).Count;
			}

			return !((LiquidContainerTransformationComponent)otherTransformationComponent).IsEmpty && itemInOtherStack <= 1;
		}
		else
		{
			return true;
		}
	}

	public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor)
	{
		base.ProcessTransformation(otherTransformationComponent, actionType, outputAnchor);

		//Hint for drag and drop for the first interaction
		if (actionType == GameEnums.eActionType.DROPPED_ON && !m_HintDone && m_HintDelayTime > 0)
	{
		// When a drop arrives while the hint is not done and its delay is positive, the method
		// returns after the base call, so nothing is poured or attached.
		return;
	}

		LiquidContainerTransformationComponent liquidContainer = otherTransformationComponent as LiquidContainerTransformationComponent;
		if (liquidContainer != null)
		{
			// The source's top colour becomes this container's new top layer, then the source
			// drains its own top layer.
			Fill(liquidContainer.GetLastLiquidContentColor());
			liquidContainer.Consume();
		}

		if (m_WhippedCreamAnchor != null && (InteractiveObjectHelper.IsAttributeContainedInList(otherTransformationComponent.InteractiveObject.Attributes, GameEnums.eAttributes.WHIPPED_CREAM)))
		{
			m_WhippedCreamAnchor.gameObject.SetActive(true);

			//Send custom parameters to be applied on the whole mixture
			m_InteractiveObject.SendCustomParameters(otherTransformationComponent.InteractiveObject.GetCustomParametersToPass());

			PlayGenericTransformationEffect(m_WhippedCreamAnchor);
		}

		if (m_SlicedFruitAnchor != null && (InteractiveObjectHelper.IsAttributeContainedInList(otherTransformationComponent.InteractiveObject.Attributes, GameEnums.eAttributes.LIQUID_CONTAINER_ATTACHABLE) && SLICED_FRUIT_DICTIONARY.ContainsKey(otherTransformationComponent.InteractiveObject.CachedFormattedName)))
		{
			// Fruit is attached only for names listed in SLICED_FRUIT_DICTIONARY, and the name is
			// kept as the save key.
			string prefabPath = SLICED_FRUIT_DICTIONARY[otherTransformationComponent.InteractiveObject.CachedFormattedName];

			CreateAndAttachSlicedFruit(prefabPath);
			m_AttachedSlicedFruitKey = otherTransformationComponent.InteractiveObject.CachedFormattedName;
		}
	}

	public virtual void Fill(Color color, bool instant = false)
	{
		// Ignored while a previous non-instant fill or drain is still running.
		if(m_IsFilling)
		{
			return;
		}

		if (!AudioManager.Instance.IsLooping3DSFXPlaying("LiquidPourSFX", this.gameObject) && AudioManager.Instance.CanPlayAudio())
		{
			AudioManager.Instance.TryPlay3DLoopingSFXUnderTransform(this.gameObject, AudioManager.eSfxType.SFX, this.transform, "BDH_Kitch_JuicePour_START", "BDH_Kitch_JuicePour_LOOP", "BDH_Kitch_JuicePour_END", "LiquidPourSFX", null);
		}

		if (m_CanHaveStains)
		{
			if (m_StainGroupComponent != null)
			{
				if (m_StainGroupComponent.LinkedStains.Count > 0)
				{
					m_StainGroupComponent.RemoveAllStains();
				}
			}
		}

		if (!instant)
		{
			m_IsFilling = true;
		}

		m_IsAddingTopLayer = true;
		LiquidContent newLiquidContent = GetNextAvailableLiquidContent();
		newLiquidContent.IsAvailable = false;
		// The new layer takes the whipped cream anchor and the previous top gives it up, so the
		// cream always sits on the top layer.
		newLiquidContent.SetWhippedCream(m_WhippedCreamAnchor);

		LiquidContent previousLiquidContent = GetLastLiquidContent();

		if (previousLiquidContent != null)
		{
			previousLiquidContent.SetWhippedCream(null);
			newLiquidContent.SetLiquidContentBelow(previousLiquidContent);
		}
		else
		{
			// The first layer sits at the container's origin; later layers are placed on the one
			// below.
			newLiquidContent.LiquidTransform.localPosition = Vector3.zero;
		}

		m_LiquidContents.Add(newLiquidContent);

		// Assigned with =, so any earlier fill callback on this pooled layer is replaced.
		newLiquidContent.m_OnFillCompleted = OnLayerFillCompleted;
		newLiquidContent.Fill(color, instant ? 0 : FILL_DURATION);
		m_LiquidRenderers.Add(newLiquidContent.LiquidRenderer);

		// With a pool of four the maximum is three, so adding a fourth layer starts the bottom one
		// draining over the same duration, leaving three.
		if (m_LiquidContents.Count > m_MaxLayerCount)
		{
			m_IsRemovingBottomLayer = true;
			m_LiquidContents[0].m_OnConsumptionComplete += OnLayerRemoved;
			m_LiquidContents[0].Consume(instant ? 0 : FILL_DURATION);
		}
	}

	public virtual void ConsumeAll(float customDuration = -1f)
	{
		m_IsFilling = false;

		if (m_LiquidContents.Count > 0)
		{
			m_CachedCustomConsumeAllDuration = customDuration;
			m_LiquidContents[0].m_OnConsumptionComplete += OnLayerConsumptionCompletedAll;
			// Drains from the bottom one layer at a time; OnLayerConsumptionCompletedAll removes
			// the layer and calls ConsumeAll again until the stack is empty. A custom 0.9 s with a
			// maximum of three gives 0.3 s per layer.
			m_LiquidContents[0].Consume((customDuration >= 0 ? customDuration : CONSUMPTION_DURATION) / m_MaxLayerCount);
			if (m_CanHaveStains)
			{
				if (m_StainGroupComponent != null)
				{
					// Stains are added only when the last remaining layer starts draining, in that
					// layer's colour.
					if(m_LiquidContents.Count == 1)
					m_StainGroupComponent.AddStains(m_LiquidContents[0].LiquidColor);
				}
			}
		}
		else if (m_WhippedCreamAnchor != null)
		{
			// Reached when the recursion finds no layers left, so the cream disappears after the
			// last layer drains.
			m_WhippedCreamAnchor.gameObject.SetActive(false);
		}

		// The fruit is removed on the first call, without waiting for the liquid to drain.
		if (m_AttachedSlicedFruitVisual != null)
		{
			DestroyCurrentAttachedSlicedFruit();
		}
	}

	public virtual void Consume()
	{
		m_IsFilling = false;

		if (m_LiquidContents.Count > 0)
		{
			GetLastLiquidContent().m_OnConsumptionComplete += OnLayerConsumptionCompleted;
			// Drains only the top layer; OnLayerConsumptionCompleted then hands the whipped cream
			// to the layer below.
			GetLastLiquidContent().Consume(CONSUMPTION_DURATION / m_MaxLayerCount);

			if (m_CanHaveStains)
			{
				if (m_StainGroupComponent != null)
				{
					if (m_LiquidContents.Count == 1)
						m_StainGroupComponent.AddStains(GetLastLiquidContent().LiquidColor);
				}
			}
		}
	}

	public virtual void AutoCompleteConsumption()
	{
		if (m_LiquidContents.Count > 0)
		{
			// The bottom layer's removal and ConsumeAll callbacks are unhooked so neither stays
			// attached to the pooled layer once the lists are cleared.
			m_LiquidContents[0].m_OnConsumptionComplete -= OnLayerConsumptionCompletedAll;
			m_LiquidContents[0].m_OnConsumptionComplete -= OnLayerRemoved;
		}

		for (int i = 0; i < m_LiquidContents.Count; i++)
		{
			m_LiquidContents[i].AutoCompleteConsumption();
		}
		m_LiquidContents.Clear();

		m_LiquidRenderers.Clear();

		m_IsFilling = false;
		m_IsAddingTopLayer = false;
		m_IsRemovingBottomLayer = false;
	}

	public virtual Color GetLastLiquidContentColor()
	{
		if (m_LiquidContents.Count == 0)
			return Color.black;

		return m_LiquidContents[m_LiquidContents.Count - 1].LiquidColor;
	}

	protected void OnLayerFillCompleted()
	{
		m_IsAddingTopLayer = false;
		// The pour counts as finished only when any bottom-layer drain has also completed;
		// OnLayerRemoved makes the mirror check.
		if (!m_IsRemovingBottomLayer)
		{
			m_IsFilling = false;
		}

		if (!AudioManager.IsInstanceNull && AudioManager.Instance.IsLooping3DSFXPlaying("LiquidPourSFX", gameObject))
		{
			AudioManager.Instance.StopLooping3DSFX("LiquidPourSFX", gameObject);
		}
	}

	protected void OnLayerRemoved()
	{
		m_IsRemovingBottomLayer = false;
		if (!m_IsAddingTopLayer)
		{
			m_IsFilling = false;
		}

		m_LiquidContents[0].m_OnConsumptionComplete -= OnLayerRemoved;
		// The drained layer goes back to the pool, and the next one up is reset as the new bottom.
		m_LiquidContents[0].IsAvailable = true;
		m_LiquidRenderers.RemoveAt(0);
		m_LiquidContents.RemoveAt(0);

		if (m_LiquidContents.Count > 0)
		{
			m_LiquidContents[0].SetAsBottomLayer();
		}
		else if (m_WhippedCreamAnchor != null)
		{
			m_WhippedCreamAnchor.gameObject.SetActive(false);
		}
	}

	protected void OnTopLayerRemoved()
	{
		m_IsRemovingBottomLayer = false;
		if (!m_IsAddingTopLayer)
		{
			m_IsFilling = false;
		}

		GetLastLiquidContent().m_OnConsumptionComplete -= OnLayerRemoved;
		GetLastLiquidContent().IsAvailable = true;
		// The removed top layer returns to the pool reset as a bottom layer without cream, and the
		// new top layer then takes the cream.
		GetLastLiquidContent().SetAsBottomLayer();
		GetLastLiquidContent().SetWhippedCream(null);
		m_LiquidRenderers.RemoveAt(m_LiquidRenderers.Count - 1);
		m_LiquidContents.RemoveAt(m_LiquidContents.Count - 1);

		if (GetLastLiquidContent() != null)
		{
			GetLastLiquidContent().SetWhippedCream(m_WhippedCreamAnchor);
		}

		if (m_LiquidContents.Count <= 0)
		{
			if (m_WhippedCreamAnchor != null)
			{
				m_WhippedCreamAnchor.gameObject.SetActive(false);
			}
		}
	}

	protected void OnLayerConsumptionCompletedAll()
	{
		// Unhooked before OnLayerRemoved shifts the list, because index 0 then points at a
		// different layer.
		m_LiquidContents[0].m_OnConsumptionComplete -= OnLayerConsumptionCompletedAll;
		OnLayerRemoved();
		ConsumeAll(m_CachedCustomConsumeAllDuration);
	}

	protected void OnLayerConsumptionCompleted()
	{
		// Unhooked while the layer is still last in the list, before OnTopLayerRemoved removes it.
		GetLastLiquidContent().m_OnConsumptionComplete -= OnLayerConsumptionCompleted;
		OnTopLayerRemoved();
	}

	protected LiquidContent GetNextAvailableLiquidContent()
	{
		for (int i = 0; i < m_LiquidContentsPool.Count; i++)
		{
			if (m_LiquidContentsPool[i].IsAvailable)
			{
				return m_LiquidContentsPool[i];
			}
		}

		return null;
	}

	protected LiquidContent GetLastLiquidContent()
	{
		if (m_LiquidContents.Count == 0)
		{
			return null;
		}

		return m_LiquidContents[m_LiquidContents.Count - 1];
	}

	private void CreateAndAttachSlicedFruit(string path)
	{
		// Any existing fruit is destroyed first, so at most one is attached.
		if (m_AttachedSlicedFruitVisual != null)
		{
			DestroyCurrentAttachedSlicedFruit();
		}

		LiquidContainerAttachableVisual prefab =  Resources.Load<LiquidContainerAttachableVisual>(path);
		LiquidContainerAttachableVisual attachedSlicedFruit = Instantiate(prefab);
		m_AttachedSlicedFruitVisual = attachedSlicedFruit;

		attachedSlicedFruit.transform.parent = m_SlicedFruitAnchor;
		attachedSlicedFruit.transform.localPosition = Vector3.zero;
		attachedSlicedFruit.transform.localRotation = Quaternion.identity;

		// The fruit's mesh filter and renderer are registered with the container's visual
		// component, and DestroyCurrentAttachedSlicedFruit unregisters them before destroying the
		// object.
		m_VisualBehaviourComponent.AddMeshFilter(attachedSlicedFruit.MeshFilter);
		m_VisualBehaviourComponent.AddMeshRenderer(attachedSlicedFruit.MeshRenderer);

		PlayGenericTransformationEffect(m_SlicedFruitAnchor);
	}

	private void DestroyCurrentAttachedSlicedFruit()
	{
		if (m_AttachedSlicedFruitVisual != null && m_VisualBehaviourComponent != null)
		{
			m_VisualBehaviourComponent.RemoveMeshFilter(m_AttachedSlicedFruitVisual.MeshFilter);
			m_VisualBehaviourComponent.RemoveMeshRenderer(m_AttachedSlicedFruitVisual.MeshRenderer);
			Destroy(m_AttachedSlicedFruitVisual.gameObject);

			m_AttachedSlicedFruitVisual = null;
			m_AttachedSlicedFruitKey = null;
		}
	}
}
