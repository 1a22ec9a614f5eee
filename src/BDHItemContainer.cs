/*
 * Declares a draggable item container subtype that adds no members.
 */
using UnityEngine;

public class BDHItemContainer : DraggableItemContainer
{
}
