/*
 * Declares a subclass of the character tray scroll item that adds no members of its own.
 */
using UnityEngine;

public class BlissaCharacterTrayScrollDataItem : CharacterTrayScrollDataItem
{
    
}
