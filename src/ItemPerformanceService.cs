/*
 * Keeps the number of interactive objects in the camera frustum under caps chosen by device tier,
 * destroying the lowest-ranked ones. Init reads the tier to set both caps, hooks UpdateObjectList
 * to a repeating timer and, unless the low-memory feature is DISABLED, subscribes to
 * Application.lowMemory; Cleanup undoes both and pairs with Init. Each scan splits the visible
 * objects into character and non-character lists, sorts them by priority and then timestamp, and
 * destroys the tail beyond each cap. Pause and Resume stop and restart the scan, with an optional
 * lock that only a manual resume lifts.
 */
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Telemetry;

public class ItemPerformanceService : MonoBehaviour
{
	public const int HIGH_END_MAX_OBJECTS = 150;
	public const int MID_END_MAX_OBJECTS = 100;
	public const int LOW_END_MAX_OBJECTS = 40;
	public const int HIGH_END_MAX_CHARACTERS = 24;
	public const int MID_END_MAX_CHARACTERS = 5;
	public const int LOW_END_MAX_CHARACTERS = 3;

    /// <summary>
    /// Maps a tier to the non-character cap; UNDEFINED falls back to the low cap and DISABLED uses
    /// the high cap. A status missing from this table makes the indexer in Init throw.
    /// </summary>
    protected static Dictionary<BDHTierSystemService.eFeatureStatus, int> m_FeatureStatusToObjectCount = new Dictionary<BDHTierSystemService.eFeatureStatus, int> {
		{ BDHTierSystemService.eFeatureStatus.UNDEFINED,    LOW_END_MAX_OBJECTS},
		{ BDHTierSystemService.eFeatureStatus.LOW,          LOW_END_MAX_OBJECTS},
		{ BDHTierSystemService.eFeatureStatus.MID,          MID_END_MAX_OBJECTS},
		{ BDHTierSystemService.eFeatureStatus.HIGH,         HIGH_END_MAX_OBJECTS},
		{ BDHTierSystemService.eFeatureStatus.DISABLED,     HIGH_END_MAX_OBJECTS}
	};

    /// <summary>
    /// Same mapping for the character cap, e.g. MID allows 5 characters.
    /// </summary>
    protected static Dictionary<BDHTierSystemService.eFeatureStatus, int> m_FeatureStatusToCharacterCount = new Dictionary<BDHTierSystemService.eFeatureStatus, int> {
		{ BDHTierSystemService.eFeatureStatus.UNDEFINED,    LOW_END_MAX_CHARACTERS},
		{ BDHTierSystemService.eFeatureStatus.LOW,          LOW_END_MAX_CHARACTERS},
		{ BDHTierSystemService.eFeatureStatus.MID,          MID_END_MAX_CHARACTERS},
		{ BDHTierSystemService.eFeatureStatus.HIGH,         HIGH_END_MAX_CHARACTERS},
		{ BDHTierSystemService.eFeatureStatus.DISABLED,     HIGH_END_MAX_CHARACTERS}
	};

	#region Gizmos
	[SerializeField] private bool m_ShouldDrawGizmos = false;
	[SerializeField] [ConditionalShow("m_ShouldDrawGizmos")] private Color m_GizmoColor = Color.cyan;
	[SerializeField] private float m_HorizontalFrustrumOffset = 0;
	[SerializeField] private GUIStyle m_Style = null;
	/// <summary>
	/// Raw result of the last scan, including skipped on-character items; DrawGUI shows only its
	/// count.
	/// </summary>
	private List<InteractiveObject> m_InteractiveObjects = new List<InteractiveObject>();
	#endregion
	private List<InteractiveObject> m_CharacterInteractiveObjects = new List<InteractiveObject>();
	private List<InteractiveObject> m_NonCharacterInteractiveObjects = new List<InteractiveObject>();
	/// <summary>
	/// Fires UpdateObjectList, which restarts it, so the scan repeats while unpaused.
	/// </summary>
	private Timer m_Timer = new Timer(0.5f, false);
	private int m_MaxObjectsPerFrustrumCount = HIGH_END_MAX_OBJECTS;
	private int m_MaxCharactersPerFrustrum = HIGH_END_MAX_CHARACTERS;
	private bool m_IsDraggingCharacter = false;
	private bool m_IsPaused = false;
	/// <summary>
	/// Set by a manual Pause and cleared only by Resume(true).
	/// </summary>
	private bool m_IsLocked = false;
	private BDHTierSystemService.eFeatureStatus m_LowMemoryServiceStatus;

	#region interface
	public List<InteractiveObject> CharacterInteractiveObjects { get { return m_CharacterInteractiveObjects; } }
	public List<InteractiveObject> NonCharacterInteractiveObjects { get { return m_NonCharacterInteractiveObjects; } }
	public Color GizmoColor { get { return m_GizmoColor; } }
	/// <summary>
	/// E.g. with the LOW cap of 3 and 3 characters in the list, this is false.
	/// </summary>
	public bool CanAddMoreCharacters { get { return m_CharacterInteractiveObjects.Count < m_MaxCharactersPerFrustrum; } }
	public bool IsDraggingCharacter { get { return m_IsDraggingCharacter; } set { m_IsDraggingCharacter = value; } }
	public bool IsPaused { get { return m_IsPaused; } }
	public float HorizontalFrustrumOffset { get { return m_HorizontalFrustrumOffset; } }
	public int MaxCharactersPerFrustrum { get { return m_MaxCharactersPerFrustrum; } }

	private void Update()
	{
		// The timer only advances while unpaused.
		if (m_IsPaused)
			return;

		if (m_Timer != null)
			m_Timer.Update();
	}

	public void Init()
	{
		BDHTierSystemService.eFeatureStatus featureStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.OBJECT_COUNT_SYSTEM);
		// Both caps come from one status, so objects and characters always share a tier.
		m_MaxObjectsPerFrustrumCount = m_FeatureStatusToObjectCount[featureStatus];
		m_MaxCharactersPerFrustrum = m_FeatureStatusToCharacterCount[featureStatus];
		m_LowMemoryServiceStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.LOW_MEMORY_ITEM_HANDLER);
		if (m_Style != null)
		{
			// The font scales with screen height, e.g. 1080 / 60 gives size 18.
			m_Style.fontSize = Mathf.RoundToInt(Screen.height / 60.0f);
		}
		m_Timer.m_OnDone += UpdateObjectList;
		m_Timer.Start();

		// The unsubscribe in Cleanup checks the same stored status, so the pair stays balanced.
		if (m_LowMemoryServiceStatus != BDHTierSystemService.eFeatureStatus.DISABLED)
		{
			Application.lowMemory += HandleLowMemory;
		}
	}

	public void Cleanup()
	{
		if (m_LowMemoryServiceStatus != BDHTierSystemService.eFeatureStatus.DISABLED)
		{
			Application.lowMemory -= HandleLowMemory;
		}
		if (m_Timer != null)
		{
			m_Timer.Stop();
			// Nulling the delegate drops every handler, not just UpdateObjectList.
			m_Timer.m_OnDone = null;
		}
	}

	public void CheckForDestruction()
	{
		DestroyExtraObjects(m_NonCharacterInteractiveObjects, m_MaxObjectsPerFrustrumCount);

		// Characters are trimmed only while one is being dragged; otherwise only non-characters
		// are capped.
		if (m_IsDraggingCharacter)
			DestroyExtraObjects(m_CharacterInteractiveObjects, m_MaxCharactersPerFrustrum);
	}

	public bool ShouldDrawGizmo(InteractiveObject interactiveObject)
	{
		return m_ShouldDrawGizmos && m_NonCharacterInteractiveObjects != null && m_NonCharacterInteractiveObjects.Contains(interactiveObject);
	}

	public void Pause(bool manualLock = false)
	{
		// The lock is sticky: a later Pause(false) keeps an earlier manual lock.
		m_IsLocked = m_IsLocked || manualLock;
		m_IsPaused = true;

		if (m_Timer != null)
			m_Timer.Stop();
	}

	public void Resume(bool manualUnlock = false)
	{
		// E.g. Pause(true) then Resume() leaves the service paused, while Pause() then Resume()
		// resumes and restarts the timer.
		if (m_IsLocked && !manualUnlock)
			return;

		m_IsLocked = false;
		m_IsPaused = false;

		if (m_Timer != null)
			m_Timer.Restart();
	}
	#endregion

	private const int MIN_ITEMS_LOW_MEMORY_CLEANUP = 20;
	public void HandleLowMemory()
	{
		if ((m_NonCharacterInteractiveObjects != null) && 
			(m_NonCharacterInteractiveObjects.Count > MIN_ITEMS_LOW_MEMORY_CLEANUP))
		{
			Dictionary<string, string> eventData = new Dictionary<string, string>();
			eventData["result"] = ApplicationServices.Instance.BDHTierSystem.CurrentMemoryTier.ToString();
			LandanoTelemetry.LogEvent("ItemPerformanceService.HandleLowMemory", eventData);

			// Keeps the first Count / 2 + 1 entries of the sorted list and destroys the rest,
			// starting from the end. E.g. 25 objects give index 12, so i runs from 24 down to 13,
			// destroying up to 12 objects and keeping 13. Lists of 20 or fewer are left alone.
			int objectCountIndex = m_NonCharacterInteractiveObjects.Count / 2;

			int totalObjInList = m_NonCharacterInteractiveObjects.Count - 1;
			for (int i = totalObjInList; i > objectCountIndex; i--)
			{
				DestroyObject(m_NonCharacterInteractiveObjects[i]);
			}
		}
	}

	public void PreDestroyObjects(int reservedAmount)
	{
		// Lowers the cap by the reserved amount, e.g. a cap of 100 with 10 reserved keeps the
		// first 90.
		DestroyExtraObjects(m_NonCharacterInteractiveObjects, m_MaxObjectsPerFrustrumCount - reservedAmount);
	}

	private static void DestroyObject(InteractiveObject interactiveObject)
	{
		// INDESTRUCTIBLE objects are never destroyed here, even when they are beyond a cap.
		if (InteractiveObjectHelper.HasAttribute(interactiveObject, GameEnums.eAttributes.INDESTRUCTIBLE))
			return;

		if (interactiveObject != null)
		{
			//check if it is a character that may need to stand up first. Must do this to avoid issues where item just disappears before character is ready to leave the room.
			SitCharacterAnimationAnchorComponent sitAnchor = interactiveObject.GetInteractiveComponent<SitCharacterAnimationAnchorComponent>();
			if ((sitAnchor != null) && (sitAnchor.Character != null))
			{
				CharacterComponent charComp = sitAnchor.Character.GetInteractiveComponent<CharacterComponent>();
				if ((charComp != null) && (charComp.CharacterAnimationController != null))
				{
					charComp.CharacterAnimationController.StandUpImmediately();
					GameServices.Instance.InteractionManagerService.RegisterToSpawnedObjectBuffer(sitAnchor.Character, false);
				}
			}

			// The static flag is true only for the duration of this StartDestruction call.
			ContainerDataComponent.SHOULD_RETURN_LIMITED_OBJECT_ITEM = true;
			interactiveObject.StartDestruction(true);
			ContainerDataComponent.SHOULD_RETURN_LIMITED_OBJECT_ITEM = false;
		}
	}

	private void DestroyExtraObjects(List<InteractiveObject> objectList, int maxObjectCount)
	{
		if (objectList != null && objectList.Count > maxObjectCount)
		{
			// Lists are sorted best-first, so the tail from index maxObjectCount is destroyed,
			// e.g. a cap of 40 with 45 objects destroys indices 40 to 44.
			for (int i = maxObjectCount; i < objectList.Count; ++i)
			{
				DestroyObject(objectList[i]);
			}
		}
	}

	private void UpdateObjectList()
	{
		// A tick that lands after Pause leaves the lists unchanged and does not restart the timer.
		if (m_IsPaused)
			return;

		m_InteractiveObjects.Clear();
		m_CharacterInteractiveObjects.Clear();
		m_NonCharacterInteractiveObjects.Clear();

		m_InteractiveObjects.AddRange(GameServices.Instance.InteractiveObjectManagerService.GetInteractiveObjectsInCameraFrustrum(true, m_HorizontalFrustrumOffset));
		for (int i = 0; i < m_InteractiveObjects.Count; ++i)
		{
			InteractiveObject interactiveObject = m_InteractiveObjects[i];
			if (interactiveObject != null)
			{
				// Customization items worn on a character join neither list, so they are neither
				// counted nor destroyed.
				if (InteractiveObjectHelper.HasAttribute(interactiveObject, GameEnums.eAttributes.CHARACTER_CUSTOMIZATION))
				{
					CharacterCustomizationComponent characterCustomizationComponent = interactiveObject.GetInteractiveComponent<CharacterCustomizationComponent>();
					if (characterCustomizationComponent != null && characterCustomizationComponent.Shape == GameEnums.eVisualComponentShape.ON_CHARACTER)
						continue;
				}

				if (InteractiveObjectHelper.HasAttribute(interactiveObject, GameEnums.eAttributes.CHARACTER))
					m_CharacterInteractiveObjects.Add(interactiveObject);
				else
					m_NonCharacterInteractiveObjects.Add(interactiveObject);
			}
		}

		m_CharacterInteractiveObjects.Sort(SortByPriorityTimeStamp);
		m_NonCharacterInteractiveObjects.Sort(SortByPriorityTimeStamp);
		// Trimming runs on the fresh, sorted lists before the timer restarts.
		CheckForDestruction();

		m_Timer.Restart();
	}

	private int SortByTimeStamp(InteractiveObject a, InteractiveObject b)
	{
		// Nulls sort to the end; larger timestamps come first.
		if (a == null && b == null)
			return 0;
		else if (a == null)
			return 1;
		else if (b == null)
			return -1;

		return b.TimeStamp.CompareTo(a.TimeStamp);
	}

	private int SortByPriority(InteractiveObject a, InteractiveObject b)
	{
		if (a == null && b == null)
			return 0;
		else if (a == null)
			return 1;
		else if (b == null)
			return -1;

		// Higher priority comes first.
		return b.Priority.CompareTo(a.Priority);
	}

	private int SortByPriorityTimeStamp(InteractiveObject a, InteractiveObject b)
	{
		// There is no null check here; UpdateObjectList adds only non-null objects, so the lists
		// passed to Sort hold no nulls.
		if (a.Priority != b.Priority)
			return SortByPriority(a, b);

		return SortByTimeStamp(a, b);
	}

	private void DrawGUI()
	{
		if (m_InteractiveObjects == null)
			return;

		// Flexible space on both axes centres a boxed count label on the screen.
		using (new GUILayout.AreaScope(new Rect(0, 0, Screen.width, Screen.height)))
		{
			using (new GUILayout.VerticalScope())
			{
				GUILayout.FlexibleSpace();

				using (new GUILayout.HorizontalScope())
				{
					GUILayout.FlexibleSpace();

					using (new GUILayout.HorizontalScope(GUI.skin.box))
					{
						GUILayout.Space(5);
						GUILayout.Label("Interactive Objects: " + m_InteractiveObjects.Count, m_Style);
						GUILayout.Space(5);
					}
				}

				GUILayout.FlexibleSpace();
			}
		}
	}
}
