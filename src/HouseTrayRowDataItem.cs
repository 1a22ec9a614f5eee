/*
 * Holds one row entry's item id and prefab path in serialized fields, exposed through read-write
 * properties with no validation.
 */
using UnityEngine;

public class HouseTrayRowDataItem
{
    [SerializeField]
    protected string m_ItemID;
    [SerializeField]
    protected string m_ItemPrefabPath;
    
    //####################### PROPERTIES ##########################//
    public string ItemID
    {
        get { return m_ItemID; }
        set { m_ItemID = value; }
    }

    public string ItemPrefabPath
    {
        get { return m_ItemPrefabPath; }
        set { m_ItemPrefabPath = value; }
    }
}
