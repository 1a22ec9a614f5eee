/*
 * Builds the visual for an item container. The prefab path comes from the tab tray data, and the
 * prefab is loaded through Resources and kept in a static cache shared by every loader. An
 * instance is then parented under the container, scaled and initialized with the same data. A null
 * tray data or a failed load yields null. Any loader's OnDestroy, like ClearCachedResources,
 * empties the cache for all loaders.
 */
using System.Collections.Generic;
using UnityEngine;


public class ItemContainerVisualLoader : MonoBehaviour
{
    public const string SEED_SHED_CONTAINER_VISUAL = "Prefabs/Trays/ItemContainerVisuals/SeedShedVisualContainer";

    bool m_CacheResources = true;
    static Dictionary<string, ItemContainerVisual> m_ContainerVisualPathToResourceDictionary = new Dictionary<string, ItemContainerVisual>();

    protected void OnDestroy()
    {
        m_ContainerVisualPathToResourceDictionary.Clear();
    }

    public void Init() { }

    public ItemContainerVisual LoadVisualContainer(GameObject itemContainerObject, TabTrayData tabTrayData)
    {
        if (tabTrayData != null)
        {
            ItemContainerVisual itemContainerVisualPrefab = GetItemContainerResource(tabTrayData.GetItemContainerVisualPrefabPath());

            if (itemContainerVisualPrefab != null)
            {
                ItemContainerVisual itemContainerVisualInstance = Instantiate(itemContainerVisualPrefab, itemContainerObject.transform);
                // Multiplies the prefab's own scale instead of replacing it.
                itemContainerVisualInstance.transform.localScale *= BDHScrollDataItem.GetItemScale(1f, 1.55f);
                itemContainerVisualInstance.Init(tabTrayData);
                return itemContainerVisualInstance;
            }
        }

        return null;
    }

    public void ClearCachedResources()
    {
        m_ContainerVisualPathToResourceDictionary.Clear();
    }

    private ItemContainerVisual GetItemContainerResource(string itemKey)
    {
        ItemContainerVisual itemResource = null;
        if (m_CacheResources && m_ContainerVisualPathToResourceDictionary.ContainsKey(itemKey))
        {
            itemResource = m_ContainerVisualPathToResourceDictionary[itemKey];
        }
        else
        {
            itemResource = Resources.Load<ItemContainerVisual>(itemKey);
            if (m_CacheResources)
            {
                // A failed load stores null too, so later calls for that path return null without
                // loading again until the cache is cleared.
                m_ContainerVisualPathToResourceDictionary.Add(itemKey, itemResource);
            }
        }

        return itemResource;
    }
}
