/*
 * Typed manager for house tray item containers that adds nothing to its base.
 */
using UnityEngine;

public class HouseTrayItemManager : DraggableItemContainerManager
{
}
