using System;
using UnityEngine;

/// <summary>
/// A room as its floor lists it: the id its content is saved and looked up under, its index on the
/// floor, and whether the room leaves the floor's hierarchy once initialized.
/// </summary>
[Serializable]
public class RoomData
{
    [SerializeField] protected string m_RoomId;
    [SerializeField] protected int m_RoomIndex;
    [SerializeField] protected bool m_DetachFromFloorAfterInit;

    public string RoomId { get { return m_RoomId; } }
    public int RoomIndex { get { return m_RoomIndex; } }
    public bool DetachFromFloorAfterInit { get { return m_DetachFromFloorAfterInit; } }
}
