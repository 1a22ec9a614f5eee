/*
 * Keeps a cooking container's stacked children in step with a list of recipe ingredients and with
 * per-anchor state. StackChild and UnStackChild wrap the base stacking. After a child lands on an
 * ingredient anchor, several dictionaries keyed by the child record its anchor index, its recipe
 * item and its original collider box. When items stack inside the cooking interface, a tray icon
 * instance is recorded as well. Unstacking reads and clears the same entries, so they are added
 * and removed as pairs. GetFreeAnchorIndex picks free slots and leaves the last one or two anchors
 * out of the search, and Start finds the final-product anchor's index. The transfer methods move
 * children between two containers by unstacking them here and restacking them on the target at the
 * same anchor index.
 */
using System;
using System.Collections.Generic;
using TelraTia.Extensions;
using UnityEngine;

public class CookingAnchorGroupStackableComponent : AnchorGroupStackableComponent
{
	/// <summary>
	/// Uniform scale written back when a child is reset to its initial size, or when it is pushed
	/// out of an occupied slot.
	/// </summary>
	private static readonly Vector3 ORIGINAL_SCALE = Vector3.one;

	/// <summary>
	/// Anchor count at which IngredientsAnchorCheck may leave the last anchor out of the ingredient
	/// range.
	/// </summary>
	private const int NUMBER_OF_ANCHORS_FOR_DRAGGABLE_OBJECTS = 4;

	/// <summary>
	/// Factor applied to the interface's visual scale while a dragged item hovers over this
	/// container.
	/// </summary>
	private const float ON_DRAG_SCALE_MULTIPLIER = 0.5f;
	
	/// <summary>
	/// Number of trailing anchors GetFreeAnchorIndex skips by default; for example, with 5 anchors
	/// only indices 0 to 2 are searched.
	/// </summary>
	private const int DEFAULT_UNUSED_ANCHORS = 2;
	
	/// <summary>
	/// Trailing anchors skipped for containers named in the list below, and in the four-anchor case
	/// of IngredientsAnchorCheck; its value 1 is also the numerator in
	/// ModifyItemInteractableCollider.
	/// </summary>
	private const int ONE_UNUSED_ANCHORS = 1;
	
	private const float ZERO = 0.0f;
		
	/// <summary>
	/// Formatted names of containers that reserve only one trailing anchor instead of two, compared
	/// against the owning object's CachedFormattedName.
	/// </summary>
	private static readonly List<string> COOKING_CONTAINER_WITH_ONE_UNUSED_ANCHOR =

		new List<string>()
		{
			"Mixer",
		}
		;
		
	//--------------------------------------------------
	// Variables
	//--------------------------------------------------
	//
	[SerializeField, Header("Cooking Interface Properties")]
	protected bool m_AnchorStackInsideCookingInterface;
	
	/// <summary>
	/// When set, hovering a dragged item shrinks it to half the interface scale, and ending the
	/// hover puts it back to unit scale.
	/// </summary>
	[SerializeField]
	protected bool m_ResizeObjectOnDragOver;

	/// <summary>
	/// Per-anchor parents for tray icons, indexed by the same anchor index as m_Anchors and
	/// m_IngredientsAnchorBounds, so the three lists must line up.
	/// </summary>
	[SerializeField]
	protected List<Transform> m_ItemIconAnchors = new List<Transform>();

	/// <summary>
	/// Per-anchor boxes. Each box's largest side sets the fitted size of items and icons, and its
	/// center and size replace a child's interactable collider while the child is stacked.
	/// </summary>
	[SerializeField]
	protected List<BoxCollider> m_IngredientsAnchorBounds;

    /// <summary>
    /// Position a replaced ingredient is moved to; TryReplaceIngredient reads it from the cooking
    /// tool's component, not from this one.
    /// </summary>
    [SerializeField]
    protected Transform m_ReplacedItemAnchor;

	/// <summary>
	/// Set only by LinkCookingInterfaceToStackableComponent. Several paths check it for null, but
	/// MovedToStackableAnchor and drag resizing use it directly.
	/// </summary>
	protected CookingInterfaceComponent m_CookingInterfaceComponent;

    /// <summary>
    /// Start records this transform's position in m_Anchors as m_FinalProductAnchorIndex.
    /// </summary>
    [SerializeField, Header("Cooking Container Properties")]
	protected Transform m_FinalProductAnchor;
	
    [SerializeField]
    protected Transform m_FinalProductSideAnchor;

    [SerializeField]
	protected Transform m_CookingToolAnchor;

	private Action m_OnStackChild;

	private bool m_IsLegacyCooking;
	
	private bool m_IsResultObject;
	
	/// <summary>
	/// Set on the receiving container during TransferIngredientsTo, so its StackChild neither
	/// replaces an occupied ingredient nor picks its own free anchor.
	/// </summary>
	private bool m_IgnoreReplacingItemOnTransfer;
	
	/// <summary>
	/// Maps each child to the anchor index it sits on; its values are what GetFreeAnchorIndex
	/// treats as occupied.
	/// </summary>
	private Dictionary<StackableComponent, int> m_StackToAnchorIndexDictionary = new Dictionary<StackableComponent, int>();

	/// <summary>
	/// Maps an anchor index to the recipe item created for the child on it, so removal can find
	/// that exact instance in m_RecipeItems.
	/// </summary>
	private Dictionary<int, RecipeItem> m_AnchorIndexToRecipeItemDictionary = new Dictionary<int, RecipeItem>();
	
	/// <summary>
	/// Tray icon instance created for each child while items stack inside the cooking interface;
	/// TryDestroyItemIcon destroys it on unstack.
	/// </summary>
	private Dictionary<StackableComponent, ItemDataHolder> m_StackToItemDataHolderDictionary = new Dictionary<StackableComponent, ItemDataHolder>(); 

	/// <summary>
	/// Interactable collider center as it was before the slot box overwrote it;
	/// ReinitializeItemInteractableCollider restores it and removes the entry.
	/// </summary>
	private Dictionary<InteractiveObject, Vector3> m_InteractiveObjectToBoxColliderCenterDictionary = new Dictionary<InteractiveObject, Vector3>();

	private Dictionary<InteractiveObject, Vector3> m_InteractiveObjectToBoxColliderSizeDictionary = new Dictionary<InteractiveObject, Vector3>();
	
	/// <summary>
	/// One entry per child on an ingredient anchor, in stacking order; RecipeItems hands out this
	/// live list itself.
	/// </summary>
	private List<RecipeItem> m_RecipeItems = new List<RecipeItem>();

	/// <summary>
	/// Stays -2 if no anchor equals m_FinalProductAnchor, so it then matches neither a real index
	/// nor the -1 used for "no forced anchor".
	/// </summary>
	private int m_FinalProductAnchorIndex = -2;
	//-----------------------------------------------------
	// Implement Abstract members
	//-----------------------------------------------------
	#region Public Events
	//
	public event Action OnStackChild
	{
		// Removing the handler before adding it means repeated subscriptions still register it
		// once.
		add
		{
			m_OnStackChild -= value;
			m_OnStackChild += value;
		}

		remove
		{
			m_OnStackChild -= value;
		}
	}
	#endregion
	
	//--------------------------------------------------
	// Public API
	//--------------------------------------------------
	#region Getter Setter Methods
	//
	public List<RecipeItem> RecipeItems
	{
		get
		{
			return m_RecipeItems;
		}
	}

	public int FinalProductAnchorIndex
	{
		get
		{
			return m_FinalProductAnchorIndex;
		}
	}
	
	/// <summary>
	/// When true, StackChild does not raise OnStackChild.
	/// </summary>
	public bool IsLegacyCooking
	{
		get
		{
			return m_IsLegacyCooking;
		}

		set
		{
			m_IsLegacyCooking = value;
		}
	}

	public bool IgnoreReplacingItemOnTransfer
	{
		get
		{
			return m_IgnoreReplacingItemOnTransfer;
		}

		set
		{
			m_IgnoreReplacingItemOnTransfer = value;
		}
	}

    public Transform ReplacedItemAnchor
    {
        get
        {
            return m_ReplacedItemAnchor;
        }
    }
	/// <summary>
	/// The setter replaces the list that ResizeObject, LoadInterfaceTrayItemVisual and
	/// ModifyItemInteractableCollider index by anchor index.
	/// </summary>
	public List<BoxCollider> IngredientsAnchorBounds
	{
		get
		{
			return m_IngredientsAnchorBounds;
		}

		set
		{
			m_IngredientsAnchorBounds = value;
		}
	}
	
	public Transform FinalProductSideAnchor
	{
		get
		{
			return m_FinalProductSideAnchor;
		}
	}
	
	public Transform CookingToolAnchor
	{
		get
		{
			return m_CookingToolAnchor;
		}
	}
	#endregion

	//--------------------------------------------------
	// Overrides
	//--------------------------------------------------
	//
	protected override void OnDestroy()
	{
		// The dictionaries are nulled after clearing, so any later StackChild or UnStackChild on
		// this component would reach a null dictionary. m_RecipeItems is only cleared, so a list
		// obtained through RecipeItems becomes empty.
		base.OnDestroy();

		m_StackToAnchorIndexDictionary.Clear();
		m_StackToAnchorIndexDictionary = null;
		
		m_AnchorIndexToRecipeItemDictionary.Clear();
		m_AnchorIndexToRecipeItemDictionary = null;

		m_StackToItemDataHolderDictionary.Clear();
		m_StackToItemDataHolderDictionary = null;

		m_InteractiveObjectToBoxColliderCenterDictionary.Clear();
		m_InteractiveObjectToBoxColliderCenterDictionary = null;
		
		m_InteractiveObjectToBoxColliderSizeDictionary.Clear();
		m_InteractiveObjectToBoxColliderSizeDictionary = null;
		
		m_RecipeItems.Clear();
		
		m_OnStackChild = null;
	}

	protected override void Start()
	{
		base.Start();
	
		// If m_FinalProductAnchor appears more than once, the last match is kept; if it is absent,
		// the index stays -2.
		for (var i = 0; i < m_Anchors.Count; i++)
		{
			if (m_Anchors[i] == m_FinalProductAnchor)
			{
				m_FinalProductAnchorIndex = i;
			}
		}
	}
	//--------------------------------------------------
	// Stack Function
	//--------------------------------------------------
	//
	public override bool StackChild(StackableComponent newStackableComponent, bool snapChild = false, float customDuration = 0.0f, int forcedAnchorIndex = -1, bool playSFX = true)
	{
		// During a transfer this block is skipped, so the caller's anchor index is kept as given.
		if (!m_IgnoreReplacingItemOnTransfer)
		{
			//Check if there is an ingredient to replace
			var isIngredientReplaced = TryReplaceIngredient(newStackableComponent);
			
			// Only food items that have no forced anchor and did not push out another ingredient
			// are steered to the lowest free ingredient slot, which is -1 when all are taken. For
			// example, with 5 anchors and slots 0 and 1 filled, forcedAnchorIndex becomes 2.
			if (!isIngredientReplaced && forcedAnchorIndex == -1 && InteractiveObjectHelper.HasAttribute(newStackableComponent.InteractiveObject, GameEnums.eAttributes.FOOD))
			{
				forcedAnchorIndex = GetFreeAnchorIndex();
			}
		}
		
		// An index past the last anchor, such as one carried over from a container with more
		// anchors, is swapped for a free slot before the base call.
		HandleResultToInterfaceIndex(ref forcedAnchorIndex);
		
		var returnStack = base.StackChild(newStackableComponent, snapChild, customDuration, forcedAnchorIndex, playSFX);

		if (returnStack)
		{
			// Only children placed on an ingredient anchor are recorded. The check reads the
			// child's transform parent, so it must come after base.StackChild has parented it.
			if (IngredientsAnchorCheck(newStackableComponent))
			{
				var newAnchorIndex = -1;

				// Starts at -1 and stays -1 if the child's parent matches no anchor.
				AddRecipeItemToDictionaries(newStackableComponent, ref newAnchorIndex);		

				ChangeVisualContainerLayer(newStackableComponent);

				// Inside the interface, the real object is reset to unit scale and hidden, and a
				// tray icon stands in for it at that anchor's icon position; otherwise every
				// recorded child is refitted to its slot.
				if (m_AnchorStackInsideCookingInterface && newAnchorIndex >= 0)
				{
					ResizeObject(newStackableComponent, 0, true);
					
					EnableInteractiveObjectVisual(false, newStackableComponent);

					LoadInterfaceTrayItemVisual(newStackableComponent, m_IngredientsAnchorBounds[newAnchorIndex], m_ItemIconAnchors[newAnchorIndex]);
				}
				else
				{
					ResizeToFitBounds();
				}
				
				// Saves the child's collider box and copies the slot's box onto it, so its hit
				// area matches the slot.
				ModifyItemInteractableCollider(newStackableComponent.InteractiveObject, m_IngredientsAnchorBounds[newAnchorIndex]);

				// OnStackChild fires only in the non-legacy flow, only while the linked interface
				// is closed, and not when the child was aimed at the final-product anchor.
				if (!m_IsLegacyCooking && m_OnStackChild != null && m_CookingInterfaceComponent != null &&
				    !m_CookingInterfaceComponent.IsEnabled && forcedAnchorIndex != m_FinalProductAnchorIndex)
				{
					m_OnStackChild();
				}
				
				// Stacked ingredients stop accepting items and ignore every transformation until
				// UnStackChild sets both flags back.
				newStackableComponent.IsReceivingItems = false;
				
				var TransformationComponent = newStackableComponent.InteractiveObject.GetInteractiveComponent<TransformationComponent>();
				
				if (TransformationComponent != null)
				{
					TransformationComponent.IsIgnoringAllTransformation = true;
				}
			}
		}
		
		return returnStack;
	}

	//--------------------------------------------------
	// UnStack Function
	//--------------------------------------------------
	//
	public override bool UnStackChild(StackableComponent targetStackableComponent, bool force = false)
	{		
		// Cleanup runs only if the base unstack succeeded, and undoes what StackChild applied:
		// recipe entries, layer, visual or size, collider box, and the two flags.
		var returnStack = base.UnStackChild(targetStackableComponent, force);
		
		if (returnStack)
		{
			RemoveRecipeItemFromListAndDictionaries(targetStackableComponent);

			ChangeVisualContainerLayer(targetStackableComponent);
			
			if (m_AnchorStackInsideCookingInterface)
			{
				EnableInteractiveObjectVisual(true, targetStackableComponent);

				TryDestroyItemIcon(targetStackableComponent);
			}
			else
			{
				ResizeToFitBounds();
			}
			
			// Restores the box only if one was saved for this object, so children that never
			// reached an ingredient anchor keep their collider.
			ReinitializeItemInteractableCollider(targetStackableComponent.InteractiveObject);

			targetStackableComponent.IsReceivingItems = true;
			
			var TransformationComponent = targetStackableComponent.InteractiveObject.GetInteractiveComponent<TransformationComponent>();
				
			if (TransformationComponent != null)
			{
				TransformationComponent.IsIgnoringAllTransformation = false;
			}
		}
		
        return returnStack;
	}

	public void TransferIngredientsTo(CookingAnchorGroupStackableComponent toStack)
	{
		// Iterating a copy keeps the loop stable if unstacking alters m_ChildStackableComponents.
		var childrenOfStack = m_ChildStackableComponents;

		var copyListOfStack = new List<StackableComponent>();
		
		copyListOfStack.AddRange(childrenOfStack);
		
		// The flag on the target stops its StackChild from replacing ingredients or choosing its
		// own free slot, so each child keeps its anchor index; the flag is cleared after the loop.
		toStack.IgnoreReplacingItemOnTransfer = true;
		
		for (var i = 0; i < copyListOfStack.Count; i++)
		{
			if (copyListOfStack[i] != null && m_StackToAnchorIndexDictionary.ContainsKey(copyListOfStack[i]))
			{
				// The index has to be read before UnStackChild, which removes this dictionary
				// entry.
				var anchorIndex = m_StackToAnchorIndexDictionary[copyListOfStack[i]];
				
				UnStackChild(copyListOfStack[i]);
				
				// The target picks a free slot instead when the index is already taken there or
				// lies past its anchors; for example, index 3 on a target with 3 anchors becomes
				// the target's first free slot.
				toStack.HandleResultToInterfaceIndex(ref anchorIndex, toStack.m_StackToAnchorIndexDictionary.ContainsValue(anchorIndex));

				toStack.StackChild(copyListOfStack[i], true, forcedAnchorIndex: anchorIndex);
			}
		}

		toStack.IgnoreReplacingItemOnTransfer = false;
		
		// The receiving flag moves from this container to the target.
		m_IsReceivingItem = false;
		toStack.m_IsReceivingItem = true;
	}

	public void TransferRecipeResultToTool(CookingAnchorGroupStackableComponent toStack, StackableComponent resultStackable)
	{
		// Uses this container's final-product index on the target; the target's StackChild swaps
		// it for a free slot if it lies beyond the target's anchor count.
		toStack.StackChild(resultStackable, true, forcedAnchorIndex: m_FinalProductAnchorIndex);
	}

	public void TransferRecipeResultToIngredientAnchor(StackableComponent childStackable)
	{
		// Acts only when the child is recorded at the final-product index; the child is then
		// restacked on the lowest free ingredient slot.
		if (m_FinalProductAnchorIndex <= m_Anchors.Count && m_StackToAnchorIndexDictionary.ContainsKey(childStackable) &&
		    m_StackToAnchorIndexDictionary[childStackable] == m_FinalProductAnchorIndex)
		{
			UnStackChild(childStackable);

			StackChild(childStackable, true, forcedAnchorIndex: GetFreeAnchorIndex());
		}
	}

	public void DestroyIngredientsOnAnchor()
	{
		// Walking backwards keeps the remaining indices valid if UnStackChild removes entries from
		// the child list.
		for (var i = m_ChildStackableComponents.Count - 1; i > -1; i--)
		{
			if (m_ChildStackableComponents[i] != null && m_StackToAnchorIndexDictionary.ContainsKey(m_ChildStackableComponents[i]))
			{
				// The reference is kept before unstacking, so destruction still reaches the object
				// after it leaves the child list.
				var InteractiveObject = m_ChildStackableComponents[i].InteractiveObject;
				
				UnStackChild(m_ChildStackableComponents[i]);
				
				InteractiveObject.DidPlayerInitiateDestruction = true;
				
				InteractiveObject.StartDestruction(true);
			}
		}
	}

	/// <summary>
	/// True only when the given child is among the children and its recorded anchor is the
	/// final-product transform.
	/// </summary>
	public bool IsStackableOnResultAnchor(StackableComponent childStackable)
	{
		for (var i = 0; i < m_ChildStackableComponents.Count; i++)
		{
			if (m_ChildStackableComponents[i] != null &&
			    m_ChildStackableComponents[i] == childStackable &&
			    m_StackToAnchorIndexDictionary.ContainsKey(m_ChildStackableComponents[i]) &&
			    m_Anchors[m_StackToAnchorIndexDictionary[m_ChildStackableComponents[i]]] == m_FinalProductAnchor)
			{
				return true;
			}
		}

		return false;
	}

	public void LinkCookingInterfaceToStackableComponent(CookingInterfaceComponent cookingInterfaceComponent)
	{
		m_CookingInterfaceComponent = cookingInterfaceComponent;
	}

	public override void PlayStackableHint(InteractiveObject receiverObject, InteractiveObject draggedObject)
	{
		base.PlayStackableHint(receiverObject, draggedObject);

		var stackableComponent = draggedObject.GetInteractiveComponent<StackableComponent>();
		
		if (stackableComponent != null && m_ResizeObjectOnDragOver)
		{
			ResizeObject(stackableComponent, onDragResizing: true);
		}
	}

	public override void StopStackableHint(InteractiveObject receiverObject, InteractiveObject draggedObject)
	{
		base.StopStackableHint(receiverObject, draggedObject);

		var stackableComponent = draggedObject.GetInteractiveComponent<StackableComponent>();
		
		if (stackableComponent != null && m_ResizeObjectOnDragOver)
		{
			ResizeObject(stackableComponent, resizeToInitialScale: true);
		}
	}
	
	public override void MovedToStackableAnchor(StackableComponent stackableComponent)
	{
		base.MovedToStackableAnchor(stackableComponent);

		if (!CookingInterfaceComponent.COOKING_UI_ENABLED)
		{
			//If the final anchor is occupied, restack the first child on the first anchor, otherwise start cooking if not started yet or done
			if (m_FinalProductAnchor.childCount > 0)
			{
				// Takes the first entry of ChildStackableComponents, whichever anchor it sits on,
				// and forces it onto anchor 0.
				var firstChild = ChildStackableComponents[0];

				UnStackChild(firstChild);

				StackChild(firstChild, true, forcedAnchorIndex: 0);
			}
			else if(!m_CookingInterfaceComponent.CookingProcessStarted || m_CookingInterfaceComponent.CookingProcessDone)
			{
				m_CookingInterfaceComponent.StartCooking();
			}
		}
	}
	
	/// <summary>
	/// Always reports an anchor as available; the choice of slot is left to StackChild and
	/// GetFreeAnchorIndex.
	/// </summary>
	protected override bool HasAvailableAnchor(InteractiveObject interactiveObject)
	{
		return true;
	}
	
	//--------------------------------------------------
	// Private Methods
	//--------------------------------------------------
	//
	private void ResizeToFitBounds()
	{
		// Refits each recorded child to the box of its own anchor; children without an entry keep
		// their scale.
		List<StackableComponent> childrenOfStack = m_ChildStackableComponents;

		for (var i = 0; i < childrenOfStack.Count; i++)
		{
			if (childrenOfStack[i] != null && m_StackToAnchorIndexDictionary.ContainsKey(childrenOfStack[i]))
			{
				var anchorIndex = m_StackToAnchorIndexDictionary[childrenOfStack[i]];

				ResizeObject(childrenOfStack[i], anchorIndex);
			}
		}
	}

	/// <summary>
	/// Has three modes. It resets to unit scale, or fits to the anchor box, or, while dragging,
	/// uses half the interface's visual scale. In fit mode the scale is the box's largest side
	/// divided by the collider's largest side; for example, a largest box side of 0.6 and a largest
	/// item side of 1.2 give 0.5.
	/// </summary>
	private void ResizeObject(StackableComponent stackableComponent, int anchorIndex = 0, bool resizeToInitialScale = false, bool onDragResizing = false)
	{
		if (!resizeToInitialScale)
		{
			float minScalar = 1f;
			if (!onDragResizing)
			{
				// Fit mode requires the item's collider to be a BoxCollider and reads its local
				// size.
				var item_size = ((BoxCollider)stackableComponent.InteractiveObject.Collider).size;
				var anchor_size = m_IngredientsAnchorBounds[anchorIndex].size;

				var itemMax = Mathf.Max(item_size.x, item_size.y, item_size.z);
				var anchorMax = Mathf.Max(anchor_size.x, anchor_size.y, anchor_size.z);

				minScalar = anchorMax / itemMax;
			}
			else
			{
				minScalar = m_CookingInterfaceComponent.InterfaceUpdatedVisualScale * ON_DRAG_SCALE_MULTIPLIER;
			}
		
			stackableComponent.InteractiveObject.SetLocalScale(new Vector3(minScalar, minScalar, minScalar));
		}
		else
		{
			stackableComponent.InteractiveObject.SetLocalScale(ORIGINAL_SCALE);
		}
	}

	/// <summary>
	/// Replaces the index with the lowest free slot when the index is past the last anchor or
	/// forceNewIndex is set; -1 and other in-range values pass through unchanged.
	/// </summary>
	private void HandleResultToInterfaceIndex(ref int anchorIndex, bool forceNewIndex = false)
	{
		if (anchorIndex >= m_Anchors.Count || forceNewIndex)
		{
			anchorIndex = GetFreeAnchorIndex();
		}
	}

	/// <summary>
	/// Moves the child's visual to the highlight hint layer while the interface is open and to the
	/// default layer otherwise; nothing happens without a linked interface.
	/// </summary>
	private void ChangeVisualContainerLayer(StackableComponent newStackableComponent)
	{
		if (m_CookingInterfaceComponent != null)
		{
			var layer = m_CookingInterfaceComponent.IsEnabled ? "HighlightHint" : "Default";
			
			var visualBehaviourComponent =
				newStackableComponent.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();

			if (visualBehaviourComponent != null)
			{
				var visualContainer = visualBehaviourComponent.VisualContainer;

				visualContainer.gameObject.ChangeLayersRecursively(layer);
			}
		}
	}

	/// <summary>
	/// Finds the anchor the child is parented to and records it in both dictionaries, stopping at
	/// the first match. Dictionary.Add throws on a key that is already present, so a child has to
	/// be unstacked before it is stacked again.
	/// </summary>
	private void AddRecipeItemToDictionaries(StackableComponent newStackableComponent, ref int anchorIndex)
	{
		for (var i = 0; i < m_Anchors.Count; i++)
		{
			if (m_Anchors[i] == newStackableComponent.InteractiveObject.transform.parent)
			{
				m_StackToAnchorIndexDictionary.Add(newStackableComponent, i);
				
				AddToRecipeItemDictionary(newStackableComponent, i);
				
				anchorIndex = i;
				
				break;
			}
		}
	}
	
	private void AddToRecipeItemDictionary(StackableComponent newStackableComponent, int anchorIndex)
	{
		// The recipe item is built from the child's formatted name and prefab path and is always
		// typed as an ingredient.
		var addedItem = new RecipeItem(newStackableComponent.InteractiveObject.CachedFormattedName,
			newStackableComponent.InteractiveObject.PrefabPath, RecipeItem.eType.Ingredient);
			
		m_RecipeItems.Add(addedItem);
		
		m_AnchorIndexToRecipeItemDictionary.Add(anchorIndex, addedItem);
	}

	/// <summary>
	/// Removes the recipe item through its anchor index, then removes the anchor entry; a missing
	/// or null recipe item still lets the anchor entry be removed.
	/// </summary>
	private void RemoveRecipeItemFromListAndDictionaries(StackableComponent stackableComponent)
	{
		if (m_StackToAnchorIndexDictionary.ContainsKey(stackableComponent))
		{
			var anchorIndex = m_StackToAnchorIndexDictionary[stackableComponent];
		
			if (m_AnchorIndexToRecipeItemDictionary.ContainsKey(anchorIndex))
			{
				var recipeItem = m_AnchorIndexToRecipeItemDictionary[anchorIndex];
		
				if (recipeItem != null)
				{
					m_RecipeItems.Remove(recipeItem);

					m_AnchorIndexToRecipeItemDictionary.Remove(anchorIndex);
				}
			}
			
			m_StackToAnchorIndexDictionary.Remove(stackableComponent);
		}
	}
	
	/// <summary>
	/// Tells whether the child's parent is an ingredient anchor. With exactly four anchors and
	/// items not stacked inside the interface, the last anchor is excluded, so anchors 0 to 3 give
	/// a range of 0 to 2. In every other case all anchors count, including the final-product one.
	/// </summary>
	private bool IngredientsAnchorCheck(StackableComponent stackableComponent)
	{
		var anchorCheck = false;

		int numberOfIteration;

		if (m_Anchors.Count == NUMBER_OF_ANCHORS_FOR_DRAGGABLE_OBJECTS)
		{
			numberOfIteration = m_AnchorStackInsideCookingInterface ? m_Anchors.Count : m_Anchors.Count - ONE_UNUSED_ANCHORS;
		}
		else
		{
			numberOfIteration = m_Anchors.Count;
		}
		
		for (var i = 0; i < numberOfIteration; i++)
		{
			if (stackableComponent.InteractiveObject.transform.parent == m_Anchors[i])
			{
				anchorCheck = true;

				break;
			}
		}

		return anchorCheck;
	}
	
	/// <summary>
	/// Returns the lowest index below the usable count that no child holds, or -1. For example, a
	/// container named "Mixer" with 4 anchors searches 0 to 2, while another container with 4
	/// anchors searches 0 to 1 and returns -1 once both are filled.
	/// </summary>
	protected int GetFreeAnchorIndex()
	{
		var occupiedIngredientsArray = new List<int>();

		int maxUtilisableAnchors;
		
		if (COOKING_CONTAINER_WITH_ONE_UNUSED_ANCHOR.Contains(m_InteractiveObject.CachedFormattedName))
		{
			maxUtilisableAnchors = m_Anchors.Count - ONE_UNUSED_ANCHORS;
		}
		else
		{
			maxUtilisableAnchors = m_Anchors.Count - DEFAULT_UNUSED_ANCHORS;
		}
		
		for (var i = 0; i < maxUtilisableAnchors; i++)
		{
			if (m_StackToAnchorIndexDictionary.ContainsValue(i))
			{
				occupiedIngredientsArray.Add(i);
			}
		}

		for (int i = 0; i < maxUtilisableAnchors; i++)
		{
			if (!occupiedIngredientsArray.Contains(i))
			{
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Replaces only when every ingredient slot is full and the dragged item's nearest anchor
	/// already holds a child. That child is unstacked, reset to unit scale, moved to the tool's
	/// replaced-item anchor and given a simulated vertical drag end. Returns true only when this
	/// completes; if no tool component is found, the child is still unstacked but false is
	/// returned.
	/// </summary>
	private bool TryReplaceIngredient(StackableComponent stackableComponent)
	{
		var closestAnchor = FindClosestAnchor(stackableComponent.transform.position, stackableComponent.InteractiveObject, true);
			
		if (closestAnchor != null && closestAnchor.childCount > 0)
		{
			var childrendStackable = GetAllChildrenStackable(true);
			
			for (var i = 0; i < childrendStackable.Count; i++)
			{
				if (childrendStackable[i].InteractiveObject.transform.parent == closestAnchor && GetFreeAnchorIndex() == -1)
				{
					var replacedStack = childrendStackable[i];

					if (replacedStack != null)
					{
						var replacedItem = replacedStack.InteractiveObject;
				
						UnStackChild(replacedStack);

						if (m_CookingInterfaceComponent != null)
						{
							var toolStack = m_CookingInterfaceComponent.ReferenceCookingTool.GetInteractiveComponent<CookingAnchorGroupStackableComponent>();
				
							if (toolStack != null)
							{
								replacedItem.SetLocalScale(ORIGINAL_SCALE);
								replacedItem.transform.position = toolStack.ReplacedItemAnchor.position;
								
								GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(replacedItem);
						
								return true;
							}	
						}
					}

					return false;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Loads an icon prefab from Resources at the recipe service's visual path for this item's
	/// name, and logs a warning if nothing is found. The copy has its gift and number visuals
	/// hidden, moves to the highlight layer, has its materials swapped and gets the interface
	/// render queue. It is then fitted to the slot box by the largest-side ratio and centered on
	/// the icon anchor.
	/// </summary>
	private void LoadInterfaceTrayItemVisual(StackableComponent newStackableComponent, BoxCollider iconContainerBounds, Transform iconAnchor)
	{
		if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.RecipeService != null &&
		    ApplicationServices.Instance.RecipeService.RecipeItems.ContainsKey(newStackableComponent.InteractiveObject.CachedFormattedName))
		{
			var visualPath = ApplicationServices.Instance.RecipeService.RecipeItems[newStackableComponent.InteractiveObject.CachedFormattedName].VisualPath;

			var itemHolder = Resources.Load<ItemDataHolder>(visualPath);

			if (itemHolder != null)
			{
				itemHolder = Instantiate(itemHolder);
				
				itemHolder.GiftVisual.gameObject.SetActive(false);
				
				itemHolder.NumberedSprite.gameObject.SetActive(false);
				
				itemHolder.gameObject.ChangeLayersRecursively("Highlight");
				
				var materialShaderSwapHelper = new MaterialShaderSwapHelper();

				materialShaderSwapHelper.SwapRendererMaterials(itemHolder.Renderers, 
					"Ralvovik/Custom3Lights/3LightsTray", 
					"TelraTia/Unlit Transparent");
				
				for (var i = 0; i < itemHolder.Renderers.Count; i++)
				{
					foreach (var material in itemHolder.Renderers[i].sharedMaterials)
					{
						material.renderQueue = GameConstants.RENDER_QUEUES.ITEM_IN_COOKING_INTERFACE;
					}
				}
				
				// Uses the world-space bounds of the holder's collider, while ResizeObject uses
				// the collider's local size.
				var item_size = itemHolder.BoxCollider.bounds.size;
				var anchor_size = iconContainerBounds.size;
				
				var itemMax = Mathf.Max(item_size.x, item_size.y, item_size.z);
				var anchorMax = Mathf.Max(anchor_size.x, anchor_size.y, anchor_size.z);

				var minScalar = anchorMax / itemMax;

				itemHolder.gameObject.transform.parent = iconAnchor;
				itemHolder.gameObject.transform.localScale = new Vector3(minScalar, minScalar, minScalar);
				itemHolder.gameObject.transform.localPosition = Vector3.zero;
				
				// Recorded so TryDestroyItemIcon can find and destroy the icon when the child is
				// unstacked.
				m_StackToItemDataHolderDictionary.Add(newStackableComponent, itemHolder);
			}
			else
			{
				Debug.LogWarning(visualPath + " does not exist");
			}
		}
	} 

	/// <summary>
	/// Shows or hides only the child's visual container; the object itself stays active and
	/// stacked.
	/// </summary>
	private void EnableInteractiveObjectVisual(bool isEnabled, StackableComponent stackableComponent)
	{
		var visualBehaviourComponent =
			stackableComponent.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();

		if (visualBehaviourComponent != null)
		{
			var visualContainer = visualBehaviourComponent.VisualContainer;

			visualContainer.gameObject.SetActive(isEnabled);
		}
	}
	
	private void TryDestroyItemIcon(StackableComponent stackableComponent)
	{
		if (m_StackToItemDataHolderDictionary.ContainsKey(stackableComponent))
		{
			var itemDataHolder = m_StackToItemDataHolderDictionary[stackableComponent];
			
			m_StackToItemDataHolderDictionary.Remove(stackableComponent);
				
			Destroy(itemDataHolder.gameObject);
		}
	}
	
	/// <summary>
	/// Saves the interactable collider's center and size before copying the slot box onto it. Add
	/// throws if a box is already saved for the item, so ReinitializeItemInteractableCollider must
	/// run between two calls for the same item.
	/// </summary>
	private void ModifyItemInteractableCollider(InteractiveObject item, BoxCollider slotBoxCollider)
	{
		var interactableComponent = item.GetInteractiveComponent<InteractableComponent>();
		
		if (interactableComponent != null)
		{
			var boxCollider = (interactableComponent.Collider as BoxCollider);
			
			m_InteractiveObjectToBoxColliderCenterDictionary.Add(item, boxCollider.center);
			m_InteractiveObjectToBoxColliderSizeDictionary.Add(item, boxCollider.size);
			
			boxCollider.center = slotBoxCollider.center;
			boxCollider.size = slotBoxCollider.size;
			
			if (!CookingInterfaceComponent.COOKING_UI_ENABLED)
			{
				// With the cooking UI disabled, the interactable is scaled by 1 divided by the
				// largest component of the normalized item scale; a uniform scale normalizes to
				// about 0.577 per axis, giving a factor of about 1.73.
				var maxScalar = Mathf.Max(item.transform.localScale.normalized.x, item.transform.localScale.normalized.y,
					item.transform.localScale.normalized.z);

				// Avoids dividing by zero for a zero scale, whose normalized vector is zero.
				if (Math.Abs(maxScalar) > ZERO)
				{
					maxScalar = ONE_UNUSED_ANCHORS / maxScalar;
					
					interactableComponent.gameObject.transform.localScale *= maxScalar;
				}
			}
		}
	}

	/// <summary>
	/// Restores the saved box only when both entries exist, then drops them. With the cooking UI
	/// disabled, the interactable's scale is set back to one rather than divided back.
	/// </summary>
	private void ReinitializeItemInteractableCollider(InteractiveObject item)
	{
		var interactableComponent = item.GetInteractiveComponent<InteractableComponent>();

		if (interactableComponent != null && 
		    m_InteractiveObjectToBoxColliderCenterDictionary.ContainsKey(item) &&
		    m_InteractiveObjectToBoxColliderSizeDictionary.ContainsKey(item))
		{
			var boxCollider = (interactableComponent.Collider as BoxCollider);
			
			boxCollider.center = m_InteractiveObjectToBoxColliderCenterDictionary[item];
			boxCollider.size = m_InteractiveObjectToBoxColliderSizeDictionary[item];
			
			m_InteractiveObjectToBoxColliderCenterDictionary.Remove(item);
			m_InteractiveObjectToBoxColliderSizeDictionary.Remove(item);
			
			if (!CookingInterfaceComponent.COOKING_UI_ENABLED)
			{
				interactableComponent.gameObject.transform.localScale = Vector3.one;
			}
		}
	}
}
