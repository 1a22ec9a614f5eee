/*
 * Static helpers that walk a character save table, as written by CharacterData.SaveData, down to
 * the hands-manager data. The path goes from the top table to the nested object data, then to the
 * character component entry, then to the hands save table. One method empties that hands table in
 * place; the other collects every object Hashtable from its both-hands, left-hand and right-hand
 * lists. A missing level at any point simply ends the walk with no change or no results.
 */
using System.Collections;
using System.Collections.Generic;
using TelraTia;

public static class SaveFileParsingHelper
{
    public static void ClearCharacterHandsSaveDataFromCharacterData(Hashtable characterData)
    {
        // Modifies the caller's table in place. Only the hands table is emptied; the tables above
        // it keep their keys.
        Hashtable characterSaveData = GetDataFromHashtable<Hashtable>(characterData, CharacterData.SAVE_CHARACTER_SAVE_DATA_KEY);
        if (characterSaveData != null)
        {
            Hashtable characterComponentData = GetDataFromHashtable<Hashtable>(characterSaveData, CharacterData.SAVE_CHARACTER_COMPONENT_DATA_NAME_KEY);
            if (characterComponentData != null)
            {
                Hashtable characterHandsData = GetDataFromHashtable<Hashtable>(characterComponentData, "CharacterHandsManagerSaveData");
                if (characterHandsData != null)
                    characterHandsData.Clear();
            }
        }
    }

    /// <summary>
    /// Gets all the saved object hashtable data from the given character hashtable data.
    /// </summary>
    public static List<Hashtable> GetAllCharacterHandsObjectData(Hashtable characterData)
    {
        List<Hashtable> objectDatas = new List<Hashtable>();
        Hashtable characterSaveData = GetDataFromHashtable<Hashtable>(characterData, CharacterData.SAVE_CHARACTER_SAVE_DATA_KEY);
        if (characterSaveData != null)
        {
            Hashtable characterComponentData = GetDataFromHashtable<Hashtable>(characterSaveData, CharacterData.SAVE_CHARACTER_COMPONENT_DATA_NAME_KEY);
            if (characterComponentData != null)
            {
                Hashtable characterHandsData = GetDataFromHashtable<Hashtable>(characterComponentData, "CharacterHandsManagerSaveData");
                if (characterHandsData != null)
                {
                    // Results come in order: both-hands items, then left, then right. Entries that
                    // are not Hashtables are skipped, and an object listed in several lists is
                    // added once per list.
                    ArrayList allPossibleObjects = GetDataFromHashtable<ArrayList>(characterHandsData, "BothHandsAllItems");
                    ArrayList leftHandItems = GetDataFromHashtable<ArrayList>(characterHandsData, "LeftHandsAllItems");
                    ArrayList rightHandItems = GetDataFromHashtable<ArrayList>(characterHandsData, "RightHandsAllItems");
                    if (allPossibleObjects != null)
                    {
                        for (int i = 0; i < allPossibleObjects.Count; i++)
                        {
                            Hashtable objData = allPossibleObjects[i] as Hashtable;
                            if (objData != null)
                                objectDatas.Add(objData);
                        }
                    }
                    if (leftHandItems != null)
                    {
                        for (int i = 0; i < leftHandItems.Count; i++)
                        {
                            Hashtable objData = leftHandItems[i] as Hashtable;
                            if (objData != null)
                                objectDatas.Add(objData);
                        }
                    }
                    if (rightHandItems != null)
                    {
                        for (int i = 0; i < rightHandItems.Count; i++)
                        {
                            Hashtable objData = rightHandItems[i] as Hashtable;
                            if (objData != null)
                                objectDatas.Add(objData);
                        }
                    }
                }
            }
        }
        return objectDatas;
    }

    //****************************
    // Private methods
    //****************************
    private static T GetDataFromHashtable<T>(Hashtable data, string key)
    {
        // default(T), which is null for the Hashtable and ArrayList lookups above, is passed as
        // the fallback value.
        return data.GetValue<T>(key, default(T));
    }
}
