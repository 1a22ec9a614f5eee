using UnityEngine;

/// <summary>
/// An object that belongs to a room and follows its life: the room initializes it with its
/// content, tells it when the room becomes the seen one again, and cleans it up on unload.
/// </summary>
public abstract class RoomBoundObject : MonoBehaviour
{
    public abstract void Initialize(bool IsCurrentlySeenRoom = false);

    public abstract void ProcessRoomBecomesCurrentlySeenPostInitialization();

    public abstract void CleanUp();
}
