using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Themed item loader.
/// - Load the default prefab if no data in the hash table. (Will not instantiate anything if no default prefab was assigned)
/// - Load the correct saveloadhandler object if defined in the hash table.
/// NOTE: Once initialized using LoadItem function, DO NOT directly move/rotate/scale the themed item prefab because it will break the save/load of it.
/// </summary>
public class ThemedItemLoader : MonoBehaviour
{
#region Constants
    /// <summary>
    /// These keys form the saved layout read by LoadItem and written by SaveContent; renaming them
    /// makes previously saved data unreadable.
    /// </summary>
    private const string SAVE_CURRENT_SAVE_LOAD_HANDLER_ID_KEY = "CurrentSaveLoadHandlerId";
    private const string SAVE_CURRENT_SAVE_LOAD_HANDLER_DATA_KEY = "CurrentSaveLoadHandlerData";
#endregion //Constants

#region Inspector Fields
    [SerializeField]
    [Header("TIL - Parameters")]
    private SaveLoadHandler m_DefaultPrefabToLoad = null;

    [SerializeField]
    [Header("TTL - Special Parameters")]
    private bool m_DisableCharacterAnimationAnchor = false;
#endregion //Inspector Fields

    private SaveLoadHandler m_LoadedSaveLoadHandler = null;
    private FurnitureComponent m_FurnitureComponent = null;
    /// <summary>
    /// Reused on every save, so the table returned by SaveContent is overwritten by the next call.
    /// </summary>
    protected Hashtable m_SaveHashTable = new Hashtable();

#region Initialization
    protected void Awake()
    {
    }

    /// <summary>
    /// Clears the save table before unloading; any table returned earlier by SaveContent is emptied
    /// too, since it is the same instance.
    /// </summary>
    protected void OnDestroy()
    {
        m_SaveHashTable.Clear();
        m_SaveHashTable = null;
        UnloadItem();
    }

    /// <summary>
    /// Loads the item with hash table data.
    /// </summary>
    /// <param name="loadData">Load data.</param>
    public void LoadItem(Hashtable loadData)
    {
        // With null data or no id key the id stays empty, which makes InstantiateItem fall back to
        // the default prefab.
        string saveLoadHandlerId = string.Empty;
        Hashtable saveLoadHandlerData = null;
        if (loadData != null && loadData.ContainsKey(SAVE_CURRENT_SAVE_LOAD_HANDLER_ID_KEY))
        {
            saveLoadHandlerId = loadData[SAVE_CURRENT_SAVE_LOAD_HANDLER_ID_KEY].ToString();
            if (loadData.ContainsKey(SAVE_CURRENT_SAVE_LOAD_HANDLER_DATA_KEY))
            {
                saveLoadHandlerData = loadData[SAVE_CURRENT_SAVE_LOAD_HANDLER_DATA_KEY] as Hashtable;
            }
        }

        // Must come before Load, which runs on the handler this call creates; Load receives null
        // when no data was saved.
        InstantiateItem(saveLoadHandlerId);

        if (m_LoadedSaveLoadHandler != null)
        {
            m_LoadedSaveLoadHandler.Load(saveLoadHandlerData);
        }
    }

    /// <summary>
    /// Unloads the currently loaded ThemedItem.
    /// </summary>
    public void UnloadItem()
    {
        if (m_LoadedSaveLoadHandler != null)
        {
            m_LoadedSaveLoadHandler.Unload();
        }

        m_LoadedSaveLoadHandler = null;
    }

    /// <summary>
    /// Initializes the item.
    /// </summary>
    public void InitializeItem(System.Action<InteractiveObject> onInteractiveObjectInitialized)
    {
        if (m_LoadedSaveLoadHandler != null)
        {
            m_LoadedSaveLoadHandler.OnInteractiveObjectInitialized += onInteractiveObjectInitialized;
            m_LoadedSaveLoadHandler.Init();
        }
    }
#endregion //Initialization

    /// <summary>
    /// Save the currently loaded themed item.
    /// </summary>
    public Hashtable SaveContent()
    {
        m_SaveHashTable.Clear();
        if (m_LoadedSaveLoadHandler != null)
        {
            // An empty table is returned when nothing is loaded, which LoadItem then treats as a
            // request for the default prefab.
            m_SaveHashTable.Add(SAVE_CURRENT_SAVE_LOAD_HANDLER_ID_KEY, m_LoadedSaveLoadHandler.GetInteractiveObjectId<FurnitureComponent>());
            m_SaveHashTable.Add(SAVE_CURRENT_SAVE_LOAD_HANDLER_DATA_KEY, m_LoadedSaveLoadHandler.SaveContent());
        }
        return m_SaveHashTable;
    }

    /// <summary>
    /// Swaps the loaded item.
    /// </summary>
    /// <param name="newSaveLoadHandler">The new save load handler.</param>
    /// <param name="newFurnitureComponent">The new furniture component.</param>
    public void SwapLoadedItem(SaveLoadHandler newSaveLoadHandler, FurnitureComponent newFurnitureComponent)
    {
        m_LoadedSaveLoadHandler = newSaveLoadHandler;
        m_FurnitureComponent = newFurnitureComponent;
        // Assumes a non-null furniture component, unlike InstantiateItem which checks for null.
        m_FurnitureComponent.ThemedItemLoader = this;
        TryToDisableAnimationAnchor();
    }

#region Private Helpers
    /// <summary>
    /// Instantiates the item with directory folder id reference.
    /// </summary>
    /// <param name="itemId">Item identifier.</param>
    private void InstantiateItem(string itemId)
    {
        m_LoadedSaveLoadHandler = LoadSaveLoadHanlder(itemId);
        if (m_LoadedSaveLoadHandler != null)
        {
            m_FurnitureComponent = m_LoadedSaveLoadHandler.GetInteractiveComponent<FurnitureComponent>();
            if (m_FurnitureComponent != null)
            {
                m_FurnitureComponent.ThemedItemLoader = this;
            }
            // The item is reset to the loader's local origin; the saved data does not record its
            // transform, so moving the prefab directly is lost on reload.
            m_LoadedSaveLoadHandler.transform.parent = this.transform;
            m_LoadedSaveLoadHandler.transform.localPosition = Vector3.zero;
            m_LoadedSaveLoadHandler.transform.localEulerAngles = Vector3.zero;
            m_LoadedSaveLoadHandler.transform.localScale = Vector3.one;
            TryToDisableAnimationAnchor();
        }
    }

    /// <summary>
    /// Instantiates the themed item.
    /// If the directory has no theme based item return default;
    /// </summary>
    /// <returns>The save load handler.</returns>
    /// <param name="id">Identifier.</param>
    private SaveLoadHandler LoadSaveLoadHanlder(string id)
    {
        string path = string.Empty;
        if (!ApplicationServices.IsInstanceNull)
        {
            path = ApplicationServices.Instance.ThemedItemLoadingService.GetPrefabPath(id);
        }

        SaveLoadHandler instantiatedObjectHandler = null;
        if (!string.IsNullOrEmpty(path))
        {
            SaveLoadHandler saveLoadHandlerPrefab = Resources.Load<SaveLoadHandler>(path);
            if (saveLoadHandlerPrefab != null)
            {
                instantiatedObjectHandler = Instantiate(saveLoadHandlerPrefab);
            }
        }
        else if (m_DefaultPrefabToLoad != null)
        {
            instantiatedObjectHandler = Instantiate(m_DefaultPrefabToLoad);
        }
        return instantiatedObjectHandler;
    }

    /// <summary>
    /// Runs after every load or swap so anchors on the new item are disabled when the inspector
    /// flag is set.
    /// </summary>
    private void TryToDisableAnimationAnchor()
    {
        if (m_DisableCharacterAnimationAnchor && m_LoadedSaveLoadHandler != null)
        {
            List<CharacterAnimationAnchorComponent> animationAnchors = m_LoadedSaveLoadHandler.GetAllInteractiveComponents<CharacterAnimationAnchorComponent>();
            for (int i = 0; i < animationAnchors.Count; i++)
            {
                animationAnchors[i].AnimationAnchorEnabled = false;
            }
        }
    }

#endregion //Helpers
}
