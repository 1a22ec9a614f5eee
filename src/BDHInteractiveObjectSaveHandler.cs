using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <inheritdoc cref="BaseInteractiveObjectSaveHandler"/>
public class BDHInteractiveObjectSaveHandler : BaseInteractiveObjectSaveHandler
{
	public const string SAVE_PREFAB_PATH_KEY = "PrefabPath";
	public const string SAVE_POSITION_KEY = "ObjectPosition";
	public const string SAVE_RELATIVE_POSITION = "ObjectRelativePosition";
	public const string SAVE_FORMATTED_NAME_KEY = "FormattedName";
	public const string SAVE_TIMESTAMP_KEY = "TimeStamp";
	public const string SAVE_PRIORITY_KEY = "Priority";

	#region Interactive Object Save Handler

	/// <summary>
	/// Clears and refills the object's own SaveHashTable, so the returned table is reused and
	/// overwritten by the next Save of the same object.
	/// </summary>
	public override Hashtable Save(InteractiveObject interactiveObject, Transform	relativeAnchor = null)
	{
		List<BaseInteractiveComponent>	interactiveComponents = interactiveObject.InteractiveComponents;
		Hashtable						saveHashtable = interactiveObject.SaveHashTable;

		saveHashtable.Clear();

		saveHashtable.Add(SAVE_FORMATTED_NAME_KEY, interactiveObject.CachedFormattedName);
		saveHashtable.Add(SAVE_PREFAB_PATH_KEY, interactiveObject.PrefabPath);
		saveHashtable.Add(SAVE_TIMESTAMP_KEY, interactiveObject.TimeStamp);
		// Priority is stored as an int and cast back to ePriority in
		// LoadItemPerformancePriorities.
		saveHashtable.Add(SAVE_PRIORITY_KEY, (int)interactiveObject.Priority);

		// Save <object>: Position
		if (!interactiveObject.IsSavableByRoom)
		{
			// Objects not saved by room use the caller's anchor when one is given, else the raw
			// world position.
			if (relativeAnchor != null)
			{
				Vector3 relativePosition = interactiveObject.transform.position - relativeAnchor.position;
				saveHashtable.Add(SAVE_RELATIVE_POSITION,
								  SerializationHelper.SerializeVector3(relativePosition, interactiveObject.SavePositionArray));
			}
			else
			{
				Vector3 interactiveObjectPosition = interactiveObject.transform.position;
				saveHashtable.Add(SAVE_POSITION_KEY,
								  SerializationHelper.SerializeVector3(interactiveObjectPosition, interactiveObject.SavePositionArray));
			}
		}
		else if (!GameServices.IsInstanceNull)
		{
			// If this interactive item is savable by room, we no longer want its exact position with respect to the world. Instead we save it
			// relative to its room's anchor.
			Room roomOfInteractiveObject = GameServices.Instance.HouseService.GetRoomContainingPosition(interactiveObject.transform.position);

			// When no room contains the position, the world position is stored under
			// SAVE_POSITION_KEY instead of a relative one.
			if (roomOfInteractiveObject != null)
			{
				// Special handing for windows. When we save a window that is in the middle of being tweened to its new position, because an animal
				// wants to play with it, we need to set it to be at the animal's position instead. Otherwise, save position will be the middle of
				// being tweened to the animal's position instead of actually at the animal's position. When the game auto saves while an animal is
				// playing with a window, loading single position will end up at the middle of the path to the animal instead of starting at the animals.
				if (interactiveObject.Attributes.Contains(GameEnums.eAttributes.PLAYFUL_FOR_ANIMAL)
					&& interactiveObject.GetInteractiveComponent<TransformationComponent>() != null
					&& interactiveObject.GetInteractiveComponent<TransformationComponent>().IsCurrentlyTransforming)
				{
					Vector3 roomAnchorPosition = roomOfInteractiveObject.RoomAnchor.position;
					// Uses the current x but the room's floor y and centre z, so a tween still in
					// progress does not leave a mid-path height or depth in the save.
					Vector3 relativePosition = new Vector3(interactiveObject.transform.position.x ,
						roomOfInteractiveObject.FloorPositionIndicator.position.y ,
						roomOfInteractiveObject.ZCenterAnchor.position.z
					) - roomAnchorPosition;
					saveHashtable.Add(SAVE_RELATIVE_POSITION,
					SerializationHelper.SerializeVector3(relativePosition, interactiveObject.SavePositionArray));
				}
				else
				{
					Vector3 roomAnchorPosition = roomOfInteractiveObject.RoomAnchor.position;
					Vector3 relativePosition = interactiveObject.transform.position - roomAnchorPosition;
					saveHashtable.Add(SAVE_RELATIVE_POSITION,
					SerializationHelper.SerializeVector3(relativePosition, interactiveObject.SavePositionArray));
				}



			}
			else
			{
				saveHashtable.Add(SAVE_POSITION_KEY,
								  SerializationHelper.SerializeVector3(interactiveObject.transform.position, interactiveObject.SavePositionArray));
			}
		}

        // Only components that return a non-empty table get an entry, keyed by their formatted
        // name.
        for (int i = 0; i < interactiveComponents.Count; ++i)
		{
			Hashtable interactiveComponentHashtable = interactiveComponents[i].Save();
			if (interactiveComponentHashtable != null &&
				interactiveComponentHashtable.Count > 0)
			{
				string componentName = BDHSaveManagerHelper.FormatObjectName(interactiveComponents[i].CachedName);
				saveHashtable.Add(componentName, interactiveComponentHashtable);
			}
		}

		// The table always holds at least the four header keys, so this returns null only if those
		// adds are removed.
		return saveHashtable != null && saveHashtable.Count > 0 ? saveHashtable : null;
	}

	/// <summary>
	/// A null hashtable leaves components and priorities untouched.
	/// </summary>
	public override void Load(Hashtable hashtable, InteractiveObject interactiveObject)
	{
		// Note: We don't need to Load transform - because it has been done when the interactive object is created.

		if (hashtable == null) { return; }

		List<BaseInteractiveComponent> interactiveComponents = interactiveObject.InteractiveComponents;
		for (int i = 0; i < interactiveComponents.Count; ++i)
		{
			// The presence check and the lookup both use the formatted name, as Save stores it.
			if (hashtable.ContainsKey(BDHSaveManagerHelper.FormatObjectName(interactiveComponents[i].CachedName)))
			{
				string componentName = BDHSaveManagerHelper.FormatObjectName(interactiveComponents[i].CachedName);
				Hashtable interactiveComponentHashtable = hashtable[componentName] as Hashtable;
				interactiveComponents[i].Load(interactiveComponentHashtable);
			}
		}

		// No matter the performance overhead, we load the item performance priorities always since the object saved locally does not have time stamp or priority.
		LoadItemPerformancePriorities(hashtable, interactiveObject);
	}

	/// <summary>
	/// Missing keys leave TimeStamp and Priority unchanged; values that do not parse make
	/// long.Parse or int.Parse throw.
	/// </summary>
	public override void LoadItemPerformancePriorities(Hashtable hashtable, InteractiveObject interactiveObject)
	{
		if (hashtable == null) { return; }

		if (hashtable.ContainsKey(SAVE_TIMESTAMP_KEY))
		{
            interactiveObject.TimeStamp = long.Parse(hashtable[SAVE_TIMESTAMP_KEY].ToString());
		}
		if (hashtable.ContainsKey(SAVE_PRIORITY_KEY))
		{
            int priorityValue = int.Parse(hashtable[SAVE_PRIORITY_KEY].ToString());
            interactiveObject.Priority = (InteractiveObject.ePriority)priorityValue;
		}
	}

	#endregion Interactive Object Save Handler
}
