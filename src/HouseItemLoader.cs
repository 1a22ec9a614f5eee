/*
 * Loads prefabs and data assets from Resources and returns new instances of them.
 * LoadInteractiveObject builds the path by concatenating folderPath and itemId, so the folder must
 * end with a slash; for example, "Prefabs/Gameplay/Kitchen/Objects/" plus
 * "AshesInteractiveObject".
 */
using UnityEngine;

public class HouseItemLoader : MonoBehaviour
{
    public static InteractiveObject LoadInteractiveObject(string itemId, string folderPath = "", bool ignoreLogError = false)
    {
        string resourceName = folderPath + itemId;
        InteractiveObject interactiveObjectToLoad = Resources.Load<InteractiveObject>(resourceName);

        // A missing resource returns null without logging; only a failed instantiation logs, and
        // ignoreLogError silences that log.
        if (interactiveObjectToLoad != null)
        {
            InteractiveObject itemInstance = Instantiate(interactiveObjectToLoad);
	        
            if (itemInstance == null)
            {
                if (!ignoreLogError)
        	    {
                    Debug.LogError("Interactive Object to load is null -  Name: " + resourceName);
                }
                
                return null;
            }

            // Strips Unity's "(Clone)" suffix so the instance carries the prefab's name.
            itemInstance.gameObject.name = itemInstance.gameObject.name.Replace("(Clone)", string.Empty);
            
            return itemInstance;
        }

        return null;
    }

    public static ItemDataHolder LoadItemDataHolder(string itemId, string folderPath = "")
    {
        ItemDataHolder itemDataToLoadCopy = Resources.Load<ItemDataHolder>(folderPath + itemId);

        // Returns a copy, so edits to it do not change the loaded asset.
        return Instantiate(itemDataToLoadCopy);
    }

    public static ItemDataHolder CloneItemDataHolder(ItemDataHolder copy)
    {
        return Instantiate(copy);
    }
}
