using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Children's tops, which are the normal tops minus the names listed below.
/// </summary>
public class ChildrenTopsTrayData : RalvovikTopsTrayData
{
    //It would be best to change this to filter on the CharacterMetaData
    //however since this project is due very soon, its is safer in this case to do that change
    //during QA because I don't want to re-generate / re-import all the meta data at this point.
    private static readonly List<string> FORBIDDEN_TOP_CLOTHING = new List<string>()
    {
        "RalvovikSwimSuit02InteractiveObject",
        "RalvovikSwimSuit06InteractiveObject"
    };

    /// <summary>
    /// The exclusivity filtering in the base class runs first, then these names are removed.
    /// </summary>
    public override List<WinnableObject> GetDataList()
    {
        List<WinnableObject> items = base.GetDataList();

        // filter out to not include the bathing suits... 
        //its being locked by code until we figure it out through brand
        for (int i = items.Count - 1; i >= 0; i--)
        {
            WinnableObject item = items[i];
            if (FORBIDDEN_TOP_CLOTHING.Contains(item.WinnableObjectName))
            {
                items.Remove(item);
            }
        }

        return items;
    }
}
