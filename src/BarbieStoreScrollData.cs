using System.Collections.Generic;
using TelraTia.PackDefinitionModule;
using UnityEngine;

/// <summary>
/// A scroll data for a box store. It will instantiate each box store and manage the order in which they should be displayed.
/// It also overrides the SetComponentVisible behavior to consider the visibility control using the video triggers so it can be 
/// displayed once changing branch tags.
/// </summary>
public class BarbieStoreScrollData : ScrollData
{
    protected const string STORE_BOX_PREFAB_PATH_PREFIX = "Prefabs/Store/";
    [SerializeField]
    protected BarbieStoreScrollItemController m_BarbieStoreScrollItemController;
    protected readonly Vector3 STORE_BOX_INITIAL_POSITION = new Vector3(0, 3000, 0);
    protected readonly float DISTANCE_BETWEEN_BOXES = 1500;

    protected List<ScrollDataItem> m_UnorderedStoreBoxes = new List<ScrollDataItem>();
    protected List<RalvovikStoreBox> m_BarbieStoreBoxes = new List<RalvovikStoreBox>();

    protected List<string> m_BoxOrderSortList = new List<string>();
    protected List<string> m_BoxOrder = new List<string>();

    public List<RalvovikStoreBox> BarbieStoreBoxes
    {
        get { return m_BarbieStoreBoxes; }
    }

    /// <summary>
    /// Will look for a prefab within the items folder from store assets and instantiate it.
    /// </summary>
    public static T LoadStoreItem<T>(string itemId) where T : MonoBehaviour
    {
        // Each box prefab must sit at Resources/Prefabs/Store/ under its pack id; a missing prefab
        // returns null and that pack is skipped.
        T prefab = Resources.Load<T>(STORE_BOX_PREFAB_PATH_PREFIX + itemId);

        if (prefab != null)
        {
            return Instantiate(prefab);
        }

        return null;
    }

    private static ScrollDataItem LoadStoreBox(string boxId)
    {
        return LoadStoreItem<BarbieStoreScrollDataItem>(boxId);
    }

    public void Init()
    {
        m_ComponentList.Clear();
        m_UnorderedStoreBoxes.Clear();
        m_BarbieStoreBoxes.Clear();
        m_BoxOrder.Clear();

        // Fresh copy of the configured order each Init, since UpdateBoxOrder reorders m_BoxOrder
        // in place.
        m_BoxOrder.AddRange(GameConstants.Store.STORE_BOX_ORDER);

        List<string> packIds = ApplicationServices.Instance.StoreService.GetShownPacksInStore();

        for (int i = 0; i < packIds.Count; i++)
        {
            var boxId = packIds [i];
            var boxDataItem = LoadStoreBox(boxId);

            if (boxDataItem != null)
            {
                boxDataItem.transform.parent = this.transform;
                m_UnorderedStoreBoxes.Add(boxDataItem);
            }
        }

        // Component list follows the configured order, not the order the store service returns
        // packs in.
        m_ComponentList = Reorder();

        for (int i = 0; i < m_ComponentList.Count; i++)
        {
            RalvovikStoreBox box = (m_ComponentList[i] as BarbieStoreScrollDataItem).BarbieStoreBox;
            if (box != null)
            {
                m_BarbieStoreBoxes.Add(box);
            }
        }

        // Set last so the controller only sees the data once the ordered box list is complete.
        m_BarbieStoreScrollItemController.ScrollData = this;
    }

    public override void SetComponentVisible(ScrollDataItem dataItem, bool visible)
    {
        if (dataItem != null && dataItem.m_ToBeDisplayed != null)
        {
            if (visible)
            {
                // Keep this condition, as we don't want to turn off things that are not under our control (derivatives, etc), for example, a
                // VIP door that is also a ScrollItem. This is just a compatibility fix: BDH could have VIP doors using the BarbieStoreScrollData and 
                // not using the BarbieStoreScrollDataItem.
                GameObjectPre4Support.SetActiveRecursivelyPre4(dataItem.m_ToBeDisplayed, visible);
            }

            // Highlight state is refreshed on both show and hide, so a hidden item still loses its
            // highlight.
            if (dataItem.ItemId == m_HighlightedItemId)
            {
                HighlightData(dataItem);
            }
            else
            {
                UnhighlightData(dataItem);
            }
        }
    }

    protected void UpdateBoxOrder()
    {
        bool isPackLocked = false;

        for (int i = 0; i < m_BoxOrder.Count; i++)
        {
            // The flag is true for unlocked packs, so owned packs are the ones moved to the end.
            isPackLocked = LockableItem.IsPackUnlocked(m_BoxOrder[i], false);
            if (isPackLocked)
            {
                // add post lock pack for sorting later, to the back of list
                m_BoxOrderSortList.Add(m_BoxOrder[i]);

                // remove post lock pack from current spot
                m_BoxOrder.RemoveAt(i);
                // Step back because RemoveAt shifted the next entry into index i.
                i--;
            }
        }

        // this should add to the end of list, put post lock packs in at their end list order
        m_BoxOrder.AddRange(m_BoxOrderSortList);

        // clear list to start again
        m_BoxOrderSortList.Clear();
    }

    protected List<ScrollDataItem> Reorder()
    {
        UpdateBoxOrder();

        List<ScrollDataItem> list = new List<ScrollDataItem>(m_UnorderedStoreBoxes.Count);

        for (int index = 0; index < m_BoxOrder.Count; index++)
        {
            // Only the first matching box per id is taken; duplicate ids fall through to the
            // leftovers below.
            for (int j = m_UnorderedStoreBoxes.Count - 1; j >= 0; j--)
            {
                if (m_BoxOrder[index] == m_UnorderedStoreBoxes[j].ItemId)
                {
                    list.Add(m_UnorderedStoreBoxes[j]);
                    m_UnorderedStoreBoxes.RemoveAt(j);
                    break;
                }
            }
        }

        // We don't expect this to happen, but in any case throw an error and sort the list using the remaining boxes, if any.
        if (m_UnorderedStoreBoxes.Count > 0)
        {
            Debug.LogError("Not all packs are specified in the list m_BoxOrder in BarbieStoreScrollData. Adding the unspecified packs at the end of the list");
            for (int i = 0; i < m_UnorderedStoreBoxes.Count; i++)
            {
                list.Add(m_UnorderedStoreBoxes[i]);
            }
        }

        return list;
    }

    [ContextMenu("Load all packs")]
    protected void LoadAllPacksInSceneForDebug()
    {
    }
}
