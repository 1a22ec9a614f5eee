using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A ScrollDataItem specific for the Contextual Tray items
/// </summary>
public class ContextualTrayScrollDataItem : BDHScrollDataItem
{
	//The fixed size of the numbered icon in x and y. 0 is for the z axis as it is 2D
	private const float NUMBERED_ICON_FIXED_SIZE = 1f;
	private const float LOCK_ICON_FIXED_SIZE = 0.8f;
	private const float GIFT_ICON_FIXED_SIZE = 0.4f; //Need to change the newness icon model to adjust this
	private const float NUMBERED_ICON_LOCAL_OFFSET_X = -22f;
	private const float NUMBERED_ICON_LOCAL_OFFSET_Y = 22f;
	private const float NUMBERED_ICON_WORLD_OFFSET_Z = -250f; //We need to add an offset in the Z axis to this icon as it is already to close to the ItemCell
	private static readonly Vector3 LOCK_ICON_LOCAL_OFFSET = new Vector3(0f, 0.1f, 0f); //Need to change the newness icon model to adjust this
	private const float TETRIS_CELL_MULTIPLIER = 2f;

	/// <summary>
	/// 106 divided by 6 comes to 17.6667. That is one row gap, so a single cell plus a gap spans
	/// 107 + 17.6667 = 124.6667.
	/// </summary>
	private const float TETRIS_SPACE_BETWEEN_CELLS = 17.6667f; //106/6
	//The base size of a cell, resizing can ruin aspect ratio
	//Also a cell must have have the multiplier (see GetItemScale) applied to it
	private static readonly Vector3 DUAL_ITEM_COLLIDER_SIZE = new Vector3(75f, 75f, 1f) * TETRIS_CELL_MULTIPLIER;
	private static readonly Vector3 TETRIS_SINGLE_SHAPE = new Vector3(107f, 107f, 1f);
	/// <summary>
	/// Two 107 cells plus one 17.6667 gap make 231.6667. VERTICAL_TRIPLE is three cells plus two
	/// gaps, 356.3333.
	/// </summary>
	private static readonly Vector3 TETRIS_CUBE_SHAPE = new Vector3(231.6667f, 231.6667f, 1f);
	private static readonly Vector3 TETRIS_HORIZONTAL_DOUBLE_SHAPE = new Vector3(231.6667f, 107f, 1f);
	private static readonly Vector3 TETRIS_VERTICAL_DOUBLE_SHAPE = new Vector3(107f, 231.6667f, 1f);
	private static readonly Vector3 TETRIS_VERTICAL_TRIPLE_SHAPE = new Vector3(107f, 356.33334f, 1f);
	/// <summary>
	/// Each shape size is doubled by TETRIS_CELL_MULTIPLIER. SINGLE becomes 214 x 214 before
	/// GetItemScale is applied.
	/// </summary>
	private static readonly Dictionary<GameEnums.eTetrisStyleShape, Vector3> m_ShapeColliderSizeDictionary = new Dictionary<GameEnums.eTetrisStyleShape, Vector3>()
	{
		{ GameEnums.eTetrisStyleShape.SINGLE, TETRIS_SINGLE_SHAPE * TETRIS_CELL_MULTIPLIER },
		{ GameEnums.eTetrisStyleShape.CUBE, TETRIS_CUBE_SHAPE * TETRIS_CELL_MULTIPLIER },
		{ GameEnums.eTetrisStyleShape.HORIZONTAL_DOUBLE, TETRIS_HORIZONTAL_DOUBLE_SHAPE * TETRIS_CELL_MULTIPLIER },
		{ GameEnums.eTetrisStyleShape.VERTICAL_DOUBLE, TETRIS_VERTICAL_DOUBLE_SHAPE * TETRIS_CELL_MULTIPLIER },
		{ GameEnums.eTetrisStyleShape.VERTICAL_TRIPLE, TETRIS_VERTICAL_TRIPLE_SHAPE * TETRIS_CELL_MULTIPLIER }
	};
	//Used to get the prefab name to replicate the visual container
	private static readonly Dictionary<GameEnums.eTetrisStyleShape, string> m_ShapeToSpriteNameDictionary = new Dictionary<GameEnums.eTetrisStyleShape, string>()
	{
		{ GameEnums.eTetrisStyleShape.SINGLE, "Box1x1" },
		{ GameEnums.eTetrisStyleShape.CUBE, "Box4x4" },
		{ GameEnums.eTetrisStyleShape.HORIZONTAL_DOUBLE, "Box2x1" },
		{ GameEnums.eTetrisStyleShape.VERTICAL_DOUBLE, "Box_1x2" },
		{ GameEnums.eTetrisStyleShape.VERTICAL_TRIPLE, "Box_1x3" }
	};

	#region Public Members
	//Offsets
	public static readonly Vector3 DUAL_STYLE_FIRST_ITEM_OFFSET = new Vector3(-42.5f, 0f, 0f);
	public static readonly Vector3 DUAL_STYLE_SECOND_ITEM_OFFSET = new Vector3(42.5f, 0f, 0f);
	#endregion

	#region Protected Members
	//Scene references for the cells
	[SerializeField]
	protected Transform m_UpperLeftTetrisCell;
	[SerializeField]
	protected Transform m_UpperRightTetrisCell;
	[SerializeField]
	protected Transform m_MiddleLeftTetrisCell;
	[SerializeField]
	protected Transform m_MiddleRightTetrisCell;
	[SerializeField]
	protected Transform m_LowerLeftTetrisCell;
	[SerializeField]
	protected Transform m_LowerRightTetrisCell; 
	#endregion

	/// <summary>
	/// This is zero or negative and is set in CalculateTetrisColliderResize. It is read only when
	/// the row is later resized in TETRIS_STYLE.
	/// </summary>
	private float m_CachedTetrisColliderHeightResize = 0f;
	private GameObject m_RowContainer = null;
	private Dictionary<TetrisStyleGroupGenerator.eTetrisGroupPosition, Transform> m_TetrisToTransformDictionary;
	private GameEnums.eContextualTrayStyle m_CurrentTrayStyle;
	private bool m_IsAvailableToClone = true;
	public bool IsAvailableToClone
	{
		get
		{
			return m_IsAvailableToClone;
		}
	}
	public TabTrayData TabTrayData
	{
		get
		{
			return m_TrayData as TabTrayData;
		}
	}
	public GameEnums.eContextualTrayStyle CurrentTrayStyle
	{
		get
		{
			return m_CurrentTrayStyle;
		}
	}
	public GameObject RowContainer
	{
		get
		{
			return m_RowContainer;
		}
	}

	protected void OnDestroy()
	{
		TryClearItemDataHolderList(); //Always @first
		m_ItemDataHolders = null;

		TryCleanUpItemInfos();
		TryClearToBeDisplayedReference();
	}
	protected void Awake()
	{
		// This scales the row itself once on Awake. Offsets and sizes elsewhere multiply by the
		// same factor again in world terms.
		transform.localScale *= GetItemScale(1f, IPHONE_ICON_SCALE_UP);

		m_TetrisToTransformDictionary = new Dictionary<TetrisStyleGroupGenerator.eTetrisGroupPosition, Transform>()
		{
			{ TetrisStyleGroupGenerator.eTetrisGroupPosition.UPPER_LEFT, m_UpperLeftTetrisCell },
			{ TetrisStyleGroupGenerator.eTetrisGroupPosition.UPPER_RIGHT, m_UpperRightTetrisCell },
			{ TetrisStyleGroupGenerator.eTetrisGroupPosition.MIDDLE_LEFT, m_MiddleLeftTetrisCell },
			{ TetrisStyleGroupGenerator.eTetrisGroupPosition.MIDDLE_RIGHT, m_MiddleRightTetrisCell },
			{ TetrisStyleGroupGenerator.eTetrisGroupPosition.LOWER_LEFT, m_LowerLeftTetrisCell },
			{ TetrisStyleGroupGenerator.eTetrisGroupPosition.LOWER_RIGHT, m_LowerRightTetrisCell }
		};
	}

	public void InitializeSingleRow(Vector2 fixedColliderSize, TabTrayData trayData, WinnableObject itemID, ItemDataHolder genericDataHolder)
	{
		PreInitializeItem(trayData);
		m_ItemId = itemID.WinnableObjectName;

		InitializeSingleItem(m_ShapeColliderSizeDictionary[GameEnums.eTetrisStyleShape.SINGLE], trayData, itemID, genericDataHolder, Vector3.zero);

		m_CurrentTrayStyle = GameEnums.eContextualTrayStyle.SINGLE_ITEM_STYLE;
	}
	public void InitializeDualRow(Vector2 fixedColliderSize, TabTrayData trayData, WinnableObject itemID, ItemDataHolder genericDataHolder, WinnableObject secondRowItemID = null)
	{
		PreInitializeItem(trayData);
		m_ItemId = itemID.WinnableObjectName;

		// The pair's offsets of plus and minus 42.5 are scaled like the row. With no second item,
		// the first stays left of centre.
		InitializeSingleItem(DUAL_ITEM_COLLIDER_SIZE, trayData, itemID, genericDataHolder, GetItemScale(1f, IPHONE_ICON_SCALE_UP) * DUAL_STYLE_FIRST_ITEM_OFFSET);
		if (secondRowItemID != null)
		{
			InitializeSingleItem(DUAL_ITEM_COLLIDER_SIZE, trayData, secondRowItemID, genericDataHolder, GetItemScale(1f, IPHONE_ICON_SCALE_UP) * DUAL_STYLE_SECOND_ITEM_OFFSET);
		}

		m_CurrentTrayStyle = GameEnums.eContextualTrayStyle.DUAL_ITEM_STYLE;
	}
	public void InitializeTetrisStyleItem(TabTrayData trayData, List<ContextualTrayScrollItemController.WinnableDataHolderPair> dataPair, TetrisStyleGroupGenerator tetrisGroupGenerator, AlriLix itemVisualContainerResource)
	{
		PreInitializeItem(trayData);

		//Init all the visual container and data holders
		for (int i = 0; i < dataPair.Count; i++)
		{
			ItemDataHolder dataHolder = dataPair[i].ItemDataHolder;
			WinnableObject winnableObject = dataPair[i].WinnableObject;

			#region Setup Visual Container Position
			// Perform the Tetris fit 
			tetrisGroupGenerator.TryFitShape(dataHolder.TetrisShape);

			// Place the item in the right parent
			dataHolder.transform.parent = m_RowContainer.transform;

			//Place the item in the right scene location
			dataHolder.transform.position = GetTetrisItemPosition(tetrisGroupGenerator.PositionsChangedSinceLastFit);

			// The item is scaled against its shape's cell after being placed. The visual container
			// below is then scaled to match.
			float perfectFitSize = CalculateItemScale(m_ShapeColliderSizeDictionary[dataHolder.TetrisShape] * GetItemScale(1f, IPHONE_ICON_SCALE_UP), dataHolder.BoxCollider.bounds);
			// Scale the item so it fits in the tetris shape
			dataHolder.transform.localScale *= perfectFitSize;
			#endregion

			//Initialize data
			dataHolder.Initialize(true);
			dataHolder.WinnableObjectName = winnableObject.WinnableObjectName;

			//Scale the visual container to be the same size as as the cell collider
			AlriLix itemVisualContainer = (AlriLix)Instantiate(itemVisualContainerResource);
			itemVisualContainer.CurrentSprite = m_ShapeToSpriteNameDictionary[dataHolder.TetrisShape];
			itemVisualContainer.transform.parent = m_RowContainer.transform;
			itemVisualContainer.transform.localScale = Vector3.one * GetItemScale(1f, IPHONE_ICON_SCALE_UP);
			itemVisualContainer.transform.position = dataHolder.transform.position;

			//Move item data according to the registered offset
			trayData.TryApplyVisualOffset(dataHolder);

			#region Item Info
			//Create item info
			RowItemInfo itemInfo = new RowItemInfo();
			itemInfo.ItemDataHolder = dataHolder;
			itemInfo.ItemID = BDHSaveManagerHelper.FormatObjectName(dataHolder.name);
			itemInfo.IsLocked = winnableObject.IsLocked;
			itemInfo.ItemBounds = dataHolder.BoxCollider.bounds;
			// The bounds are centred on the item's transform rather than its collider centre.
			// Taking them after the scaling above keeps the size accurate.
			itemInfo.ItemBounds.center = dataHolder.transform.position;

			dataHolder.RowItemInfo = itemInfo;
			m_RowItemInfoList.Add(itemInfo);
			m_ItemDataHolders.Add(dataHolder);
			#endregion

			//Setup visual side
			SetupIcons(dataHolder, winnableObject);
			SetupVisualState(itemInfo.IsLocked, dataHolder, winnableObject);
			// Items to be revealed later stay at zero scale outside a payoff. Their fitted scale
			// is kept in CachedLocalScale so it can be restored.
			if(winnableObject.RevealInNextPayoff && !GameServices.IsInstanceNull && !GameServices.Instance.UIService.HeartMeter.IsInPayoff())
			{
				dataHolder.CachedLocalScale = dataHolder.transform.localScale;
				dataHolder.transform.localScale = Vector3.zero;			
			}
		}		

		//Try resize the collider
		CalculateTetrisColliderResize(tetrisGroupGenerator.Positions);
		tetrisGroupGenerator.ResetGroup();

		m_CurrentTrayStyle = GameEnums.eContextualTrayStyle.TETRIS_STYLE;
	}

	//Used by the cloning manager only.
	public void DeReferenceColliderInfo()
	{
		m_ItemCollider = null;
	}

	public void ResizeCollider(ContextualTrayItemContainer itemContainer)
	{
		// Only tetris rows get a resized collider. Single and dual rows keep theirs as they are.
		if (m_CurrentTrayStyle == GameEnums.eContextualTrayStyle.TETRIS_STYLE)
		{
			ApplyTetrisColliderResize(itemContainer);
		}
	}

	protected void InitializeSingleItem(Vector2 fixedColliderSize, TabTrayData trayData, WinnableObject itemID, ItemDataHolder genericDataHolder, Vector3 itemLocalPosition)
	{
		ItemDataHolder dataHolder = trayData.CreateVisual(genericDataHolder, itemID.WinnableObjectName);
		if (dataHolder == null)
		{
			dataHolder = Instantiate(Resources.Load<ItemDataHolder>(trayData.GetIconPath(itemID.WinnableObjectName)));
		}

		dataHolder.transform.parent = m_RowContainer.transform;
		dataHolder.transform.localPosition = itemLocalPosition;

		//Scale item so it fits inside the collider
		float perfectFitSize = CalculateItemScale(fixedColliderSize * GetItemScale(1f, IPHONE_ICON_SCALE_UP), dataHolder.BoxCollider.bounds);
		dataHolder.transform.localScale *= perfectFitSize;

		//Initialize data
		dataHolder.Initialize(true);
		dataHolder.WinnableObjectName = itemID.WinnableObjectName;

		//Move item data according to the registered offset
		trayData.TryApplyVisualOffset(dataHolder);

		//Create ItemInfo
		RowItemInfo itemInfo = new RowItemInfo();
		itemInfo.ItemDataHolder = dataHolder;
		itemInfo.ItemID = itemID.WinnableObjectName;
		itemInfo.IsLocked = itemID.IsLocked;
		itemInfo.ItemBounds = dataHolder.BoxCollider.bounds;
		itemInfo.ItemBounds.center = dataHolder.transform.position;

		dataHolder.RowItemInfo = itemInfo;
		m_RowItemInfoList.Add(itemInfo);
		m_ItemDataHolders.Add(dataHolder);

		//Setup icon side
		SetupIcons(dataHolder, itemID);
		SetupVisualState(itemInfo.IsLocked, dataHolder, itemID);
		if (itemID.RevealInNextPayoff && !GameServices.IsInstanceNull && !GameServices.Instance.UIService.HeartMeter.IsInPayoff())
		{
			dataHolder.CachedLocalScale = dataHolder.transform.localScale;
			dataHolder.transform.localScale = Vector3.zero;
		}
	}

	protected void PreInitializeItem(TabTrayData trayData)
	{
		// The item data holders are cleared before anything else. OnDestroy uses the same order.
		TryClearItemDataHolderList(); //Always @first
		TryCleanUpItemInfos();
		TryClearToBeDisplayedReference();

		m_TrayData = trayData;
		// Each call makes a new container, so every init rebuilds the row's visuals from scratch.
		m_RowContainer = new GameObject(ROW_CONTAINER_NAME);
		m_RowContainer.transform.parent = transform;      // Keep as child
		m_ToBeDisplayed = m_RowContainer;                 // Reference to the RowContainer
	}

	private float CalculateItemScale(Vector2 parentColliderSize, Bounds itemColliderBounds)
	{
		// Only the width is halved. A 214 x 214 cell with a 100 x 50 item gives x 1.07 and y 4.28,
		// and the smaller value, 1.07, wins. A zero-size item bound divides by zero here.
		float xDiff = (parentColliderSize.x / 2f) / itemColliderBounds.size.x;
		float yDiff = (parentColliderSize.y) / itemColliderBounds.size.y;

		return (xDiff < yDiff) ? xDiff : yDiff;
	}

	private void SetupVisualState(bool isLocked, ItemDataHolder item, WinnableObject winnableObject)
	{
		item.TryUpdateItemVisuals(winnableObject);

		if (item.GiftVisual != null)
		{
			// The gift shows for locked items that are not store-pack locked. The lock sprite
			// below covers the store-pack locked case, so at most one of the two is on.
			item.GiftVisual.gameObject.SetActive(isLocked && !winnableObject.IsStorePackLocked);
		}

		if (item.RowItemInfo != null && item.LockSprite != null)
		{
			string itemID = item.RowItemInfo.ItemID;
			if (!string.IsNullOrEmpty(itemID))
			{
				item.LockSprite.gameObject.SetActive(winnableObject.IsLocked && winnableObject.IsStorePackLocked);
			}
		}
	}

	private Vector3 GetTetrisItemPosition(List<TetrisStyleGroupGenerator.eTetrisGroupPosition> positionsUsed)
	{
		Vector3 ret = Vector3.zero;
		for (int i = 0; i < positionsUsed.Count; i++)
		{
			ret += m_TetrisToTransformDictionary[positionsUsed[i]].position;
		}
		// This averages the world positions of the cells the shape just took. With an empty list
		// it divides by zero.
		ret /= positionsUsed.Count;

		return ret;
	}

	private void SetupIcons(ItemDataHolder itemDataHolder, WinnableObject winnableObject)
	{
		//Numbered icon and lock icon
		Vector3 iconWorldPos = new Vector3(
			itemDataHolder.BoxCollider.bounds.max.x + NUMBERED_ICON_LOCAL_OFFSET_X,
			itemDataHolder.BoxCollider.bounds.min.y + NUMBERED_ICON_LOCAL_OFFSET_Y,
			NUMBERED_ICON_WORLD_OFFSET_Z
		);

		if (itemDataHolder.LockSprite != null)
		{
			//Sets icon size first
			itemDataHolder.LockSprite.transform.localScale *= LOCK_ICON_FIXED_SIZE / itemDataHolder.LockSprite.transform.lossyScale.x;
			itemDataHolder.LockSprite.transform.localScale *= GetItemScale(1f, IPHONE_ICON_SCALE_UP);

			//Then sets its position (must always be after setting size)
			itemDataHolder.LockSprite.transform.position = iconWorldPos;
			// The local offset is added after the world position is set, so it moves the icon
			// relative to its parent.
			itemDataHolder.LockSprite.transform.localPosition += LOCK_ICON_LOCAL_OFFSET;
		}
		if (itemDataHolder.GiftVisual != null)
		{
			//Sets icon size first
			itemDataHolder.GiftVisual.transform.localScale *= GIFT_ICON_FIXED_SIZE / itemDataHolder.GiftVisual.transform.lossyScale.x;
			itemDataHolder.GiftVisual.transform.localScale *= GetItemScale(1f, IPHONE_ICON_SCALE_UP);

			//Then sets its position (must always be after setting size)
			itemDataHolder.GiftVisual.transform.position = iconWorldPos;
		}
		if (itemDataHolder.NumberedSprite != null)
		{
			if (winnableObject.IsNumbered)
			{
				//Sets icon size first
				itemDataHolder.NumberedSprite.transform.localScale *= NUMBERED_ICON_FIXED_SIZE / itemDataHolder.NumberedSprite.transform.lossyScale.x;

				//Sets icon size first
				itemDataHolder.NumberedSprite.transform.localScale *= GetItemScale(1f, IPHONE_ICON_SCALE_UP);

				//Then sets its position (must always be after setting size)
				itemDataHolder.NumberedSprite.transform.position = iconWorldPos;
			}
			else
			{
				itemDataHolder.NumberedSprite.gameObject.SetActive(false);
			}
		}

		//Move item data according to the registered offset
		m_TrayData.TryApplyLockIconOffset(itemDataHolder);
	}

	private void CalculateTetrisColliderResize(Dictionary<TetrisStyleGroupGenerator.eTetrisGroupPosition, bool> positions)
	{
		m_CachedTetrisColliderHeightResize = 0f;

		//Count the gaps for top and middle and add to the cached resize value
		int gapsFound = 0;
		// A row pair counts as a gap only when both of its cells are unused. One filled cell keeps
		// the full row height.
		if (!positions[TetrisStyleGroupGenerator.eTetrisGroupPosition.LOWER_LEFT] && !positions[TetrisStyleGroupGenerator.eTetrisGroupPosition.LOWER_RIGHT])
		{
			gapsFound++;
		}
		if (!positions[TetrisStyleGroupGenerator.eTetrisGroupPosition.MIDDLE_LEFT] && !positions[TetrisStyleGroupGenerator.eTetrisGroupPosition.MIDDLE_RIGHT])
		{
			gapsFound++;
		}

		// Each empty row pair shrinks the height by 124.6667 times the item scale. With both the
		// middle and lower pairs empty, the height drops by 249.3333 times that scale.
		m_CachedTetrisColliderHeightResize -= (TETRIS_SINGLE_SHAPE.y + TETRIS_SPACE_BETWEEN_CELLS) * gapsFound * GetItemScale(1f, IPHONE_ICON_SCALE_UP);
	}

	private void ApplyTetrisColliderResize(ContextualTrayItemContainer itemContainer)
	{
		BoxCollider collider = itemContainer.BoxCollider;
		collider.size = ContextualTrayScrollItemController.TETRIS_STYLE_FIXED_COLLIDER * GetItemScale(1f, IPHONE_ICON_SCALE_UP);
		collider.center = Vector3.zero;

		//Resize Y axis (only one needed, since the it's up and down scrolling)
		Vector3 newColliderPosition = Vector3.up * m_CachedTetrisColliderHeightResize;

		collider.size += newColliderPosition;
		itemContainer.transform.position += newColliderPosition / 2f;
		itemContainer.Item.transform.position += newColliderPosition / 2f;
		collider.center = Vector3.zero;

		//Reposition the colliders for all Items
		for (int i = 0; i < m_RowItemInfoList.Count; i++)
		{
			RowItemInfo info = m_RowItemInfoList[i];
			// Item bounds are reset from each item's local position. Because of this, repeated
			// resizes do not add up the offset.
			info.ItemBounds.center = info.ItemDataHolder.transform.localPosition;
			info.ItemBounds.center += newColliderPosition / 2f;
		}
	}
}
