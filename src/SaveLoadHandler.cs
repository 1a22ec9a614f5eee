/*
 * Handles save data and start-up for a group of themed item loaders, interactive objects and an
 * optional furniture event controller. Load and SaveContent map each of them to a sub-hashtable
 * keyed by its formatted object name. Init runs once: it initializes the controller, the loaders
 * and each object, and reports each object through OnInteractiveObjectInitialized. It then fires
 * OnAllInteractiveObjectsInitialized once and clears it. Objects that report destruction are
 * removed from the list, so later loads, saves and lookups skip them.
 */
using UnityEngine;
using static GameEnums;

public class SaveLoadHandler : MonoBehaviour
{
    #region Inspector Fields
    [SerializeField] protected BaseFurnitureEventController m_FurnitureEventController = null;
    [Header("SLH - Components")]
    [SerializeField] protected System.Collections.Generic.List<ThemedItemLoader> m_ThemedItemLoaders = new System.Collections.Generic.List<ThemedItemLoader>();
    /// <summary>
    /// Processed in list order by Init, Load, SaveContent and the lookups; entries are removed as
    /// their objects are destroyed.
    /// </summary>
    [SerializeField] protected System.Collections.Generic.List<InteractiveObject> m_InteractiveObjectsToInit = new System.Collections.Generic.List<InteractiveObject>();
    #endregion

    #region Protected Events
    protected System.Action<InteractiveObject> m_OnInteractiveObjectInitialized;
    /// <summary>
    /// Invoked once at the end of Init and then cleared, so handlers added after that are never
    /// called by this class.
    /// </summary>
    protected System.Action m_OnAllInteractiveObjectsInitialized;
    #endregion

    #region Properties
    protected RoomItemLoader m_RoomItemLoader;
    /// <summary>
    /// Shared by every SaveContent call, which clears it first.
    /// </summary>
    protected System.Collections.Hashtable m_SaveHashTable = new System.Collections.Hashtable();
    protected bool m_PreLoadingInitialized = false;
    protected bool m_HasInitialized = false;

    public RoomItemLoader RoomItemLoader
    {
        get { return this.m_RoomItemLoader; }
        set { this.m_RoomItemLoader = value; }
    }
    #endregion

    #region Events
    /// <summary>
    /// Removing before adding keeps each handler at most once; the completion event below uses the
    /// same rule.
    /// </summary>
    public event System.Action<InteractiveObject> OnInteractiveObjectInitialized
    {
        add
        {
            this.m_OnInteractiveObjectInitialized -= value;
            this.m_OnInteractiveObjectInitialized += value;
        }
        remove
        {
            this.m_OnInteractiveObjectInitialized -= value;
        }
    }

    public event System.Action OnAllInteractiveObjectsInitialized
    {
        add
        {
            this.m_OnAllInteractiveObjectsInitialized -= value;
            this.m_OnAllInteractiveObjectsInitialized += value;
        }
        remove
        {
            this.m_OnAllInteractiveObjectsInitialized -= value;
        }
    }
    #endregion

    #region Unity Methods
    protected virtual void Awake()
    {
        for (int i = 0; i < this.m_InteractiveObjectsToInit.Count; i++)
        {
            if (this.m_InteractiveObjectsToInit[i] != null)
            {
                InteractiveObject interactiveObject = this.m_InteractiveObjectsToInit[i];
                interactiveObject.SaveLoadHandler = this;
            }
        }
    }

    /// <summary>
    /// Drops the stored save data and all listeners when the handler is destroyed.
    /// </summary>
    protected virtual void OnDestroy()
    {
        this.m_SaveHashTable.Clear();
        this.m_SaveHashTable = null;
        this.m_OnInteractiveObjectInitialized = null;
        this.m_OnAllInteractiveObjectsInitialized = null;
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Runs the one-time pre-loading hook, then hands each part its slice of the table; a null
    /// table is treated as empty. Example: with no entry under a loader's formatted name, that
    /// loader still gets LoadItem(null), while an interactive object or the furniture controller
    /// without an entry is not loaded at all.
    /// </summary>
    public virtual void Load(System.Collections.Hashtable hashTable)
    {
        this.PreLoadingInitialize();

        if (hashTable == null) // Creates an empty collection in case of the object is null
            hashTable = new System.Collections.Hashtable();

        for (int i = 0; i < this.m_ThemedItemLoaders.Count; i++)
        {
            ThemedItemLoader themedItemLoader = this.m_ThemedItemLoaders[i];

            string gameObjectName = BDHSaveManagerHelper.FormatObjectName(themedItemLoader.gameObject.name);

            System.Collections.Hashtable subHashTable = null;
            if (hashTable.ContainsKey(gameObjectName))
                subHashTable = hashTable[gameObjectName] as System.Collections.Hashtable;

            themedItemLoader.LoadItem(subHashTable);
        }

        for (int i = 0; i < this.m_InteractiveObjectsToInit.Count; i++)
        {
            InteractiveObject interactiveObject = this.m_InteractiveObjectsToInit[i];

            string gameObjectName = BDHSaveManagerHelper.FormatObjectName(interactiveObject.CachedName);

            if (hashTable.ContainsKey(gameObjectName))
                interactiveObject.Load(hashTable[gameObjectName] as System.Collections.Hashtable);
        }

        if (this.m_FurnitureEventController != null)
        {
            string gameObjectName = BDHSaveManagerHelper.FormatObjectName(m_FurnitureEventController.CachedName);
            if (hashTable.ContainsKey(gameObjectName))
                this.m_FurnitureEventController.Load(hashTable[gameObjectName] as System.Collections.Hashtable);
        }
    }

    public virtual void Unload()
    {
        for (int i = 0; i < this.m_ThemedItemLoaders.Count; i++)
        {
            this.m_ThemedItemLoaders[i].UnloadItem();
        }

        for (int i = 0; i < this.m_InteractiveObjectsToInit.Count; i++)
        {
            this.m_InteractiveObjectsToInit[i].StartDestruction(false);
        }
    }

    /// <summary>
    /// Only the children returned by GetAllChildInteractiveObjects are destroyed; the listed
    /// objects themselves stay.
    /// </summary>
    public virtual void UnloadObjectOnSurface()
    {
        for (int i = 0; i < this.m_InteractiveObjectsToInit.Count; i++)
        {
            System.Collections.Generic.List<InteractiveObject> childInteractiveObjectList = InteractiveObjectHelper.GetAllChildInteractiveObjects(this.m_InteractiveObjectsToInit[i], false);
            for (int j = 0; j < childInteractiveObjectList.Count; j++)
            {
                childInteractiveObjectList[j].StartDestruction(false);
            }
        }
    }

    public virtual void Init()
    {
        // The guard turns repeated calls into no-ops, so the completion event fires at most once.
        if (this.m_HasInitialized)
            return;
        this.m_HasInitialized = true;

        if (this.m_FurnitureEventController != null)
        {
            this.m_FurnitureEventController.Initialize(this);
        }

        for (int i = 0; i < this.m_ThemedItemLoaders.Count; i++)
        {
            ThemedItemLoader themedItemLoader = this.m_ThemedItemLoaders[i];
            // The delegate is passed by value: handlers added to OnInteractiveObjectInitialized
            // after this call are not seen by that loader.
            themedItemLoader.InitializeItem(this.m_OnInteractiveObjectInitialized);
        }

        for (int i = 0; i < this.m_InteractiveObjectsToInit.Count; i++)
        {
            InteractiveObject interactiveObject = this.m_InteractiveObjectsToInit[i];

            interactiveObject.SaveLoadHandler = this;
            interactiveObject.Initialize();
            // Lets a destroyed object drop out of m_InteractiveObjectsToInit through
            // OnInteractiveObjectDestroyed.
            interactiveObject.AddOnObjectDestroyedAction(this.OnInteractiveObjectDestroyed);

            if (this.m_OnInteractiveObjectInitialized != null)
                this.m_OnInteractiveObjectInitialized(interactiveObject);
        }

        if (this.m_FurnitureEventController != null)
        {
            // The controller is told before the external completion subscribers, such as a bathtub
            // controller's Init.
            this.m_FurnitureEventController.OnAllInteractiveObjectsInitialized();
        }

        if (this.m_OnAllInteractiveObjectsInitialized != null)
        {
            this.m_OnAllInteractiveObjectsInitialized();
            // Cleared after firing so subscribers run once and are not held afterwards.
            this.m_OnAllInteractiveObjectsInitialized = null;
        }
    }

    /// <summary>
    /// On duplicate formatted names the first entry is kept: loaders win over objects, and objects
    /// win over the controller. An empty result returns null instead of a table. The returned table
    /// is the shared field, so a later call clears what an earlier caller received.
    /// </summary>
    public virtual System.Collections.Hashtable SaveContent()
    {
        this.m_SaveHashTable.Clear();

        for (int i = 0; i < this.m_ThemedItemLoaders.Count; i++)
        {
            ThemedItemLoader themedItemLoader = this.m_ThemedItemLoaders[i];
            string gameObjectName = BDHSaveManagerHelper.FormatObjectName(themedItemLoader.gameObject.name);

            if (!this.m_SaveHashTable.ContainsKey(gameObjectName))
                this.m_SaveHashTable.Add(gameObjectName, themedItemLoader.SaveContent());
        }

        for (int i = 0; i < this.m_InteractiveObjectsToInit.Count; i++)
        {
            InteractiveObject interactiveObject = this.m_InteractiveObjectsToInit[i];

            string gameObjectName = BDHSaveManagerHelper.FormatObjectName(interactiveObject.CachedName);

            if (!this.m_SaveHashTable.ContainsKey(gameObjectName))
                this.m_SaveHashTable.Add(gameObjectName, interactiveObject.Save());
        }

        if (this.m_FurnitureEventController != null)
        {
            string gameObjectName = BDHSaveManagerHelper.FormatObjectName(m_FurnitureEventController.CachedName);

            if (!this.m_SaveHashTable.ContainsKey(gameObjectName))
                this.m_SaveHashTable.Add(gameObjectName, this.m_FurnitureEventController.Save());
        }

        return (this.m_SaveHashTable != null && this.m_SaveHashTable.Count > 0) ? this.m_SaveHashTable : null;
    }

    /// <summary>
    /// Formatted name of the object that owns the first matching component, or an empty string when
    /// none matches.
    /// </summary>
    public virtual string GetInteractiveObjectId<T>() where T : BaseInteractiveComponent
    {
        T interactiveComponent = this.GetInteractiveComponent<T>();

        if (interactiveComponent != null)
        {
            string interactiveObjectName = BDHSaveManagerHelper.FormatObjectName(interactiveComponent.InteractiveObject.gameObject.name);
            return interactiveObjectName;
        }

        return string.Empty;
    }

    /// <summary>
    /// First match in list order; null when no listed object has one.
    /// </summary>
    public virtual T GetInteractiveComponent<T>() where T : BaseInteractiveComponent
    {
        for (int i = 0; i < this.m_InteractiveObjectsToInit.Count; i++)
        {
            T interactiveComponent = this.m_InteractiveObjectsToInit[i].GetInteractiveComponent<T>();
            if (interactiveComponent != null)
            {
                return interactiveComponent;
            }
        }

        return null;
    }

    /// <summary>
    /// Concatenates the matches from every listed object in list order; with no matches the result
    /// is an empty list, not null.
    /// </summary>
    public virtual System.Collections.Generic.List<T> GetAllInteractiveComponents<T>() where T : BaseInteractiveComponent
    {
        System.Collections.Generic.List<T> interactiveComponentList = new System.Collections.Generic.List<T>();

        for (int i = 0; i < this.m_InteractiveObjectsToInit.Count; i++)
        {
            //If we have an object that contains several components of a same type
            interactiveComponentList.AddRange( this.m_InteractiveObjectsToInit[i].GetInteractiveComponents<T>() );
        }

        return interactiveComponentList;
    }
    #endregion

    #region Protected Methods
    /// <summary>
    /// Runs ProcessPreLoadingInitialization once. The flag is set after the hook, so if the hook
    /// throws, the next Load runs it again.
    /// </summary>
    protected void PreLoadingInitialize()
    {
        if (this.m_PreLoadingInitialized)
            return;
        this.ProcessPreLoadingInitialization();
        this.m_PreLoadingInitialized = true;
    }

    /// <summary>
    /// Empty hook for subclasses, reached through PreLoadingInitialize on the first Load.
    /// </summary>
    protected virtual void ProcessPreLoadingInitialization() { }

    /// <summary>
    /// Registered for each object in Init, so later loops no longer reach destroyed objects.
    /// </summary>
    protected void OnInteractiveObjectDestroyed(InteractiveObject interactiveObject)
    {
        this.m_InteractiveObjectsToInit.Remove(interactiveObject);
    }
    #endregion
}
