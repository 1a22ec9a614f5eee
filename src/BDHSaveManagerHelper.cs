/*
 * Support routines for saving and restoring room objects. They trim instance names, build unused
 * keys in a room's save Hashtable, recreate an InteractiveObject from its saved entry, and decide
 * which objects belong in a save. LoadInteractiveObjectFromData reads the PrefabPath and
 * ObjectPosition keys, and IsObjectDynamicAndSavable filters objects through a chain of component
 * and flag checks.
 */
using System.Collections;
using static GameEnums;
using UnityEngine;

public static class BDHSaveManagerHelper
{
    /// <summary>
    /// Cuts the name at whichever comes first, the first '(' or the first space. For example,
    /// "Chair (Clone)" has its space at 5 and its '(' at 6, giving "Chair"; "Lamp(Clone)" gives
    /// "Lamp"; a name with neither comes back unchanged. A null input throws on IndexOf.
    /// </summary>
    public static string FormatObjectName(string input)
    {
        string processedString = input;

        // The clone object added by unity comes with a set of extra syntax at the end
        int cloneWordIndex = processedString.IndexOf('(');
        int spaceWorkIndex = processedString.IndexOf(" ");
        int firstOccurenceIndex = -1;
        if (cloneWordIndex >= 0)
        {
            firstOccurenceIndex = cloneWordIndex;
        }
        if (spaceWorkIndex >= 0)
        {
            if (firstOccurenceIndex < 0 || spaceWorkIndex < firstOccurenceIndex)
            {
                firstOccurenceIndex = spaceWorkIndex;
            }
        }

        if (firstOccurenceIndex >= 0)
        {
            processedString = processedString.Remove(firstOccurenceIndex);
        }

        return processedString;
    }

    /// <summary>
    /// Generate the unique key names for each saved object. An object prefab path might not be unique and can be reused in one or more instances per room
    /// </summary>
    /// <param name="baseString">The base naming comes from all the save data already created -> The prefab path</param>
    /// <param name="hashTable">The actual room save data</param>
    /// <returns></returns>
    public static string GenerateUniqueId(string baseString, Hashtable hashTable)
    {
        // Counting starts at 0, so the first candidate is baseString followed by 0. With keys
        // "Chair0" and "Chair1" already present, the loop tries Chair0, then Chair1, then returns
        // "Chair2".
        int idCount = 0;
        string generatedId = baseString+idCount;
        bool uniqueString = false;
        int failsafeCount =0;
        // The iteration limit bounds the search. If the limit is reached, the last generated
        // candidate is returned without another ContainsKey check.
        while (uniqueString == false && failsafeCount < GameConstants.Common.WHILE_LOOP_CALCULATION_ITERATION_LIMIT)
        {
            failsafeCount++;
            if (hashTable.ContainsKey(generatedId) == false)
            {
                uniqueString = true;
            }
            else
            {
                idCount++;
                generatedId = baseString + idCount;
            }
        }

        return generatedId;
    }

    public static InteractiveObject LoadInteractiveObjectFromData(Hashtable loadedData, bool initializeObject = true, bool placeInPosition = true)
    {
        // If the PrefabPath key is missing, the Hashtable gives null and ToString then throws.
        string prefabPath = loadedData["PrefabPath"].ToString();
        Vector3 objectPosition = SerializationHelper.DeSerializeVector3(loadedData["ObjectPosition"]);

        // The path is resolved through Resources, so it must be relative to a Resources folder. If
        // nothing loads, the method returns null and nothing is instantiated.
        InteractiveObject prefab = Resources.Load<InteractiveObject>(prefabPath);

        if (prefab != null)
        {
            // Instantiation and parenting
            InteractiveObject loadedObject = GameObject.Instantiate(prefab);
            loadedObject.transform.parent = FlowManager.Instance.CurrentView.transform;

            // Load has to be called before everything else to ensure that all the dependency list are correct
            loadedObject.Load(loadedData);

            // Initialization with proper shape
            if (initializeObject)
            {
                loadedObject.Initialize();
            }

            // Geometry
            if (placeInPosition)
            {
                // Position is applied last, after Load and Initialize, so it overrides any
                // placement those calls make.
                loadedObject.transform.position = objectPosition;
            }
            
            return loadedObject;
        }

        return null;
    }

    /// <summary>
    /// Every gate must pass. The object is draggable or forced to save; it has an
    /// InteractableComponent and no CharacterComponent; it has no customization component, or one
    /// whose shape isn't ON_CHARACTER on an active object; it isn't held in a character's hands;
    /// and for room saves it allows saving by room. A stacked object also needs its stack base to
    /// pass, checked recursively with the same flag, unless the base is the object itself.
    /// </summary>
    public static bool IsObjectDynamicAndSavable(InteractiveObject targetObject, bool savingFromRoom = false)
    {
        if (targetObject.IsDraggable || InteractiveObjectHelper.HasAttribute(targetObject, eAttributes.FORCE_SAVE))
        {
            if (targetObject.GetInteractiveComponent<InteractableComponent>() != null && targetObject.GetInteractiveComponent<CharacterComponent>() == null)
            {
                if (targetObject.GetInteractiveComponent<CharacterCustomizationComponent>() == null || (targetObject.GetInteractiveComponent<CharacterCustomizationComponent>().Shape != eVisualComponentShape.ON_CHARACTER && targetObject.gameObject.activeSelf))
                {
                    if (targetObject.GetInteractiveComponent<InHandSpecificationsComponent>() == null || targetObject.GetInteractiveComponent<InHandSpecificationsComponent>().CurrentCharacterHandsManager == null)
                    {
                        if (savingFromRoom == false || targetObject.IsSavableByRoom)
                        {
                            StackableComponent sc = targetObject.GetInteractiveComponent<StackableComponent>();
                            if (sc != null)
                            {
                                StackableComponent stackBase = sc.GetStackBase(true);
                                InteractiveObject baseObject = stackBase.InteractiveObject;
                                if (baseObject != targetObject && !IsObjectDynamicAndSavable(baseObject, savingFromRoom))
                                {
                                    return false;
                                }
                            }

                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    public static bool IsObjectCharacterObject(InteractiveObject targetObject)
    {
        // Any object carrying a CharacterComponent counts, and IsObjectDynamicAndSavable rejects
        // every such object.
        if (targetObject.GetInteractiveComponent<CharacterComponent>() != null)
        {
            return true;
        }
        return false;
    }
}
