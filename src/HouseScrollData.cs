/// <summary>
/// Looks up scroll rows by item ID across the component list, casting each entry to
/// BDHScrollDataItem. GetIndex returns the index of the first component that has a row with a
/// matching ItemID, or -1. GetItemDataHolder skips null entries and returns the first non-null
/// holder any component yields, else null.
/// </summary>
public class HouseScrollData : ScrollData
{
	public override int GetIndex(string itemId)
	{
		int result = -1;

		for(int i = 0; i < m_ComponentList.Count; i++)
		{
			// Every component is assumed to be a TORROFENScrollDataItem; another type throws on the
			// cast.
			BDHScrollDataItem item = (BDHScrollDataItem)m_ComponentList[i];

			for(int j = 0; j < item.RowItemInfoList.Count; j ++)
			{
				BDHScrollDataItem.RowItemInfo rowItemInfo = item.RowItemInfoList[j];

				if(rowItemInfo != null && rowItemInfo.ItemID == itemId)
				{
					return i;
				}
			}
		}

		return result;
	}

	public ItemDataHolder GetItemDataHolder(string itemId)
	{
		for(int i = 0; i < m_ComponentList.Count; i++)
		{
			if(m_ComponentList[i] != null)
			{
				BDHScrollDataItem item = (BDHScrollDataItem)m_ComponentList[i];
				
				if(item != null)
				{
					ItemDataHolder itemDataHolder = item.GetItemDataHolder(itemId);
					
					if(itemDataHolder != null)
					{
						return itemDataHolder;
					}
				}
			}
		}

		return null;
	}
}
