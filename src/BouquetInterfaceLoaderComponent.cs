using UnityEngine;
using System.Collections;
using TelraTia.Extensions;

/// <summary>
/// This class holds the logic allowing this object to load an interface on initialization. Good for objects that needs a different interface than the one it was bought with
/// as the main visual, to avoid having a double highlight.
/// </summary>
public class BouquetInterfaceLoaderComponent : BaseInteractiveComponent
{
	#region Const
	const string INTERFACE_PATH = "Prefabs/Gameplay/Gardening/BouquetVase/BouquetInterface";
	const string CURRENT_BOUQUET_INDEX_KEY = "BouquetIndex";
	#endregion

	#region Serialized Vars
	[SerializeField]
	BouquetInteractiveObjectGroupStackableComponent m_BouquetStackableComponent;
	[SerializeField]
	AnchorGroup m_SmallBouquetGroup;
	[SerializeField]
	AnchorGroup m_MediumBouquetGroup;
	[SerializeField]
	AnchorGroup m_LargeBouquetGroup;
	[SerializeField]
	GameObject m_SmallBouquetObject;
	[SerializeField]
	GameObject m_MediumBouquetObject;
	[SerializeField]
	GameObject m_LargeBouquetObject;
	#endregion

	#region Private Vars
	/// <summary>
	/// The current feature status.
	/// </summary>
	BDHTierSystemService.eFeatureStatus m_FeatureStatus;
	BouquetInterfaceComponent m_LoadedInterfaceComponent;
	InteractiveObject m_CachedInterface;
	int m_SavedBouquetIndex;
	#endregion

	#region Properties
	public BouquetInterfaceComponent LoadedInterfaceComponent
	{
		get
		{
			return m_LoadedInterfaceComponent;
		}
	}
	#endregion

	#region Interface Functions
	void Awake()
	{
		if(!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.BDHTierSystem != null)
		{
			//Get the current status.
			m_FeatureStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.PERFORMANCE_HEAVY_GAMEPLAY_ELEMENTS);

			// Medium and High are the same
			if(m_FeatureStatus == BDHTierSystemService.eFeatureStatus.MID)
			{
				m_FeatureStatus = BDHTierSystemService.eFeatureStatus.HIGH;
			}
		}
	}

	/// <summary>
	/// Overrides how the component is initialized
	/// </summary>
	/// <param name="interactiveObject">the game object we want to initialize this component on</param>
	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);

		//Load the interface, based on the current featureStatus
		string newAssetName = m_FeatureStatus.ToString().EnumToAssetName();
		string formatedString = string.Format("{0}_{1}",INTERFACE_PATH, newAssetName);

		// The asset name is the feature status turned into an asset suffix, so each performance
		// tier loads its own interface prefab; MID was folded into HIGH in Awake, so both share
		// one prefab.
		m_CachedInterface = Instantiate(Resources.Load<InteractiveObject>(formatedString));
		if(m_CachedInterface != null)
		{
			//Assign the local loaded interface reference
			m_LoadedInterfaceComponent = m_CachedInterface.GetInteractiveComponent<BouquetInterfaceComponent>();

			if(m_LoadedInterfaceComponent != null)
			{
				// The index from Load is pushed in before the interface initializes, because the
				// interface's Initialize reads it to choose the visible bouquet and anchor group.
				m_LoadedInterfaceComponent.CurrentBouquetIndex = m_SavedBouquetIndex;

				BouquetInteractiveObjectGroupStackableComponent stackableComponent = m_InteractiveObject.GetInteractiveComponent<BouquetInteractiveObjectGroupStackableComponent>();

				if(stackableComponent != null)
				{
					stackableComponent.LinkInterfaceToStackableComponent(m_LoadedInterfaceComponent);
				}

				// Objects and groups are linked only when all three sizes are assigned; the
				// dictionaries are filled with Add, so a second link call on the same interface
				// would throw on the duplicate keys.
				if(m_SmallBouquetObject != null && m_MediumBouquetObject != null && m_LargeBouquetObject != null)
				{
					m_LoadedInterfaceComponent.LinkBouquetObjectsToInterface(m_SmallBouquetObject,m_MediumBouquetObject,m_LargeBouquetObject);
				}

				if(m_SmallBouquetGroup != null && m_MediumBouquetGroup != null && m_LargeBouquetGroup != null)
				{
					m_LoadedInterfaceComponent.LinkBouquetGroupsToInterface(m_SmallBouquetGroup,m_MediumBouquetGroup,m_LargeBouquetGroup);
				}

				m_LoadedInterfaceComponent.LinkReferenceInteractiveObject(m_InteractiveObject, m_InteractiveObject.GetInteractiveComponent<TransformationComponent>());
			}

			//Initialize our newly loaded interface, otherwise events won't be handled...
			m_CachedInterface.Initialize();

			//Adjust parents and set local transform values.
			m_CachedInterface.transform.parent = m_InteractiveObject.transform;
			m_CachedInterface.transform.ResetLocalValues();
		}
	}

	/// <summary>
	/// Save the bouquet data.
	/// </summary>
	/// <returns>Hashtable containing save data.</returns>
	public override Hashtable Save()
	{
		// The index is stored as a string; Load parses it back with int.TryParse.
		Hashtable saveObject = new Hashtable();

		//Keep the index somewhere so we can load it properly on init
		if(m_LoadedInterfaceComponent != null)
		{
			// The cached index is also refreshed here so a later Initialize on this loader reuses
			// the latest size.
			m_SavedBouquetIndex =  m_LoadedInterfaceComponent.CurrentBouquetIndex;
			saveObject.Add(CURRENT_BOUQUET_INDEX_KEY, m_SavedBouquetIndex.ToString());
			return saveObject;
		}

		// With no loaded interface, nothing bouquet-specific is saved and the base data is
		// returned instead.
		return base.Save();
	}

	/// <summary>
	/// Load the savedData in the HashTable, unwrapping the relevant data and assigning default values if it errors out.
	/// </summary>
	/// <param name="content">A hashtable containing info for the savedData, as well as an enum flag of its type.</param>
	public override void Load(Hashtable content)
	{
		// Load runs before Initialize, so the value is only cached here and applied once the
		// interface exists.
		base.Load(content);

		//Load it and keep it in memory so we can apply it on initialization.
		if(content.Contains(CURRENT_BOUQUET_INDEX_KEY))
		{
			int bouquetIndex = 0;

			// If parsing fails, bouquetIndex ends up 0, and the interface's Initialize then falls
			// back to one flower.
			int.TryParse(content[CURRENT_BOUQUET_INDEX_KEY].ToString(), out bouquetIndex);

			m_SavedBouquetIndex = bouquetIndex;
		}
	}
	#endregion
}
