/*
 * Builds the scroll content for a tabbed contextual tray. PopulateScrollData clears old items and
 * containers, reads the tray's style, and sets the fixed collider size and padding. It then fills
 * the scroll data with one data item per item, per pair of items, or per packed group of
 * tetris-shaped pieces. Every item list first goes through SortItems, which filters and reorders
 * it. After the scroll data is initialized, extra empty containers fill the area between the
 * clipping points. A flag set around their creation tells CreateItemContainer to keep them in a
 * separate list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This ScrollItemController has the responsibility of spawning ScrollDataItems and the containers/backings representing the
/// background of the clipping mask. ScrollDataItems can be considered a group of tray items containers and the item for display.
/// All the scrolling and snapping is handled by the base class.
/// </summary>
public class ContextualTrayScrollItemController : BDHScrollItemController
{
    #region Public Fields

    /// <summary>
    /// Kept parallel to the base m_ItemContainers list: CreateItemContainer adds a GameObject there
    /// and its component here at the same index, and AdjustItemObjectsColliderSize relies on that
    /// matching order.
    /// </summary>
    public System.Collections.Generic.List<ContextualTrayItemContainer> ContextualTrayItemContainers
    {
        get { return m_ContextualTrayItemContainers; }
    }

    #endregion

    #region Consts

    private const float SINGLE_DUAL_STYLE_PADDING = 5f;
    /// <summary>
    /// Static readonly because a Vector2 can't be const. It can use the width and height constants
    /// declared below it because those are compile-time constants, giving 267 by 374 before
    /// scaling.
    /// </summary>
    public static readonly UnityEngine.Vector2 TETRIS_STYLE_FIXED_COLLIDER
        = new UnityEngine.Vector2(TETRIS_STYLE_FIXED_WIDTH, TETRIS_STYLE_FIXED_HEIGHT);
    public const float TETRIS_STYLE_FIXED_WIDTH = 267f;
    public const float TETRIS_STYLE_FIXED_HEIGHT = 374f;
    private const float TETRIS_STYLE_PADDING = 0f;
    private const bool CACHE_TRAY_RESOURCES = true;

    #endregion

    #region Public Class

    /// <summary>
    /// Pairs a tray item's WinnableObject with the ItemDataHolder built for it, so tetris packing
    /// can read the piece's shape while the data item still receives the source object.
    /// </summary>
    public class WinnableDataHolderPair
    {
        #region Public Fields

        public WinnableDataHolderPair(WinnableObject winnableObject, ItemDataHolder itemDataHolder)
        {
            WinnableObject = winnableObject;
            ItemDataHolder = itemDataHolder;
        }

        public WinnableObject WinnableObject { get; private set; }
        public ItemDataHolder ItemDataHolder { get; private set; }

        #endregion

        #region Public API

        /// <summary>
        /// Only drops the two references and does not destroy the holder.
        /// CleanUpWinnableDataHolderPair calls it on every pair before clearing a list.
        /// </summary>
        public void CleanUp()
        {
            WinnableObject = null;
            ItemDataHolder = null;
        }

        #endregion
    }

    #endregion

    #region Variables

    private System.Collections.Generic.List<ContextualTrayItemContainer> m_ContextualTrayItemContainers
        = new System.Collections.Generic.List<ContextualTrayItemContainer>();
    /// <summary>
    /// Filler containers made only by AddExtraEmptyContainers. They are kept out of
    /// m_ItemContainers and m_ContextualTrayItemContainers, and ClearData(true) destroys them.
    /// </summary>
    private System.Collections.Generic.List<ContextualTrayItemContainer> m_ExtraEmptyContainers
        = new System.Collections.Generic.List<ContextualTrayItemContainer>();

    [Header("Scroll Data Item to Spawn")]
    [SerializeField]
    protected ContextualTrayScrollDataItem m_DataItemPrefab;

    [SerializeField]
    protected ItemContainerVisualLoader m_ItemContainerVisualLoader;

    private TabTrayData m_CurrentTrayData;
    /// <summary>
    /// True only while AddExtraEmptyContainers is creating containers; CreateItemContainer reads it
    /// to pick which list a new container joins.
    /// </summary>
    private bool m_IsAddingExtraContainers;

    /// <summary>
    /// Scratch list reused by SortItems, which clears it before and after each sort.
    /// </summary>
    private System.Collections.Generic.List<WinnableObject> m_SortList = new System.Collections.Generic.List<WinnableObject>();
    /// <summary>
    /// Pairs waiting to be packed, split by lock state. m_CurrentPiecesGroup collects the pairs for
    /// the group being built and is emptied after each data item is created.
    /// </summary>
    private System.Collections.Generic.List<WinnableDataHolderPair> m_LockedTetrisItemDataHolders = new System.Collections.Generic.List<WinnableDataHolderPair>();
    private System.Collections.Generic.List<WinnableDataHolderPair> m_UnlockedTetrisItemDataHolders = new System.Collections.Generic.List<WinnableDataHolderPair>();
    private System.Collections.Generic.List<WinnableDataHolderPair> m_CurrentPiecesGroup = new System.Collections.Generic.List<WinnableDataHolderPair>();
    private TetrisStyleGroupGenerator m_CurrentTetrisGroupGenerator = new TetrisStyleGroupGenerator();

    private string TETRIS_ITEM_CONTAINER_VISUAL = "Prefabs/Gameplay/TrayItems/TetrisItemVisualContainer";
    /// <summary>
    /// Loaded only for the length of a tetris-style populate and set back to null right after.
    /// </summary>
    private AlriLix m_TetrisItemContainerVisualResource = null;

    /// <summary>
    /// Base 200 by 100 size for single and dual rows, scaled by the same item scale as the padding.
    /// </summary>
    private readonly UnityEngine.Vector2 SINGLE_DUAL_STYLE_FIXED_COLLIDER = new UnityEngine.Vector2(200f, 100f);

    #region Static Predicates
    private static readonly System.Predicate<WinnableObject> NULL_PREDICATE = delegate (WinnableObject w)
    {
        return w == null;
    };

    /// <summary>
    /// Removes numbered items marked to hide at zero whose available amount is 0 or less; items
    /// that are not numbered are never removed by it.
    /// </summary>
    private static readonly System.Predicate<WinnableObject> HIDE_ZERO_QUANTITY_IN_TRAY_PREDICATE = delegate (WinnableObject w)
    {
        return w != null &&
            w.IsNumbered
            && w.HideInTrayIfZeroQuantity
            && !(w.AmountAvailableInTray > 0);
    };
    #endregion

    #endregion

    #region Lifecycle

    /// <summary>
    /// Pair lists are emptied before being nulled. ClearData(true) has to run before the two
    /// container lists are nulled, because it calls Clear on them. The path cache is static, so
    /// clearing it here empties it for every other instance too.
    /// </summary>
    protected override void OnDestroy()
    {
        CleanUpWinnableDataHolderPair(m_UnlockedTetrisItemDataHolders);
        CleanUpWinnableDataHolderPair(m_LockedTetrisItemDataHolders);
        CleanUpWinnableDataHolderPair(m_CurrentPiecesGroup);
        m_PathToResourceDictionary.Clear();
        m_CurrentTetrisGroupGenerator.CleanUp();
        m_SortList.Clear();

        m_LockedTetrisItemDataHolders = null;
        m_UnlockedTetrisItemDataHolders = null;
        m_CurrentPiecesGroup = null;
        m_CurrentTetrisGroupGenerator = null;
        m_SortList = null;

        m_CurrentTrayData = null;

        ClearData(true);
        m_ContextualTrayItemContainers = null;
        m_ExtraEmptyContainers = null;
        m_TetrisItemContainerVisualResource = null;

        base.OnDestroy();
    }

    #endregion

    #region Resource Cache

    /// <summary>
    /// Static, so every controller shares it. It maps a resource path to the loaded prefab and also
    /// stores a null result, so a missing path is only looked up once.
    /// </summary>
    private static Dictionary<string, ItemDataHolder> m_PathToResourceDictionary
        = new Dictionary<string, ItemDataHolder>();

    #endregion

    #region Initialization

    protected override void Initialize(bool force = false)
    {
        base.Initialize(force);
        // The visual loader is set up after the base initialization and before any container is
        // created, since CreateItemContainer asks it for each container's visual.
        m_ItemContainerVisualLoader.Init();
    }

    /// <summary>
    /// Expects a TabTrayData: with any other type the cast yields null and the call to
    /// GetGenericItemDataHolderResource throws. A style the switch does not handle creates no rows
    /// and keeps the previous sizes.
    /// </summary>
    public override void PopulateScrollData(TrayData trayData)
    {
        // Clearing first means repeated calls replace the old rows and containers instead of
        // adding to them.
        ClearData(true);
        ResetScrollController();
        m_CurrentTrayData = trayData as TabTrayData;
        ItemDataHolder genericHolderResource = m_CurrentTrayData.GetGenericItemDataHolderResource();
        switch (m_CurrentTrayData.GetContextualTrayStyle())
        {
            case GameEnums.eContextualTrayStyle.SINGLE_ITEM_STYLE:
                // The same GetItemScale(1f, 1.55f) factor scales both size and padding, so the
                // spacing between rows stays in proportion to the rows.
                FixedColliderSize = SINGLE_DUAL_STYLE_FIXED_COLLIDER * BDHScrollDataItem.GetItemScale(1f, 1.55f);
                FixedPadding = SINGLE_DUAL_STYLE_PADDING * BDHScrollDataItem.GetItemScale(1f, 1.55f);
                IsLoopable = m_CurrentTrayData.IsLoopable;
                PopulateSingleStyleTray(m_CurrentTrayData, genericHolderResource);
                break;
            case GameEnums.eContextualTrayStyle.DUAL_ITEM_STYLE:
                FixedColliderSize = SINGLE_DUAL_STYLE_FIXED_COLLIDER * BDHScrollDataItem.GetItemScale(1f, 1.55f);
                FixedPadding = SINGLE_DUAL_STYLE_PADDING * BDHScrollDataItem.GetItemScale(1f, 1.55f);
                IsLoopable = m_CurrentTrayData.IsLoopable;
                PopulateDualStyleTray(m_CurrentTrayData, genericHolderResource);
                break;
            case GameEnums.eContextualTrayStyle.TETRIS_STYLE:
                m_TetrisItemContainerVisualResource = Resources.Load<AlriLix>(TETRIS_ITEM_CONTAINER_VISUAL);
                FixedColliderSize = TETRIS_STYLE_FIXED_COLLIDER * BDHScrollDataItem.GetItemScale(1f, 1.55f);
                FixedPadding = TETRIS_STYLE_PADDING * BDHScrollDataItem.GetItemScale(1f, 1.55f);
                IsLoopable = m_CurrentTrayData.IsLoopable;
                PopulateTetrisStyleData(m_CurrentTrayData, genericHolderResource);
                m_TetrisItemContainerVisualResource = null;
                break;
        }

        // The scroll data is initialized and the controller reset again now that rows exist. Extra
        // containers come last because they are placed below the last entry in m_ItemContainers.
        m_ScrollData.Initialization(true);
        ResetScrollController();

        AddExtraEmptyContainers();
    }

    #endregion

    #region Cleanup
    /// <summary>
    /// Data items are always destroyed. Containers, including the extra empty ones, are destroyed
    /// only when clearContainers is true.
    /// </summary>
    public override void ClearData(bool clearContainers = false)
    {
        for (int i = 0; i < m_ScrollData.ComponentList.Count; i++)
        {
            Destroy(m_ScrollData.ComponentList[i].gameObject);
        }
        m_ScrollData.ComponentList.Clear();

        if (clearContainers)
        {
            for (int i = 0; i < m_ItemContainers.Count; i++)
            {
                Destroy(m_ItemContainers[i].gameObject);
            }
            m_ItemContainers.Clear();
            m_ContextualTrayItemContainers.Clear();
            for (int i = 0; i < m_ExtraEmptyContainers.Count; i++)
            {
                Destroy(m_ExtraEmptyContainers[i].gameObject);
            }
            m_ExtraEmptyContainers.Clear();
        }
    }

    public void ClearCachedResources()
    {
        // Clears the static cache, which affects every instance, and the loader's own cache.
        m_PathToResourceDictionary.Clear();
        m_ItemContainerVisualLoader.ClearCachedResources();
    }

    #endregion

    #region Create Item Containers
    protected override void CreateItemContainers()
    {
        // Clear out the ContextualTrayItemContainers list so it's ready
        m_ContextualTrayItemContainers.Clear();
        // Our parallel list is emptied before the base creates containers, so it is rebuilt in
        // step as CreateItemContainer runs for each one.
        base.CreateItemContainers();
    }

    /// <summary>
    /// Counts how many rows fit between the clipping points and adds empty containers for the
    /// shortfall. The count is rounded down by the int cast, for example distance 1000, collider
    /// height 155 and padding 7.75 give 1000 / 162.75 = 6.14, so 6. With 2 real containers, 4
    /// extras are added.
    /// </summary>
    protected void AddExtraEmptyContainers()
    {
        float height = UnityEngine.Vector3.Distance(m_BeginClippingPoint.position, m_EndClippingPoint.position);
        int eligibleContainerCount = (int) (height / (FixedColliderSize.y + FixedPadding));

        if (m_ItemContainers.Count < eligibleContainerCount)
        {
            m_IsAddingExtraContainers = true;

            int numberToAdd = eligibleContainerCount - m_ItemContainers.Count;
            for (int i = 0; i < numberToAdd; i++)
            {
                CreateItemContainer("ExtraContainer");
            }
            m_IsAddingExtraContainers = false;

            // Reposition extra empty containers
            Vector3 prevContainerPosition = m_ItemContainers.Count == 0
                ? m_BeginClippingPoint.position + UnityEngine.Vector3.up * FixedColliderSize.y / 2f
                : m_ItemContainers[m_ItemContainers.Count - 1].transform.position;
            // Each extra sits one collider height plus one padding below the previous one. With no
            // real containers the start point is half a height above the begin point, so the first
            // extra lands half a height plus padding below it. The loop walks every extra in the
            // list, oldest first.
            for (int i = 0; i < m_ExtraEmptyContainers.Count; i++)
            {
                ContextualTrayItemContainer container = m_ExtraEmptyContainers[i];
                container.transform.position = prevContainerPosition - FixedPadding*UnityEngine.Vector3.up - UnityEngine.Vector3.up*FixedColliderSize.y;
                prevContainerPosition = container.transform.position;
            }
        }
    }

    /// <summary>
    /// Builds a bare GameObject, gives it the loaded visual, a ContextualTrayItemContainer carrying
    /// this controller's drag, touch and destroy settings, and its own BoxCollider.
    /// </summary>
    protected override void CreateItemContainer(string itemContainerName)
    {
        // Create the GameObject
        GameObject itemContainer = new GameObject(itemContainerName);

        // Load in the visual container
        ItemContainerVisual containerVisual =
            m_ItemContainerVisualLoader.LoadVisualContainer(itemContainer, m_CurrentTrayData);

        // Add in the needed components and do basic initialization
        ContextualTrayItemContainer itemContainerObject = itemContainer.AddComponent<ContextualTrayItemContainer>();
        itemContainerObject.m_IsVertical = m_IsVertical;
        itemContainerObject.m_DragDeltaTolerance = m_ItemDragDeltaTolerance;
        itemContainerObject.ScrollController = this;
        itemContainerObject.ItemContainersManager = m_ItemContainersManager;
        itemContainerObject.TouchPriority = m_TouchPriority;
        itemContainerObject.m_AutoDestroy = m_AutoDestroyDraggableItemContainer;
        itemContainerObject.m_HandleTouchesOutOfBounds = m_HandleTouchesOutOfBounds;
        itemContainerObject.HandleMultipleTouch = m_HandleMultipleTouch;
        itemContainerObject.IsDraggable = m_ItemContainerIsDraggable;
        itemContainerObject.ItemContainerVisual = containerVisual;

        // Reset the transforms
        GameObject parent = m_ItemContainersParent != null ? m_ItemContainersParent.gameObject : gameObject;
        // Placed at the parent's position, unrotated and at unit scale; the final spacing is
        // applied later by the scroll layout or by AddExtraEmptyContainers.
        itemContainer.transform.parent = parent.transform;
        itemContainer.transform.position = parent.transform.position;
        itemContainer.transform.localEulerAngles = Vector3.zero;
        itemContainer.transform.localScale = Vector3.one;

        // The box collider should be independently handled for each item container
        BoxCollider containerCollider = itemContainer.AddComponent<BoxCollider>();
        itemContainerObject.BoxCollider = containerCollider;

        // Keep record of the item object in a list
        if (m_IsAddingExtraContainers)
        {
            m_ExtraEmptyContainers.Add(itemContainerObject);
        }
        else
        {
            m_ItemContainers.Add(itemContainer);
            m_ContextualTrayItemContainers.Add(itemContainerObject);
        }
    }
    #endregion

    #region Handle Resizing

    /// <summary>
    /// In the tetris style each container resizes itself to fit its data item instead of using the
    /// fixed size. The match is found by index, so if the two container lists differ in count it
    /// logs an error and falls back to the base sizing. It also falls back when the container holds
    /// no ContextualTrayScrollDataItem.
    /// </summary>
    protected override void AdjustItemObjectsColliderSize(GameObject itemObj, ScrollDataItem dataItem)
    {
        // Only tetris style enables variable container size
        if (m_CurrentTrayData.GetContextualTrayStyle() == GameEnums.eContextualTrayStyle.TETRIS_STYLE)
        {
            if (m_ItemContainers.Count != m_ContextualTrayItemContainers.Count)
            {
                Debug.LogError("[Contextual Tray Scroll Item Controller Error] Logic error, m_ItemContainers and m_ContextualTrayItemContainers don't have the same number of items");
            }
            else if (m_ItemContainers.Contains(itemObj))
            {
                var scrollDataItem = m_ContextualTrayItemContainers[m_ItemContainers.IndexOf(itemObj)].ScrollDataItem as ContextualTrayScrollDataItem;
                if (scrollDataItem != null)
                {
                    m_ContextualTrayItemContainers[m_ItemContainers.IndexOf(itemObj)].ResizeSelf();
                    return;
                }
            }
        }

        // If item object is not tetris style, do the normal implementation in the base class.
        base.AdjustItemObjectsColliderSize(itemObj, dataItem);
    }

    #endregion

    #region Populate
    /// <summary>
    /// Puts two items in each row. The row count is the item count divided by two, rounded up: 5
    /// items give (5 - 1) / 2 + 1 = 3 rows, [0,1], [2,3], [4,null], and an empty list gives 0.
    /// </summary>
    private void PopulateDualStyleTray(TabTrayData trayData, ItemDataHolder genericDataHolder)
    {
        List<WinnableObject> dataList = null;
        // In first-time-experience mode the tray's FTUX list replaces the normal list; the single
        // and tetris paths make the same choice.
        if (GameServices.Instance.FTUXService.RoomFTUXController.IsTrayInFtuxMode(trayData.GetTrayType()))
        {
            dataList = trayData.GetFTUXDataList();
        }
        else
        {
            dataList = trayData.GetDataList();
        }
        SortItems(dataList, trayData);

        int numBigPanels = dataList.Count == 0 ? 0 : (dataList.Count - 1) / 2 + 1;
        for (int i = 0; i < numBigPanels; i++)
        {
            int index = i * 2;

            WinnableObject firstData = dataList[index];
            WinnableObject secondData = null;
            if (index + 1 < dataList.Count)
            {
                secondData = dataList[index + 1];
            }

            ContextualTrayScrollDataItem dataItem = Instantiate(m_DataItemPrefab);
            dataItem.InitializeDualRow(m_FixedColliderSize, trayData, firstData, genericDataHolder, secondData);
            dataItem.transform.SetParent(m_ScrollData.transform);
            m_ScrollData.ComponentList.Add(dataItem);
        }
    }

    private void PopulateSingleStyleTray(TabTrayData trayData, ItemDataHolder genericDataHolder)
    {
        List<WinnableObject> dataList = null;
        if (GameServices.Instance.FTUXService.RoomFTUXController.IsTrayInFtuxMode(trayData.GetTrayType()))
        {
            dataList = trayData.GetFTUXDataList();
        }
        else
        {
            dataList = trayData.GetDataList();
        }
        SortItems(dataList, trayData);

        for (int i = 0; i < dataList.Count; i++)
        {
            ContextualTrayScrollDataItem dataItem = Instantiate(m_DataItemPrefab);
            // Each data item gets the current fixed collider size, which PopulateScrollData set
            // just before calling this method.
            dataItem.InitializeSingleRow(m_FixedColliderSize, trayData, dataList[i], genericDataHolder);
            dataItem.transform.SetParent(m_ScrollData.transform);
            m_ScrollData.ComponentList.Add(dataItem);
        }
    }

    /// <summary>
    /// Both lists are reversed because AddToCurrentTetrisGroupFromList walks from the end, so
    /// pieces are tried in sorted order. Each pass of the loop builds one data item, using unlocked
    /// pieces first and then locked ones.
    /// </summary>
    private void PopulateTetrisStyleData(TabTrayData trayData, ItemDataHolder genericDataHolder)
    {
        GenerateAndSortTetrisItemDataHolders(trayData, genericDataHolder);
        m_UnlockedTetrisItemDataHolders.Reverse();
        m_LockedTetrisItemDataHolders.Reverse();

        List<WinnableDataHolderPair> dataHolders = m_UnlockedTetrisItemDataHolders;
        while (m_UnlockedTetrisItemDataHolders.Count != 0
            || m_LockedTetrisItemDataHolders.Count != 0)
        {
            CreateTetrisPiecesGroup(dataHolders);
            InitializeTetrisScrollDataItem(trayData);

            // Switch over to locked dataholders after all unlocked dataholders are taken
            if (m_UnlockedTetrisItemDataHolders.Count == 0)
            {
                dataHolders = m_LockedTetrisItemDataHolders;
            }
        }

        CleanUpWinnableDataHolderPair(m_UnlockedTetrisItemDataHolders);
        CleanUpWinnableDataHolderPair(m_LockedTetrisItemDataHolders);
    }

    /// <summary>
    /// When the given list has just run out and the group still has room, locked pieces fill the
    /// gaps, so the last unlocked group can hold locked pieces. Once the locked list itself is
    /// being used, that extra pass can't run, because it would need the list both empty and
    /// non-empty.
    /// </summary>
    private void CreateTetrisPiecesGroup(List<WinnableDataHolderPair> dataPairList)
    {
        AddToCurrentTetrisGroupFromList(dataPairList);

        // If not full, try fitting remaining locked pieces inside
        if (!m_CurrentTetrisGroupGenerator.IsFull()
            && dataPairList.Count == 0
            && m_LockedTetrisItemDataHolders.Count > 0)
        {
            AddToCurrentTetrisGroupFromList(m_LockedTetrisItemDataHolders);
        }

        m_CurrentTetrisGroupGenerator.ResetGroup();
    }

    private void AddToCurrentTetrisGroupFromList(List<WinnableDataHolderPair> dataPairList)
    {
        // The walk goes backwards so removing the piece at i does not shift the pieces still to be
        // checked. It stops as soon as the group is full.
        for (int i = dataPairList.Count - 1; i >= 0; --i)
        {
            if (m_CurrentTetrisGroupGenerator.TryFitShape(dataPairList[i].ItemDataHolder.TetrisShape))
            {
                m_CurrentPiecesGroup.Add(dataPairList[i]);
                dataPairList.Remove(dataPairList[i]);
            }

            if (m_CurrentTetrisGroupGenerator.IsFull()) { break; }
        }
    }

    /// <summary>
    /// The data item receives the same m_CurrentPiecesGroup list that is cleared, and whose pairs
    /// are emptied, right after. InitializeTetrisStyleItem therefore has to take what it needs
    /// during the call.
    /// </summary>
    private void InitializeTetrisScrollDataItem(TabTrayData trayData)
    {
        ContextualTrayScrollDataItem dataItem = Instantiate(m_DataItemPrefab);
        dataItem.InitializeTetrisStyleItem(trayData, m_CurrentPiecesGroup, m_CurrentTetrisGroupGenerator, m_TetrisItemContainerVisualResource);
        dataItem.transform.SetParent(m_ScrollData.transform);
        m_ScrollData.ComponentList.Add(dataItem);

        CleanUpWinnableDataHolderPair(m_CurrentPiecesGroup);
    }

    /// <summary>
    /// A holder comes from trayData.CreateVisual. If that returns null, it is instantiated from the
    /// cached prefab at the item's icon path. Either way the holder ends up under the current view.
    /// Items with no holder are skipped, and a holder with a NONE shape is logged and left out of
    /// both lists.
    /// </summary>
    private void GenerateAndSortTetrisItemDataHolders(TabTrayData trayData, ItemDataHolder genericDataHolder)
    {
        List<WinnableObject> dataList = null;
        if (GameServices.Instance.FTUXService.RoomFTUXController.IsTrayInFtuxMode(trayData.GetTrayType()))
        {
            dataList = trayData.GetFTUXDataList();
        }
        else
        {
            dataList = trayData.GetDataList();
        }
        SortItems(dataList, trayData);

        for (int i = 0; i < dataList.Count; i++)
        {
            WinnableObject winnableObject = dataList[i];
            ItemDataHolder itemDataHolder = trayData.CreateVisual(genericDataHolder, winnableObject.WinnableObjectName);

            if (itemDataHolder == null)
            {
                string resourcePath = trayData.GetIconPath(winnableObject.WinnableObjectName);
                var dataHolderResource = GetItemDataHolderResource(resourcePath);
                if (dataHolderResource != null)
                {
                    itemDataHolder = Instantiate(dataHolderResource, FlowManager.Instance.CurrentView.transform);
                }
            }
            else
            {
                itemDataHolder.transform.parent = FlowManager.Instance.CurrentView.transform;
            }

            if (itemDataHolder != null)
            {
                if (itemDataHolder.TetrisShape == GameEnums.eTetrisStyleShape.NONE)
                {
                    Debug.LogErrorFormat("[Tetris Style Tray Error] Tried to fit ItemDataHolder {0} inside Tetris Style Tray, but it has a NONE shape", itemDataHolder.name);
                }
                else if (winnableObject.IsLocked)
                {
                    m_LockedTetrisItemDataHolders.Add(new WinnableDataHolderPair(winnableObject, itemDataHolder));
                }
                else if (!winnableObject.IsLocked)
                {
                    m_UnlockedTetrisItemDataHolders.Add(new WinnableDataHolderPair(winnableObject, itemDataHolder));
                }
            }
        }
    }


    // Returns either the cached item data holder prefab or a new copy
    private ItemDataHolder GetItemDataHolderResource(string itemKey)
    {
        ItemDataHolder itemDataHolder = null;
        if (m_PathToResourceDictionary.ContainsKey(itemKey))
        {
            itemDataHolder = m_PathToResourceDictionary[itemKey];
        }
        else
        {
            itemDataHolder = Resources.Load<ItemDataHolder>(itemKey);
            m_PathToResourceDictionary.Add(itemKey, itemDataHolder);
        }

        return itemDataHolder;
    }
    #endregion

    #region List Handling Helpers

    /// <summary>
    /// Sort the list in <paramref name="listToSort"/> by removing empty slots and hidden zero quantities, and moving unlocked zero quantity items to the end.
    /// </summary>
    private void SortItems(List<WinnableObject> listToSort, TabTrayData tabTrayData)
    {
        // Nulls are removed first so the later checks can read every item safely.
        listToSort.RemoveAll(NULL_PREDICATE);
        listToSort.RemoveAll(HIDE_ZERO_QUANTITY_IN_TRAY_PREDICATE);
        m_SortList.Clear();

        // This method reads ReorderZeroQuantityItems from m_CurrentTrayData rather than from its
        // parameter, so m_CurrentTrayData must already be set, as PopulateScrollData does.
        for (int i = 0; i < listToSort.Count; i++)
        {
            WinnableObject current = listToSort[i];
            // First pass keeps available and locked items in their original order.
            if (current.IsLocked ||
                (!current.IsNumbered
                || current.AmountAvailableInTray > 0
                || !m_CurrentTrayData.ReorderZeroQuantityItems))
            {
                m_SortList.Add(current);
            }
        }

        // The second pass appends unlocked, numbered items with nothing available, keeping their
        // relative order. With reordering on, [A unlocked 0, B locked, C unlocked 3] becomes [B,
        // C, A]; with it off the order is unchanged.
        for (int i = 0; i < listToSort.Count; i++)
        {
            WinnableObject current = listToSort[i];
            if (!current.IsLocked &&
                current.IsNumbered &&
                current.AmountAvailableInTray < 1 &&
                m_CurrentTrayData.ReorderZeroQuantityItems)
            {
                m_SortList.Add(current);
            }
        }

        // The caller's list is rewritten in place, so the populate methods read the sorted order
        // from the same list.
        listToSort.Clear();
        listToSort.AddRange(m_SortList);
        m_SortList.Clear();
    }
    #endregion

    /// <summary>
    /// Empties every pair and then the list, leaving the list ready to be refilled on the next
    /// populate.
    /// </summary>
    private void CleanUpWinnableDataHolderPair(List<WinnableDataHolderPair> winnableDataHolderList)
    {
        for(int i = 0; i < winnableDataHolderList.Count; ++i)
        {
            var winnableDataHolder = winnableDataHolderList[i];
            winnableDataHolder.CleanUp();
            winnableDataHolder = null;
        }

        winnableDataHolderList.Clear();
    }
}
