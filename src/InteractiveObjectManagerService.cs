using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Central registry of loaded interactive objects, keyed by collider for touch lookups, plus a
/// resource cache and a pool of reusable instances keyed by the hash of their name.
/// </summary>
public class InteractiveObjectManagerService : MonoBehaviour
{
    private const int CLEAN_CACHED_POOL_PER_LIST_PRE_ALLOCATED_SIZE = 10;

    [SerializeField]
    protected bool m_EnableDebug;

    /// <summary>
    /// reference to all the InteractiveObjects currently loaded.
    /// </summary>
    protected List<InteractiveObject> m_InteractiveObjects = new List<InteractiveObject>();
    /// <summary>
    /// reference to all the InteractiveObject currently seen by the camera.
    /// </summary>
    protected List<InteractiveObject> m_CurrentlySeenInteractiveObjects = new List<InteractiveObject>();
    /// <summary>
    /// reference to all the InteractiveObject currently in the Camera frustrum.
    /// </summary>
    protected List<InteractiveObject> m_CurrentFrustrumInteractiveObjects = new List<InteractiveObject>();
    /// <summary>
    /// reference to all the InteractiveObject currently located on the current camera floor.
    /// </summary>
    protected List<InteractiveObject> m_ObjectsOnCurrentFloor = new List<InteractiveObject>();
    /// <summary>
    /// reference to all the InteractiveComponent currently in the Camera frustrum.
    /// </summary>   
    protected List<BaseInteractiveComponent> m_InteractiveComponentsInFrustrum = new List<BaseInteractiveComponent>();
    /// <summary>
    /// reference to all the BaseInteractiveComponent currently located on the current camera floor.
    /// </summary>
    protected List<BaseInteractiveComponent> m_InteractiveComponentsOnFloor = new List<BaseInteractiveComponent>();
    /// <summary>
    /// reference to the InteractionBlockers linked with their respective collider, used to set specific area of the game as interaction free (under their own authority). example: in the middle of dragging an object, we need to check if we are not releasing it on another object.
    /// also used to specify a special management for a given object, is there are multiple thing to be done.
    /// </summary> 
    protected Dictionary<Collider, InteractionBlocker> m_InteractionBlockers = new Dictionary<Collider, InteractionBlocker>();
    /// <summary>
    /// reference to the names of all known interactive objects
    /// </summary>
    protected List<string> m_ObjectNames = new List<string>();
    protected Dictionary<Collider, InteractiveObject> m_ColliderToInteractiveObject = new Dictionary<Collider, InteractiveObject>();
    protected Dictionary<Collider, InteractionReceiver> m_ColliderToInteractionReceiver = new Dictionary<Collider, InteractionReceiver>();

    /// <summary>
    /// Loaded prefabs keyed by the hash of their resource path; the hash set mirrors the keys and
    /// must be cleared and filled together with the dictionary.
    /// </summary>
    private Dictionary<int, InteractiveObject> m_InteractiveObjectResourceDictionary = new Dictionary<int, InteractiveObject>();
    private HashSet<int> m_InteractiveObjectResourceHashSet = new HashSet<int>();

    /// <summary>
    /// Pool of spare instances, one list per hash of the formatted name; the hash set mirrors the
    /// dictionary keys and both must change together.
    /// </summary>
    private Dictionary<int, List<InteractiveObject>> m_CachedCleanInteractiveObjectDictionary = new Dictionary<int, List<InteractiveObject>>();
    private HashSet<int> m_CachedCleanInteractiveObjectHashSet = new HashSet<int>();

    private void Update()
    {
    }

    /// <summary>
    /// Pooled objects are destroyed here because they are parented to this service and would
    /// otherwise outlive their bookkeeping; every container is set to null afterwards, so no method
    /// may run after destruction.
    /// </summary>
    private void OnDestroy()
    {
        m_InteractiveObjects.Clear();
        m_InteractiveObjects = null;

        m_CurrentlySeenInteractiveObjects.Clear();
        m_CurrentlySeenInteractiveObjects = null;

        m_ColliderToInteractiveObject.Clear();
        m_ColliderToInteractiveObject = null;

        m_ColliderToInteractionReceiver.Clear();
        m_ColliderToInteractionReceiver = null;

        m_InteractionBlockers.Clear();
        m_InteractionBlockers = null;

        m_ObjectNames.Clear();
        m_ObjectNames = null;

        m_InteractiveObjectResourceDictionary.Clear();
        m_InteractiveObjectResourceDictionary = null;

        m_InteractiveObjectResourceHashSet.Clear();
        m_InteractiveObjectResourceHashSet = null;

        //destroy every objects remaining in the clean object pool.
        foreach (KeyValuePair<int, List<InteractiveObject>> iteratedPair in m_CachedCleanInteractiveObjectDictionary)
        {
            for (int i = 0; i < iteratedPair.Value.Count; i++)
            {
                if (iteratedPair.Value[i] != null)
                {
                    iteratedPair.Value[i].StartDestruction(false);
                }
            }
            iteratedPair.Value.Clear();
        }
        m_CachedCleanInteractiveObjectDictionary.Clear();
        m_CachedCleanInteractiveObjectDictionary = null;
        m_CachedCleanInteractiveObjectHashSet.Clear();
        m_CachedCleanInteractiveObjectHashSet = null;
    }

    public void Init()
    {
    }

    /// <summary>
    /// Unlike OnDestroy, the containers stay allocated so the service can be reused; blockers and
    /// names are left untouched here.
    /// </summary>
    public void CleanUp()
    {
        m_InteractiveObjects.Clear();
        m_ColliderToInteractionReceiver.Clear();
        m_ColliderToInteractiveObject.Clear();
        m_InteractiveObjectResourceDictionary.Clear();
        m_InteractiveObjectResourceHashSet.Clear();

        //destroy every objects remaining in the clean object pool.
        foreach (KeyValuePair<int, List<InteractiveObject>> iteratedPair in m_CachedCleanInteractiveObjectDictionary)
        {
            for (int i = 0; i < iteratedPair.Value.Count; i++)
            {
                if (iteratedPair.Value[i] != null)
                {
                    iteratedPair.Value[i].StartDestruction(false);
                }
            }
            iteratedPair.Value.Clear();
        }
        m_CachedCleanInteractiveObjectDictionary.Clear();
        m_CachedCleanInteractiveObjectHashSet.Clear();
    }

    /// <summary>
    /// register the InteractiveObject in the lists.
    /// </summary>
    public void RegisterInteractiveObject(InteractiveObject interactiveObject)
    {
        // A null object is logged and skipped so it never reaches the collider dictionaries, where
        // a null key would throw.
        if (interactiveObject == null)
        {
            Debug.LogError("Trying to register a null interactive object to the InteractiveObjectManagerService");
            return;
        }
        // Local registration comes before the other services so that they can already resolve the
        // object through this service.
        Register(interactiveObject);
        RegisterObjectToOtherServices(interactiveObject);
    }
    
    /// <summary>
    /// unregister the InteractiveObject in the lists.
    /// </summary> 
    public void UnregisterInteractiveObject(InteractiveObject interactiveObject)
    {
        if (interactiveObject == null)
        {
            Debug.LogError("Trying to unregister a null interactive object to the InteractiveObjectManagerService");
            return;
        }
        // Reverse order of registration: other services drop their references first, then the
        // local lookups are removed.
        UnregisterObjectsFromOtherServices(interactiveObject);
        Unregister(interactiveObject);
    }

    /// <summary>
    /// register the InteractionBlocker in the dictionnary.
    /// </summary>
    public void RegisterInteractionBlocker(InteractionBlocker interactionBlocker)
    {
        // A blocker whose collider is already known is ignored, so the first blocker registered
        // for a collider keeps it.
        if (!m_InteractionBlockers.ContainsKey(interactionBlocker.Collider))
        {
            m_InteractionBlockers.Add(interactionBlocker.Collider, interactionBlocker);
        }
    }

    /// <summary>
    /// unregister the InteractionBlocker in the dictionnary.
    /// </summary>    
    public void UnregisterInteractionBlocker(InteractionBlocker interactionBlocker)
    {
        // The null check on the dictionary is needed because OnDestroy sets it to null and
        // blockers may unregister afterwards.
        if (interactionBlocker != null &&
            m_InteractionBlockers != null &&
            m_InteractionBlockers.ContainsKey(interactionBlocker.Collider))
        {
            m_InteractionBlockers.Remove(interactionBlocker.Collider);
        }
    }

    /// <summary>
    /// get an InteractionBlocker for the associated collider.
    /// </summary> 
    public InteractionBlocker GetInteractionBlocker(Collider collider)
    {
        if (m_InteractionBlockers.ContainsKey(collider))
        {
            return m_InteractionBlockers[collider];
        }

        return null;
    }

    /// <summary>
    /// get an InteractiveObject for the associated collider.
    /// </summary>
    public InteractiveObject GetInteractiveObjectFromCollider(Collider collider)
    {
        // A direct object collider wins over a receiver collider; a receiver hit resolves to the
        // object that owns the receiver.
        if (m_ColliderToInteractiveObject.ContainsKey(collider))
        {
            return m_ColliderToInteractiveObject[collider];
        }
        else if (m_ColliderToInteractionReceiver.ContainsKey(collider))
        {
            return m_ColliderToInteractionReceiver[collider].InteractiveObject;
        }

        return null;
    }

    /// <summary>
    /// Tries to get the InteractiveObject by name.
    /// </summary>
    public InteractiveObject FindInteractiveObjectByName(string name)
    {
        // Linear search that returns the first match only; when names are duplicated, registration
        // order decides which object is returned.
        return m_InteractiveObjects.Find(x => x.CachedName.Equals(name));
    }

    /// <summary>
    /// Get all the InteractiveObject linked to the currently seen rooms by the camera service.
    /// </summary>
    public List<InteractiveObject> GetInteractiveObjectsInCurrentlySeenRooms()
    {
        // The same list instance is returned on every call and refilled each time, so callers must
        // not hold on to it across calls.
        m_CurrentlySeenInteractiveObjects.Clear();

        List<Room> currentlySeenRooms = GameServices.Instance.CameraInteractiveObjectService.CurrentlySeenRooms;
        for (int i = 0; i < currentlySeenRooms.Count; i++)
        {
            // An object listed in two seen rooms is added twice; nothing here removes duplicates.
            m_CurrentlySeenInteractiveObjects.AddRange(currentlySeenRooms[i].InteractiveObjects);
        }
        return m_CurrentlySeenInteractiveObjects;
    }
    
    /// <summary>
    /// Get all the InteractiveObject in the camera frustrum.
    /// </summary>
    public List<InteractiveObject> GetInteractiveObjectsInCameraFrustrum(bool draggableOnly = true, float horizontalFrustrumOffset = 0f, float verticalFrustrumOffset = 0f)
    {
        m_CurrentFrustrumInteractiveObjects.Clear();

        Camera camera = GameServices.Instance.CameraInteractiveObjectService.Camera;

        if (camera != null)
        {
            //compute the camera frustrum planes to verify if the object collider are colliding with it
            Plane[] cameraPlanes = CalculateFrustrumPlanes(camera, horizontalFrustrumOffset, verticalFrustrumOffset);

            // Only objects in currently seen rooms are tested, so an object in the frustum whose
            // room is not seen is never returned.
            List<InteractiveObject> objectSeenInRoom = GetInteractiveObjectsInCurrentlySeenRooms();
            for (int i = 0; i < objectSeenInRoom.Count; i++)
            {
                InteractiveObject iteratedInteractiveObject = objectSeenInRoom[i];
                if (IsInteractiveObjectInFrustrum(iteratedInteractiveObject, cameraPlanes, draggableOnly) == true)
                {
                    m_CurrentFrustrumInteractiveObjects.Add(iteratedInteractiveObject);
                }
            }
        }
        return m_CurrentFrustrumInteractiveObjects;
    }

    /// <summary>
    /// Get all the InteractiveComponent of type T in the camera frustrum.
    /// </summary>
    public List<BaseInteractiveComponent> GetInteractiveComponentsInCameraFrustrum<T>() where T : BaseInteractiveComponent
    {
        // Draggable filtering is turned off here so every object in view is considered, not only
        // draggable ones.
        m_InteractiveComponentsInFrustrum.Clear();

        List<InteractiveObject> objectInFrustrumTable = GetInteractiveObjectsInCameraFrustrum(false, 0f, 0f);
        for (int i = 0; i < objectInFrustrumTable.Count; i++)
        {
            T interactiveComponent = objectInFrustrumTable[i].GetInteractiveComponent<T>();
            if (interactiveComponent != null)
            {
                m_InteractiveComponentsInFrustrum.Add(interactiveComponent);
            }
        }
        return m_InteractiveComponentsInFrustrum;
    }

    /// <summary>
    /// Get all the InteractiveObject on the current camera floor, wherever they are or if they are visible or not.
    /// </summary>
    public List<InteractiveObject> GetInteractiveObjectsOnCurrentFloor()
    {
        m_ObjectsOnCurrentFloor.Clear();

        Floor floor = GameServices.Instance.CameraInteractiveObjectService.CurrentFloor;

        if (floor != null)
        {
            for (int i = 0; i < floor.Rooms.Count; i++)
            {
                m_ObjectsOnCurrentFloor.AddRange(floor.Rooms[i].InteractiveObjects);
            }
        }

        return m_ObjectsOnCurrentFloor;
    }
    
    /// <summary>
    /// Get all the InteractiveComponent of type T on the camera floor.
    /// </summary>
    public List<BaseInteractiveComponent> GetInteractiveComponentsOnCurrentFloor<T>() where T : BaseInteractiveComponent
    {
        m_InteractiveComponentsOnFloor.Clear();

        // Despite the variable name, this list holds the floor objects and not the frustum result.
        List<InteractiveObject> objectInFrustrumTable = GetInteractiveObjectsOnCurrentFloor();
        for (int i = 0; i < objectInFrustrumTable.Count; i++)
        {
            T interactiveComponent = objectInFrustrumTable[i].GetInteractiveComponent<T>();
            if (interactiveComponent != null)
            {
                m_InteractiveComponentsOnFloor.Add(interactiveComponent);
            }
        }
        return m_InteractiveComponentsOnFloor;
    }
    /// <summary>
    /// Apply a given function on all the interactive objects.
    /// </summary>
    public void RunFunctionOnAllObjects(bool onCurrentFloorOnly, Action<InteractiveObject> processFunction)
    {
        // Iterating backwards lets the callback unregister the current object from the full list
        // without skipping the next one.
        List<InteractiveObject> interactiveObjects = onCurrentFloorOnly == true ? GetInteractiveObjectsOnCurrentFloor() : m_InteractiveObjects;

        for (int i = interactiveObjects.Count - 1; i >= 0; i--)
        {
            if (interactiveObjects[i] != null)
            {
                processFunction(interactiveObjects[i]);
            }
        }
    }

    /// <summary>
    /// Get if a given InteractiveObject is inside the main camera Frustrum or not.
    /// </summary>
    public bool IsInteractiveObjectInCameraFrustrum(InteractiveObject interactiveObject, float horizontalFrustrumOffset = 0f, float verticalFrustrumOffset = 0f)
    {
        Camera camera = GameServices.Instance.CameraInteractiveObjectService.Camera;
        if (camera != null)
        {
            //compute the camera frustrum planes to verify if the object collider are colliding with it
            Plane[] cameraPlanes = CalculateFrustrumPlanes(camera, horizontalFrustrumOffset, verticalFrustrumOffset);
            return IsInteractiveObjectInFrustrum(interactiveObject, cameraPlanes, false);
        }

        return false;
    }

    /// <summary>
    /// Load the interactive object resource at the given path 
    /// </summary>
    public InteractiveObject LoadInteractiveObject(string objectPath)
    {
        // The cache key is the string hash, so two paths with the same hash share one cached
        // prefab.
        int hashKey = objectPath.GetHashCode();

        //the resource is already preloaded, instantiate it
        if (m_InteractiveObjectResourceHashSet.Contains(hashKey) &&
            m_InteractiveObjectResourceDictionary[hashKey] != null)
        {
            // Always returns a new instance; the cached prefab itself is never handed out.
            InteractiveObject loadedInstance = GameObject.Instantiate(m_InteractiveObjectResourceDictionary[hashKey]);
            return loadedInstance;
        }
        //load the resource and cache it in memory
        else
        {
            // A failed load caches nothing and returns null, so the same path is loaded again on
            // every later call.
            InteractiveObject loadedResource = Resources.Load<InteractiveObject>(objectPath);
            if (loadedResource != null)
            {
                m_InteractiveObjectResourceDictionary.Add(hashKey, loadedResource);
                m_InteractiveObjectResourceHashSet.Add(hashKey);

                InteractiveObject loadedInstance = GameObject.Instantiate(loadedResource);
                return loadedInstance;
            }
        }

        return null;
    }

    /// <summary>
    /// Clears the resources that have been preloaded.
    /// </summary>
    public void ClearCachedResources()
    {
        m_InteractiveObjectResourceDictionary.Clear();
        m_InteractiveObjectResourceHashSet.Clear();
    }

    private static readonly Vector3 STORE_AWAY_OBJECT_POSITION = new Vector3(-99f, -99f, -99f);
    /// <summary>
    /// Add a given InteractiveObject to the clean cached pool column.
    /// </summary>
    public void AddObjectToCachedCleanObjectPool(InteractiveObject objectToAdd, bool storeAwayObject = true)
    {
        // Objects are pooled by the hash of their formatted name, which must match the string
        // later passed to TryGetObjectFromCleanObjectPool.
        int hashKey = objectToAdd.CachedFormattedName.GetHashCode();

        //if the column does not exist, add it to the hashset and the dictionary
        if (!m_CachedCleanInteractiveObjectHashSet.Contains(hashKey))
        {
            m_CachedCleanInteractiveObjectHashSet.Add(hashKey);
            m_CachedCleanInteractiveObjectDictionary.Add(hashKey, new List<InteractiveObject>(CLEAN_CACHED_POOL_PER_LIST_PRE_ALLOCATED_SIZE));
        }

        //add the given interactiveObject to the dictionary entry and store it away far from the scene
        m_CachedCleanInteractiveObjectDictionary[hashKey].Add(objectToAdd);
        // Parking the object far away under this service keeps it out of view and ties its
        // lifetime to this service.
        if (storeAwayObject)
        {
            objectToAdd.transform.position = STORE_AWAY_OBJECT_POSITION;
            objectToAdd.transform.parent = this.transform;
        }
    }

    /// <summary>
    /// Get if possible a clean object that was added to the clean cached pool from its name.
    /// </summary>
    public InteractiveObject TryGetObjectFromCleanObjectPool(string formattedObjectName)
    {
        InteractiveObject result = null;

        int hashKey = formattedObjectName.GetHashCode();

        //try to get the object from the list, then remove it from its list
        if (m_CachedCleanInteractiveObjectHashSet.Contains(hashKey) &&
            m_CachedCleanInteractiveObjectDictionary[hashKey].Count > 0)
        {
            // The pool is used first in, first out; removing index 0 shifts the whole list.
            result = m_CachedCleanInteractiveObjectDictionary[hashKey][0];
            m_CachedCleanInteractiveObjectDictionary[hashKey].Remove(result);
        }

        return result;
    }

    /// <summary>
    /// Clears the content of the clean object pool and perform cleanup.
    /// </summary>
    public void ClearCleanObjectPool()
    {
        //destroy every objects remaining in the clean object pool.
        foreach (KeyValuePair<int, List<InteractiveObject>> iteratedPair in m_CachedCleanInteractiveObjectDictionary)
        {
            for (int i = 0; i < iteratedPair.Value.Count; i++)
            {
                if (iteratedPair.Value[i] != null)
                {
                    // Unlike CleanUp and OnDestroy, objects destroyed here are first flagged so
                    // that they are not returned to winnable.
                    iteratedPair.Value[i].ReturnToWinnable = false;
                    iteratedPair.Value[i].StartDestruction(false);
                }
            }
            iteratedPair.Value.Clear();
        }
        //clear the content of the containers
        m_CachedCleanInteractiveObjectDictionary.Clear();
        m_CachedCleanInteractiveObjectHashSet.Clear();
    }

    /// <summary>
    /// Positive offsets move the left and right planes, or the bottom and top planes, apart along
    /// world X or Y; with 0 the camera frustum is unchanged. Unity returns the planes in the order
    /// left, right, bottom, top, near, far.
    /// </summary>
    protected Plane[] CalculateFrustrumPlanes(Camera gameCamera, float horizontalFrustrumOffset = 0f, float verticalFrustrumOffset = 0f)
    {
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(gameCamera);

        //update positions of the planes in case an offset has been specified
        planes[0].Translate(new Vector3(-horizontalFrustrumOffset, 0f, 0f));
        planes[1].Translate(new Vector3(horizontalFrustrumOffset, 0f, 0f));

        planes[2].Translate(new Vector3(0f, -verticalFrustrumOffset, 0f));
        planes[3].Translate(new Vector3(0f, verticalFrustrumOffset, 0f));

        return planes;
    }

    /// <summary>
    /// Evaluate if an interactive object is inside the given frustrum planes.
    /// </summary>
    protected bool IsInteractiveObjectInFrustrum(InteractiveObject interactiveObject, Plane[] cameraPlanes, bool draggableOnly)
    {
        // An object without a collider is never in view, because the test uses the collider
        // bounds.
        bool result = false;

        if (interactiveObject != null && interactiveObject.Collider != null)
        {
            result = true;

            Bounds objectToSeeBounds = interactiveObject.Collider.bounds;
            if (draggableOnly == true && interactiveObject.IsDraggable == false)
            {
                result = false;
            }
            else if (result == true && GeometryUtility.TestPlanesAABB(cameraPlanes, objectToSeeBounds))
            {
                result = true;
            }
            else
            {
                result = false;
            }
        }
        return result;
    }

    /// <summary>
    /// Duplicate registration is harmless: every add is guarded, so the name and the mappings are
    /// stored once.
    /// </summary>
    private void Register(InteractiveObject interactiveObject)
    {
        // Register collider to InteractiveObject in dictionary for fast access
        if (interactiveObject.Collider != null && !m_ColliderToInteractiveObject.ContainsKey(interactiveObject.Collider))
        {
            m_ColliderToInteractiveObject.Add(interactiveObject.Collider, interactiveObject);
        }

        if (!m_InteractiveObjects.Contains(interactiveObject))
        {
            m_InteractiveObjects.Add(interactiveObject);
            // Names are kept in step with the object list, so they are added and removed only
            // together with it.
            m_ObjectNames.Add(interactiveObject.CachedName);
        }

        List<InteractionReceiver> interactionReceivers = interactiveObject.InteractionReceivers;
        if (interactionReceivers != null)
        {
            for (int i = 0; i < interactionReceivers.Count; i++)
            {
                InteractionReceiver currentReceiver = interactionReceivers[i];
                // Register collider to InteractionReceiver in dictionary for fast access
                if (currentReceiver.Collider != null && !m_ColliderToInteractionReceiver.ContainsKey(currentReceiver.Collider))
                {
                    m_ColliderToInteractionReceiver.Add(currentReceiver.Collider, currentReceiver);
                }
            }
        }
    }

    private void RegisterObjectToOtherServices(InteractiveObject interactiveObject)
    {
        GameServices.Instance.HouseService.UpdateObjectInRoomLists(interactiveObject, false);
        GameServices.Instance.RestockingService.RegisterRestockableObject(interactiveObject);
    }

    private void Unregister(InteractiveObject interactiveObject)
    {
        // Unregister collider from the InteractiveObject dictionary
        if (interactiveObject.Collider != null && m_ColliderToInteractiveObject.ContainsKey(interactiveObject.Collider))
        {
            m_ColliderToInteractiveObject.Remove(interactiveObject.Collider);
        }

        if (m_InteractiveObjects.Contains(interactiveObject))
        {
            m_InteractiveObjects.Remove(interactiveObject);
            m_ObjectNames.Remove(interactiveObject.CachedName);
        }

        List<InteractionReceiver> interactionReceivers = interactiveObject.InteractionReceivers;
        if (interactionReceivers != null)
        {
            for (int i = 0; i < interactionReceivers.Count; i++)
            {
                InteractionReceiver currentReceiver = interactionReceivers[i];
                // Unregister collider from the InteractionReceiver dictionary
                if (currentReceiver.Collider != null && m_ColliderToInteractionReceiver.ContainsKey(currentReceiver.Collider))
                {
                    m_ColliderToInteractionReceiver.Remove(currentReceiver.Collider);
                }
            }
        }
    }

    private void UnregisterObjectsFromOtherServices(InteractiveObject interactiveObject)
    {
        GameServices.Instance.InteractionManagerService.UnregisterInteractiveObjectFromBuffers(interactiveObject);
        GameServices.Instance.HouseService.UpdateObjectInRoomLists(interactiveObject, true);
        GameServices.Instance.RestockingService.UnregisterRestockableObject(interactiveObject);
    }
}
