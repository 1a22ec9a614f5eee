/*
 * Builds a garden in the editor by placing a prefab under each anchor transform, chosen by the
 * anchor's name. Assemble first refreshes the anchor lists from the children of the two roots. It
 * then looks up each anchor's name, with its last space-separated part cut off, in a dictionary
 * built from the three prefab lists. Each match is instantiated under its anchor after the
 * anchor's old children are removed. ClearGarden empties the garden anchors, and
 * UpdateFadingObjects hands the fading anchors to the showcase house; all three are run from the
 * component's context menu.
 */
using System.Collections.Generic;

using UnityEngine;

[ExecuteInEditMode]
public class GardenPlacement : MonoBehaviour
{
    /// <summary>
    /// Pairs an anchor name with the prefab placed under it; it is serializable so the lists can be
    /// filled in the inspector.
    /// </summary>
    [System.Serializable]
    public class IDtoPrefab
    {
        [SerializeField] protected string m_NodeID;
        [SerializeField] protected GameObject m_GardenPrefab;

        public IDtoPrefab () { /** nothing to do */ }

        public string NodeID
        {
            get { return this.m_NodeID; }
        }

        public GameObject GardenPrefab
        {
            get { return this.m_GardenPrefab; }
        }
    }

     
    /// <summary>
    /// Parents whose direct children become m_Anchors and m_NeighborhoodAnchors each time
    /// InitAnchors runs.
    /// </summary>
    [SerializeField] protected Transform m_AnchorRoot;
    [SerializeField] protected Transform m_NeighborhoodRoot;
        
    [Header("Fading Objects Anchors")]
    [SerializeField] protected ShowcaseHouse m_ShowcaseHouse;
	[SerializeField] protected List<Transform> m_FadingObjectsAnchors;

    [Header("Prefabs and Position Anchors")]
    [SerializeField] protected List<IDtoPrefab> m_GardenSpecific = new List<IDtoPrefab>();
    [SerializeField] protected List<IDtoPrefab> m_Fences = new List<IDtoPrefab>();
    [SerializeField] protected List<IDtoPrefab> m_Prefabs = new List<IDtoPrefab>();
    [SerializeField] protected List<Transform> m_Anchors = new List<Transform>();
    [SerializeField] protected List<Transform> m_NeighborhoodAnchors = new List<Transform>();

    #region PINNED

    [ContextMenu("Assemble Garden")]
    public void Assemble()
    {
        this.InitAnchors();

        var prefabByID = this.CreatePrefabDictionary();

        //Setup node from normal garden and neighbor hood
        var allAnchors = new List<Transform>();
        allAnchors.AddRange(m_Anchors);
        allAnchors.AddRange(m_NeighborhoodAnchors);

        for (var i = 0; i < allAnchors.Count; ++i)
        {
            string id = allAnchors[i].name;

            // Only the text before the last space is kept, so anchors named "Fence (2)" and "Fence
            // (3)" both resolve to "Fence". A name like "Oak Tree" is cut to "Oak", while a name
            // without a space is used whole.
            int new_ID_suffix = id.LastIndexOf(" ");
            if (new_ID_suffix != -1)
            {
                id = id.Substring(0, new_ID_suffix);
            }

            if (prefabByID.ContainsKey(id))
            {
                this.InstantiatePrefabAtNode(prefabByID[id], allAnchors[i]);
            }
            else
            {
                Debug.LogError(id + " base prefab not found ");
            }
        }
    }

    [ContextMenu("Clear Garden")]
    protected void ClearGarden()
    {
        this.InitAnchors();

        // Only the garden anchors are emptied; children of neighborhood anchors stay in place.
        for (var i = 0; i < m_Anchors.Count; ++i)
        {
            var node = m_Anchors[i];

            // Children are walked from the last index down because DestroyImmediate removes each
            // one at once, which would shift the indices of a forward loop.
            for (var j = node.childCount - 1; j >= 0; --j)
            {
                var child = node.GetChild(j);
                DestroyImmediate(child.gameObject);
            }
        }
    }

    [ContextMenu("Update Fading Objects")]
    protected void UpdateFadingObjects()
    {
        // Does nothing when no showcase house is assigned.
        if (m_ShowcaseHouse != null)
        {  
            m_ShowcaseHouse.UpdateFadingObjects(m_FadingObjectsAnchors);
        }
    }

    #endregion

    protected Dictionary<string, IDtoPrefab> CreatePrefabDictionary()
    {
        var dictionary = new Dictionary<string, IDtoPrefab>();

        //Create node to prefab dictionary
        var tempPrefabList = new List<IDtoPrefab>();
        tempPrefabList.AddRange(m_Fences);
        tempPrefabList.AddRange(m_Prefabs);
        tempPrefabList.AddRange(m_GardenSpecific);

        // Lists are added fences first, then prefabs, then garden-specific, and only the first
        // entry for an ID is kept. So a fence entry wins over a later entry with the same ID.
        for (var i = 0; i < tempPrefabList.Count; ++i)
        {
            if (!dictionary.ContainsKey(tempPrefabList[i].NodeID))
            {
                dictionary.Add(tempPrefabList[i].NodeID, tempPrefabList[i]);
            }
        }

        return dictionary;
    }

    protected void InstantiatePrefabAtNode(IDtoPrefab prefab, Transform node)
    {
        //Clean node before attempting to add new child
        for (var i = node.childCount - 1; i >= 0; --i)
        {
            var child = node.GetChild(i);
            DestroyImmediate(child.gameObject);
        }

        // Old children are removed even when no prefab is given, so a null entry or null prefab
        // leaves the anchor empty.
        if (prefab != null && prefab.GardenPrefab != null)
        {
            var itemPrefab = GameObject.Instantiate(prefab.GardenPrefab);
            // Setting parent keeps the instance's world pose, so local scale, position and
            // rotation are reset afterwards to place it exactly on the anchor.
            itemPrefab.transform.parent = node;
            itemPrefab.transform.localScale = Vector3.one;
            itemPrefab.transform.localPosition = Vector3.zero;
            itemPrefab.transform.localEulerAngles = Vector3.zero;
        }
    }

    protected void InitAnchors()
    {
        // With no anchor root, the method returns before touching either list, so both keep their
        // serialized contents. If only the neighborhood root is missing, the garden anchors are
        // rebuilt and the neighborhood list is kept.
        if (m_AnchorRoot == null) return;

        m_Anchors.Clear();
        for (var i = 0; i < m_AnchorRoot.childCount; ++i)
        {
            m_Anchors.Add(m_AnchorRoot.GetChild(i));
        }

        if (m_NeighborhoodRoot == null) return;

        m_NeighborhoodAnchors.Clear();
        for (var i = 0; i < m_NeighborhoodRoot.childCount; ++i)
        {
            m_NeighborhoodAnchors.Add(m_NeighborhoodRoot.GetChild(i));
        }
    }
}
