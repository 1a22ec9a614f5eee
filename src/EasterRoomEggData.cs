/*
 * Spawns tappable eggs at a room's anchor transforms and tracks their collection in saved data.
 * Init sets the room ID that prefixes both save keys and is used for the room lookup. TrySpawnEgg,
 * repeated by SpawnMaxNumberOfEggs, places eggs; each tap returns through OnEggTapped, which frees
 * the anchor, records progress and raises OnValidEggTappedEvent while the room is below its cap.
 * m_AnchorIndexToEgg is the shared state: it holds the live eggs by anchor index and limits
 * further spawning. TrySpawnBunnyEar separately places at most one unlocked bunny-ear decoration
 * per room.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Extensions;

public class EasterRoomEggData : MonoBehaviour
{
    #region Fields

	private const string EASTER_EGG_PREFAB_PATH = "Prefabs/Gameplay/LifeEvents/Easter/EasterEgg";

    private static readonly List<string> BUNNY_EAR_PREFAB_PATHS = new List<string>
    {
        "Prefabs/Gameplay/TrayItems/Decorations/BlueBunnyEars",
        "Prefabs/Gameplay/TrayItems/Decorations/PinkBunnyEars"
    };

    /// <summary>
    /// Names matched against objects already in the room, so a second pair of ears is never spawned
    /// there.
    /// </summary>
    private static readonly List<string> BUNNY_EARS_CACHED_FORMATTED_NAMES = new List<string>
    {
        "BlueBunnyEars",
        "PinkBunnyEars"
    };

    /// <summary>
    /// Each spawned egg uses one of these paths, picked uniformly at random.
    /// </summary>
    private static readonly List<string> VIP_EASTER_EGG_PREFAB_PATHS = new List<string>
    {
        "Prefabs/Gameplay/LifeEvents/Easter/VIPGreenEasterEgg",
        "Prefabs/Gameplay/LifeEvents/Easter/VIPOrangeEasterEgg",
        "Prefabs/Gameplay/LifeEvents/Easter/VIPPinkYellowEasterEgg",
        "Prefabs/Gameplay/LifeEvents/Easter/VIPPurpleEasterEgg",
        "Prefabs/Gameplay/LifeEvents/Easter/VIPRedEasterEgg"
    };
	
    // Randomized from this pool
	[SerializeField] protected SpawningData m_EggSpawningData = null;

	[SerializeField] protected SpawningData m_BunnyEarSpawningData = null;

	[Serializable] public class SpawningData
	{
        #region Fields

		/// <summary>
		/// Total eggs this room may count as collected; once the hunt is complete, TrySpawnEgg
		/// ignores it.
		/// </summary>
		[SerializeField] protected int m_RoomCollectionCap = 0;
		/// <summary>
		/// Upper bound on live eggs at once, together with the number of anchors.
		/// </summary>
		[SerializeField] protected int m_MaxSpawnInRoom = 1;
		[SerializeField] protected List<AnchorData> m_Anchors = new List<AnchorData>();

        #endregion


        #region Properties

        public int MaxSpawnInRoom
        {
            get
            {
                return m_MaxSpawnInRoom;
            }
        }

        public int RoomCollectionCap
        {
            get
            {
                return m_RoomCollectionCap;
            }
        }

        public List<AnchorData> Anchors
        {
            get
            {
                return m_Anchors;
            }
        }
        #endregion

        // Designates a child Transform under a room transform and whether or not it's a starting point.
        [Serializable] public class AnchorData
        {
            public Transform m_Anchor = null;
            public bool m_IsStartingAnchor = false;
        }
    }

    // Fire this event with which event this easter egg playable knows about for saving purposes.
    protected Action<string, string> m_OnValidEggTappedEvent = null;

    /// <summary>
    /// The add accessor removes before adding, so subscribing the same handler twice still leaves a
    /// single subscription.
    /// </summary>
    public event Action<string, string> OnValidEggTappedEvent
    {
        add
        {
            m_OnValidEggTappedEvent -= value;
            m_OnValidEggTappedEvent += value;
        }
        remove
        {
            m_OnValidEggTappedEvent -= value;
        }
    }

    private const string EGGS_COLLECTED_IN_ROOM_SAVE_KEY = "_EGGS_COLLECTED_IN_ROOM";
	private const string STARTING_ANCHOR_COLLECTED_SAVE_KEY = "_STARTING_ANCHOR_COLLECTED_";

    /// <summary>
    /// Keys are anchor indices, so one anchor never holds two eggs; entries are removed in
    /// OnEggTapped, which frees the anchor for a later spawn.
    /// </summary>
    protected Dictionary<int, EasterEggTapComponent> m_AnchorIndexToEgg = new Dictionary<int, EasterEggTapComponent>();

    protected string m_RoomID = string.Empty;

    #endregion


    #region Properties

    public string RoomID
    {
        get
        {
            return m_RoomID;
        }
        set
        {
            m_RoomID = value;
        }
    }

    /// <summary>
    /// Per-room save key holding the running count of collected eggs.
    /// </summary>
    protected string FormattedEggsCollectedSaveKey
    { 
        get
        {
            return m_RoomID + EGGS_COLLECTED_IN_ROOM_SAVE_KEY;
        }
    }

    #endregion


    #region Public Methods

    /// <summary>
    /// Must run before spawning or tapping, since save keys and the house room lookup are built
    /// from this ID.
    /// </summary>
    public void Init(string roomID)
    {
        m_RoomID = roomID;
    }

    /// <summary>
    /// Recurses until TrySpawnEgg fails; this ends because each success adds a dictionary entry,
    /// and the count is capped by MaxSpawnInRoom and the anchor count.
    /// </summary>
    public void SpawnMaxNumberOfEggs()
    {
        if (TrySpawnEgg())
        {
            SpawnMaxNumberOfEggs();
        }
    }

    public bool TrySpawnEgg()
    {
		// Requires a free anchor: fewer live eggs than both MaxSpawnInRoom and the number of
		// anchors.
		if(m_AnchorIndexToEgg.Count < m_EggSpawningData.MaxSpawnInRoom && m_AnchorIndexToEgg.Count < m_EggSpawningData.Anchors.Count)
		{
			// Live eggs plus saved collections must stay under the cap. Example: cap 5, saved 3:
			// one live egg gives 4 < 5, so spawn; two live eggs give 5, so stop.
			if(EasterLifeEventManager.IsEggHuntComplete || m_AnchorIndexToEgg.Count + SaveManager.Instance.Load(FormattedEggsCollectedSaveKey, 0) < m_EggSpawningData.RoomCollectionCap)
			{
				string eggPrefabPath = VIP_EASTER_EGG_PREFAB_PATHS[UnityEngine.Random.Range(0, VIP_EASTER_EGG_PREFAB_PATHS.Count)];
				InteractiveObject eggPrefab = Resources.Load<InteractiveObject>(eggPrefabPath);

				int? anchorIndexToUse = null;

                // Check for a starting point.
                if (!EasterLifeEventManager.IsEggHuntComplete)
                {
				    // While the hunt runs, the first starting anchor that is neither occupied nor
				    // saved as collected takes priority.
				    for(int index = 0; index < m_EggSpawningData.Anchors.Count; index++)
				    {
				    	if(m_EggSpawningData.Anchors[index].m_IsStartingAnchor && !m_AnchorIndexToEgg.ContainsKey(index) && !SaveManager.Instance.ContainsKey(GetAnchorCollectedSaveKey(index)))
				    	{
				    		anchorIndexToUse = index;
				    		break;
				    	}
				    }
                }

			    // We didn't find a starting point, randomize a starting spot.
				if(!anchorIndexToUse.HasValue)
				{
					// Starts at a random anchor and steps forward with wrap-around until an
					// unoccupied one is found. Example: 4 anchors, 1 and 2 occupied, start at 1: 1
					// and 2 are skipped and 3 is used. The entry check guarantees at least one
					// free anchor exists.
					anchorIndexToUse = UnityEngine.Random.Range(0, m_EggSpawningData.Anchors.Count);

					for(int index = 0; index < m_EggSpawningData.Anchors.Count; index++)
					{
						if(!m_AnchorIndexToEgg.ContainsKey(anchorIndexToUse.Value) && anchorIndexToUse.Value < m_EggSpawningData.Anchors.Count)
							break;

						anchorIndexToUse = (anchorIndexToUse.Value + 1) % m_EggSpawningData.Anchors.Count;
					}
                }

			    if(eggPrefab != null && anchorIndexToUse.HasValue)
				{
					// Parents the egg to the anchor and resets its local transform so it sits
					// exactly on the anchor.
					eggPrefab = Instantiate(eggPrefab, m_EggSpawningData.Anchors[anchorIndexToUse.Value].m_Anchor);
					eggPrefab.Initialize();
					eggPrefab.transform.ResetLocalValues();

					eggPrefab.Priority = InteractiveObject.ePriority.LOW;
					// Eggs are not saved with the room's contents; collection progress lives only
					// in the SaveManager keys.
					eggPrefab.IsSavableByRoom = false;

					EasterEggTapComponent eggTapComponent = eggPrefab.GetInteractiveComponent<EasterEggTapComponent>();

				    if(eggTapComponent != null)
				    {
				    	eggTapComponent.AnchorIndex = anchorIndexToUse.Value;
					    eggTapComponent.OnEasterEggTapped += OnEggTapped;
				    }

				    // Recorded even if the egg has no tap component, so the anchor still counts as
				    // occupied.
				    m_AnchorIndexToEgg[anchorIndexToUse.Value] = eggTapComponent;
					return true;
				}
			}
		}
		return false;
    }

    public void TrySpawnBunnyEar(int anchorIndex)
    {
        // Spawns nothing for an index at or past the bunny-ear anchor count.
        if (anchorIndex < m_BunnyEarSpawningData.Anchors.Count)
        {
            InteractiveObject bunnyEarPrefab = null;
            WinnableObject winnableObject = null;
            bool foundUnlockedBunnyEar = false;
            // Tries each path at most once, starting from a random one and wrapping, until an
            // unlocked winnable ear is found.
            int pathIndex = UnityEngine.Random.Range(0, BUNNY_EAR_PREFAB_PATHS.Count);

            for (int attempt = 0; attempt < BUNNY_EAR_PREFAB_PATHS.Count; attempt++)
            {
                bunnyEarPrefab = Resources.Load<InteractiveObject>(BUNNY_EAR_PREFAB_PATHS[pathIndex]);

                // Only one pair of bunny ears per room.
                for (int nameIndex = 0; nameIndex < BUNNY_EARS_CACHED_FORMATTED_NAMES.Count; nameIndex++)
                {
                    // Returns as soon as any listed ear name already exists in the room, before
                    // anything is spawned.
                    if (GameServices.Instance.HouseService.GetRoomById(m_RoomID).GetFirstInteractiveObjectMatchingName(BUNNY_EARS_CACHED_FORMATTED_NAMES[nameIndex]) != null)
                        return;
                }

                if (bunnyEarPrefab != null)
                {
                    // Ears count only if a winnable object exists for the prefab's name and it is
                    // not locked.
                    winnableObject = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject(bunnyEarPrefab.CachedFormattedName);
                    if (winnableObject != null && !winnableObject.IsLocked)
                    {
                        foundUnlockedBunnyEar = true;
                        break;
                    }

                    pathIndex = (pathIndex + 1) % BUNNY_EAR_PREFAB_PATHS.Count;
                }
            }

            if (bunnyEarPrefab != null && foundUnlockedBunnyEar)
            {
                bunnyEarPrefab = Instantiate(bunnyEarPrefab, m_BunnyEarSpawningData.Anchors[anchorIndex].m_Anchor);
                bunnyEarPrefab.Initialize();
                bunnyEarPrefab.transform.ResetLocalValues();
                bunnyEarPrefab.Priority = InteractiveObject.ePriority.LOW;
                bunnyEarPrefab.Spawn(-1f, true);
            }
        }
    }

    /// <summary>
    /// Affects only eggs still live in m_AnchorIndexToEgg; tapped eggs are already removed.
    /// </summary>
    public void SetAllEggsTappable(bool tappable)
    {
        foreach (var egg in m_AnchorIndexToEgg.Values)
        {
            egg.InteractiveObject.IsTappable = tappable;
        }
    }

    #endregion


    #region Protected And Private Methods

    /// <summary>
    /// Frees the anchor first so TrySpawnEgg can reuse it. While the hunt runs, a tapped starting
    /// anchor is saved as collected, so it is no longer preferred.
    /// </summary>
    protected void OnEggTapped(int anchorIndex, string cachedEggName)
    {
        m_AnchorIndexToEgg.Remove(anchorIndex);

		if(!EasterLifeEventManager.IsEggHuntComplete && m_EggSpawningData.Anchors[anchorIndex].m_IsStartingAnchor)
			SaveManager.Instance.Save(GetAnchorCollectedSaveKey(anchorIndex), true);

		int eggsCollectedToDate = SaveManager.Instance.Load(FormattedEggsCollectedSaveKey, 0);
		// Counts and reports only below the cap. Example: cap 3, saved 2: it saves 3 and raises
		// the event; the next tap finds 3, so nothing is saved or raised.
		if(eggsCollectedToDate < m_EggSpawningData.RoomCollectionCap)
		{
			SaveManager.Instance.Save(FormattedEggsCollectedSaveKey, ++eggsCollectedToDate);

			if(m_OnValidEggTappedEvent != null)
			{
				m_OnValidEggTappedEvent(m_RoomID, cachedEggName);
			}
		}
    }

	/// <summary>
	/// Example: room "Kitchen", index 2 gives "Kitchen_STARTING_ANCHOR_COLLECTED_2".
	/// </summary>
	protected string GetAnchorCollectedSaveKey(int anchorIndex)
	{
		return m_RoomID + STARTING_ANCHOR_COLLECTED_SAVE_KEY + anchorIndex;
	}

	#endregion
}
