/*
 * Places one room item under an anchor chosen by screen ratio and hands save data to the item's
 * SaveLoadHandler. Load creates the item at most once: either a per-ratio special prefab or the
 * first asset path. Save, Init and GetConnectedPaintableComponents only reach the item while it is
 * loaded. Unload destroys the item so Load can run again. Paintable components are gathered from
 * other loaders, handlers and interactive objects wired in the inspector.
 */
using UnityEngine;
using ResourceAssetLoader;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

public class RoomItemLoader : Loader
{
    [Header("RIL - Parameters")]
    [SerializeField]
    protected List<AnchorByResolutionData> m_AnchorByResolutionDatas = new List<AnchorByResolutionData>();

    [SerializeField]
    [Header("RIL - Components")]
    protected List<RoomItemLoader> m_PaintableConnectedLoaders = new List<RoomItemLoader>();
    [SerializeField]
    protected List<SaveLoadHandler> m_PaintableConnectedSaveLoadHandlers = new List<SaveLoadHandler>();
    [SerializeField]
    protected List<InteractiveObject> m_PaintableConnectedInteractiveObjects = new List<InteractiveObject>();
    /// <summary>
    /// Reused buffer, cleared and refilled by each call to GetConnectedPaintableComponents.
    /// </summary>
    protected List<PaintableComponent> m_ConnectedPaintableComponents = new List<PaintableComponent>();

    protected SaveLoadHandler m_LoadedObjectSaveLoadHandler;

    protected bool m_IsLoaded;

    //////////////////////
    // GETTER / SETTERS //
    //////////////////////
    public SaveLoadHandler SaveLoadHandler { get { return m_LoadedObjectSaveLoadHandler; } }
    public bool IsLoaded { get { return m_IsLoaded; } }

    protected void OnDestroy()
    {
        m_ConnectedPaintableComponents.Clear();
        m_ConnectedPaintableComponents = null;
    }

    public void Load(Hashtable hashtable)
    {
        // A second Load while an item exists does nothing, so the hashtable is ignored rather than
        // applied again.
        if (!CanLoadItem() || m_IsLoaded)
        {
            return;
        }

        // With no asset paths nothing is created and m_IsLoaded stays false.
        if (m_AssetPaths.Keys.Count > 0)
        {
            GameObject instantiateObject = LoadAndParentAsset();
            m_LoadedObjectSaveLoadHandler = instantiateObject.GetComponent<SaveLoadHandler>();
            // The handler gets a back reference to this loader before it receives its saved
            // content.
            m_LoadedObjectSaveLoadHandler.RoomItemLoader = this;
            m_LoadedObjectSaveLoadHandler.Load(hashtable);
        }
    }

    public void Unload()
    {
        // Resets both the handler and the flag, so a later Load creates a fresh instance.
        if (m_LoadedObjectSaveLoadHandler != null)
        {
            m_LoadedObjectSaveLoadHandler.Unload();

            if (m_LoadedObjectSaveLoadHandler != null && m_LoadedObjectSaveLoadHandler.gameObject != null)
            {
                Destroy(m_LoadedObjectSaveLoadHandler.gameObject);
            }

            m_LoadedObjectSaveLoadHandler = null;
            m_IsLoaded = false;
        }
    }

    public Hashtable Save()
    {
        if (m_IsLoaded)
        {
            return m_LoadedObjectSaveLoadHandler.SaveContent();
        }

        // Callers get null for an unloaded item, not an empty table.
        return null;
    }

    public void Init()
    {
        if (m_IsLoaded)
        {
            m_LoadedObjectSaveLoadHandler.Init();
        }
    }

    /// <summary>
    /// Returns the shared buffer itself, so a list from an earlier call changes when this runs
    /// again.
    /// </summary>
    public List<PaintableComponent> GetConnectedPaintableComponents()
    {
        m_ConnectedPaintableComponents.Clear();

        for (int i = 0; i < m_PaintableConnectedLoaders.Count; i++)
        {
            // Unloaded loaders are skipped because their SaveLoadHandler is null until Load
            // creates the item.
            if (m_PaintableConnectedLoaders[i].IsLoaded)
            {
                m_ConnectedPaintableComponents.AddRange(m_PaintableConnectedLoaders[i].SaveLoadHandler.GetAllInteractiveComponents<PaintableComponent>());
            }
        }

        for (int i = 0; i < m_PaintableConnectedSaveLoadHandlers.Count; i++)
        {
            m_ConnectedPaintableComponents.AddRange(m_PaintableConnectedSaveLoadHandlers[i].GetAllInteractiveComponents<PaintableComponent>());
        }

        for (int i = 0; i < m_PaintableConnectedInteractiveObjects.Count; i++)
        {
            m_ConnectedPaintableComponents.AddRange(m_PaintableConnectedInteractiveObjects[i].GetInteractiveComponents<PaintableComponent>());
        }

        return m_ConnectedPaintableComponents;
    }

    protected virtual bool CanLoadItem()
    {
        return true;
    }

    /// <summary>
    /// Picks the first entry whose ratios include the current ratio. On an iPhone with no match, it
    /// tries the iPhone_16_9 entry, then this loader's own transform.
    /// </summary>
    protected virtual Transform GetLoadAnchorTransform()
    {
        GameEnums.eScreenRatio screenRatio = GenericFunctions.ScreenRatio;

        Transform anchor = GetAnchorForRatio(screenRatio);

        if (anchor == null && GenericFunctions.DeviceType == GameEnums.eDeviceType.IPHONE)
        {
            anchor = GetAnchorForRatio(GameEnums.eScreenRatio.iPhone_16_9);
        }

        if (anchor == null)
        {
            anchor = transform;
        }

        return anchor;
    }

    protected Transform GetAnchorForRatio(GameEnums.eScreenRatio screenRatio)
    {
        // Entries are checked in list order, so when two list the same ratio, the earlier one
        // wins.
        for (int i = 0; i < m_AnchorByResolutionDatas.Count; i++)
        {
            if (m_AnchorByResolutionDatas[i].m_ScreenRatios.Contains(screenRatio))
            {
                return m_AnchorByResolutionDatas[i].m_Transform;
            }
        }

        return null;
    }

    protected GameObject LoadAndParentAsset()
    {
        // Set before anything is created, so Load, Save and Init treat the loader as loaded from
        // here on.
        m_IsLoaded = true;

        GameEnums.eScreenRatio screenRatio = GenericFunctions.ScreenRatio;
        GameObject loadedObject = null;

        GameObject specialObject = GetSpecialObjectForRatio(screenRatio);

        // Follows the same iPhone_16_9 fallback as the anchor lookup, keeping the chosen prefab
        // and anchor consistent.
        if (specialObject == null && GenericFunctions.DeviceType == GameEnums.eDeviceType.IPHONE)
        {
            specialObject = GetSpecialObjectForRatio(GameEnums.eScreenRatio.iPhone_16_9);
        }

        // Without a special prefab, only the first key of m_AssetPaths is loaded; any other paths
        // are ignored.
        if (specialObject == null)
            loadedObject = LoadAndAssignAssetAsChildren(m_AssetPaths.Keys.ToList()[0], GetLoadAnchorTransform());
        else
        {
            loadedObject = Instantiate(specialObject);

            Transform anchor = GetLoadAnchorTransform();
            loadedObject.transform.parent = anchor;
            // Resets the local transform so the special prefab sits exactly on the anchor, as the
            // normal path does.
            loadedObject.transform.localPosition = Vector3.zero;
            loadedObject.transform.localEulerAngles = Vector3.zero;
            loadedObject.transform.localScale = Vector3.one;
        }

        return loadedObject;
    }

    /// <summary>
    /// Returns null both when no entry matches and when the matching entry has no special prefab;
    /// either way the normal asset is loaded.
    /// </summary>
    protected GameObject GetSpecialObjectForRatio(GameEnums.eScreenRatio screenRatio)
    {
        for (int i = 0; i < m_AnchorByResolutionDatas.Count; i++)
        {
            if (m_AnchorByResolutionDatas[i].m_ScreenRatios.Contains(screenRatio))
            {
                return m_AnchorByResolutionDatas[i].m_SpecialObjectToLoad;
            }
        }

        return null;
    }
}
