/*
 * Maps an interactive object to the group of related activity anchor names it belongs to. The
 * static constructor builds a fixed list of groups, each a list of object names.
 * GetAssociatedActivityGroupObjects scans those groups in order, matching on the object's
 * CachedFormattedName.
 */
using System.Collections.Generic;

public static class ActivityArrowHintDatabase
{
	private static readonly List<ActivityHintGroupData> ACTIVITY_GROUP_DATAS;
	
	public static List<string> GetAssociatedActivityGroupObjects (InteractiveObject interactiveObject)
	{
		// The first group that holds the name wins. The group's own list is returned, not a copy,
		// so a caller that edits it changes the database. Returns null when no group holds the
		// name.
		for (int i = 0; i < ActivityArrowHintDatabase.ACTIVITY_GROUP_DATAS.Count; i++)
		{
			if (ActivityArrowHintDatabase.ACTIVITY_GROUP_DATAS[i].IsObjectInList(interactiveObject))
			{
				return ActivityArrowHintDatabase.ACTIVITY_GROUP_DATAS[i].ActivityAnchorObjects;
			}
		}
		
		return null;
	}
	
	static ActivityArrowHintDatabase ()
	{
		List<ActivityHintGroupData> activityGroupDatas = new List<ActivityHintGroupData>();
		activityGroupDatas.Add(new ActivityHintGroupData(new string[]{"YogaMatCharacterAnchorInteractiveObject", "YogaMatCharacterAnchorInteractiveObject02"}));
		activityGroupDatas.Add(new ActivityHintGroupData(new string[]{"CharacterPoseStand3", "CharacterPoseStand1", "CharacterPoseStand2"}));
		activityGroupDatas.Add(new ActivityHintGroupData(new string[]{"BedCharacterAnchorInteractiveObject02", "BedCharacterAnchorInteractiveObject"}));
		activityGroupDatas.Add(new ActivityHintGroupData(new string[]{"PuppyFeederAnchorInteractiveObject0", "PuppyFeederAnchorInteractiveObject1", "PuppyFeederAnchorInteractiveObject2", "PuppyFeederAnchorInteractiveObject3", "PuppyFeederAnchorInteractiveObject4"}));
		ActivityArrowHintDatabase.ACTIVITY_GROUP_DATAS = activityGroupDatas;
		return;
	}
	
	private class ActivityHintGroupData
	{
		private List<string> m_ActivityAnchorObjects;
		public List<string> ActivityAnchorObjects
		{
			get
			{
				return this.m_ActivityAnchorObjects;
			}
		}
		
		public ActivityHintGroupData (params string[] objectNameList)
		{
			this.m_ActivityAnchorObjects = new List<string>();
			for (int i = 0; i < objectNameList.Length; i++)
			{
				this.m_ActivityAnchorObjects.Add(objectNameList[i]);
			}
			
			return;
		}
		
		/// <summary>
		/// Matching is exact, case-sensitive string equality through List.Contains, and a null
		/// interactiveObject throws.
		/// </summary>
		public bool IsObjectInList (InteractiveObject interactiveObject)
		{
			return this.m_ActivityAnchorObjects.Contains(interactiveObject.CachedFormattedName);
		}
	}
}
