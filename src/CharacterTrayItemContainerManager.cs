/*
 * Clones character tray containers and swaps their visual holders. The source keeps a fresh copy
 * of its ItemDataHolder, and the clone receives the original holder object. Both scroll items are
 * updated to point at the holder now parented under them.
 */
using UnityEngine;

public class CharacterTrayItemContainerManager : DraggableItemContainerManager
{
    public override GameObject Clone(GameObject objToClone)
    {
        CharacterItemContainer characterItemContainerPrefab = objToClone.GetComponent<CharacterItemContainer>();
        CharacterTrayScrollDataItem characterTrayScrollDataItem = characterItemContainerPrefab.ScrollDataItem as CharacterTrayScrollDataItem;
        ItemDataHolder itemDataHolderPrefab = characterTrayScrollDataItem.ItemDataHolder;
       
        // Moves the holder out of the source container before cloning, so it is not part of the
        // hierarchy being copied.
        itemDataHolderPrefab.transform.parent = transform;
        GameObject clonedGameObject = base.Clone(objToClone);
        clonedGameObject.transform.SetParent(m_ScrollController.ItemContainersParent.transform);

        //Adding cloned ItemDataHolder to characterItemContainer
        characterItemContainerPrefab.TrayPair = clonedGameObject;
        // Fresh copy for the source container, placed at its origin and registered on its scroll
        // item.
        ItemDataHolder itemDataHolderClone = Instantiate(itemDataHolderPrefab);
        itemDataHolderClone.transform.parent = characterItemContainerPrefab.transform;
        itemDataHolderClone.transform.localPosition = Vector3.zero;
        characterTrayScrollDataItem.ItemDataHolder = itemDataHolderClone;

        //Adding Original ItemDataHolder to ClonecharacterItemContainer
        CharacterItemContainer characterItemContainer = clonedGameObject.GetComponent<CharacterItemContainer>();
        CharacterTrayScrollDataItem newCharacterTrayCerollDataItem = characterItemContainer.ScrollDataItem as CharacterTrayScrollDataItem;
        
        // The original holder goes under the clone and becomes its scroll item's holder.
        itemDataHolderPrefab.transform.parent = characterItemContainer.transform;
        newCharacterTrayCerollDataItem.ItemDataHolder = itemDataHolderPrefab;

        return clonedGameObject;
    }
}
