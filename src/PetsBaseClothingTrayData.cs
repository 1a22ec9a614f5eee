using System.Collections.Generic;

/// <summary>
/// Filters the base tray's item list so that every locked item is dropped. The list returned by the
/// base is modified and then returned.
/// </summary>
public class PetsBaseClothingTrayData : TrayData
{
    public override List<WinnableObject> GetDataList()
    {
        List<WinnableObject> itemsList = base.GetDataList();

        // Walks from the end so that a removal doesn't skip the next item.
        for (int i = itemsList.Count - 1; i >= 0; i--)
        {
            WinnableObject winnableObject = itemsList[i];
            bool shouldRemove = false;

            // Remove the locked ones
            if (winnableObject.IsLocked)
            {
                shouldRemove = true;
            }

            if (shouldRemove)
            {
                itemsList.Remove(winnableObject);
            }
        }

        return itemsList;
    }
}
