/*
 * Printer that holds at most one frame. On InitializeDependencies it loads and stacks a frame
 * prefab from m_Path, which Load may replace with the prefab path Save stored. It also subscribes
 * to the restocking service, so restocking unstacks and destroys the frame. Stacking a frame hands
 * it to the laser controller and gives its window the back material, and unstacking clears that
 * link. Both update the house service's room lists.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Stackable component that holds a single printer frame
/// </summary>
public class PhotoPrinterStackableComponent : StackableComponent
{
	#region Private variables
	//--------------------------------------------------
	private const string SAVE_STACKED_OBJECT_KEY = "SaveStackedObject";

	/// <summary>
	/// Set on a successful stack and cleared on unstack. While it is set, StackChild rejects every
	/// new child.
	/// </summary>
	protected bool m_HasFrame;

	[SerializeField] protected Material m_BackMaterial;

	private PrinterFrameComponent m_PrinterFrameComponent;
	private PrintingLaserController m_PrintingLaserController;

	/// <summary>
	/// Resource path of the frame created during dependency initialization. It is cleared once
	/// used, and also by Save.
	/// </summary>
	private string m_Path = "Prefabs/Gameplay/RalvovikBedroom/Hotspots/PhotoZoneHotSpot/PrinterFrameOne";
	//--------------------------------------------------
	#endregion

	#region Public Variables
	//--------------------------------------------------
	public bool HasFrame { get { return m_HasFrame; } }

	public PrinterFrameComponent PrinterFrameComponent { get { return m_PrinterFrameComponent; } }
	//--------------------------------------------------
	#endregion

	#region Unity Methods
	//--------------------------------------------------
	protected override void Start()
	{
		base.Start();
		// StackChild fetches this again if it is still null, which covers a stack that runs before
		// Start.
		m_PrintingLaserController = this.InteractiveObject.GetComponent<PrintingLaserController>();
	}
	//--------------------------------------------------
	#endregion

	#region Initialization

	public override void InitializeDependencies()
	{
		base.InitializeDependencies();

		// Loads and stacks the frame. With an empty path, nothing is created.
		InstantiateFrame(m_Path);

		if (!GameServices.IsInstanceNull 
			&& GameServices.Instance.RestockingService != null)
		{
			// Removed in OnDestroy behind the same service checks.
			GameServices.Instance.RestockingService.OnRestockingStarted += RemoveChild;
		}
	}
	//--------------------------------------------------
	#endregion

	#region Save/Load Methods
	//--------------------------------------------------
	public override Hashtable Save()
	{
		Hashtable saveFileData = base.Save();
		if (ChildStackableComponents.Count > 0)
		{
			// Only the first child is saved, matching the one-frame rule. An empty string means no
			// frame.
			saveFileData[SAVE_STACKED_OBJECT_KEY] = ChildStackableComponents[0].InteractiveObject.PrefabPath;
		}
		else
		{
			saveFileData[SAVE_STACKED_OBJECT_KEY] = string.Empty;
		}
		m_Path = string.Empty;
		return saveFileData;
	}

	public override void Load(Hashtable content)
	{
		base.Load(content);
		if (content.ContainsKey(SAVE_STACKED_OBJECT_KEY))
		{
			// InitializeDependencies instantiates whatever path is held at that time. An empty
			// stored path means no frame is created.
			m_Path = content[SAVE_STACKED_OBJECT_KEY].ToString();
		}
	}
	//--------------------------------------------------
	#endregion

	#region Stackable Methods
	//--------------------------------------------------
	public override bool StackChild(StackableComponent newStackableComponent, bool snapChild = false, float customDuration = 0, int forcedAnchorIndex = -1, bool playSFX = true)
	{
		if (m_HasFrame)
		{
			return false;
		}

		// playSFX is not forwarded to the base.
		if (base.StackChild(newStackableComponent, snapChild, customDuration, forcedAnchorIndex))
		{
			m_HasFrame = true;
			m_PrinterFrameComponent = newStackableComponent.InteractiveObject.GetInteractiveComponent<PrinterFrameComponent>();
			
			if (m_PrintingLaserController == null)
			{
				m_PrintingLaserController = this.InteractiveObject.GetComponent<PrintingLaserController>();
			}

			if (m_PrintingLaserController != null)
			{
				m_PrintingLaserController.FrameComponent = m_PrinterFrameComponent;
				if (m_PrintingLaserController.FrameComponent.WindowRenderer != null
					&& m_BackMaterial != null)
				{
					m_PrintingLaserController.FrameComponent.WindowRenderer.material = m_BackMaterial;
				}
			}

			if (GameServices.Instance.HouseService != null)
			{
				GameServices.Instance.HouseService.UpdateObjectInRoomLists(newStackableComponent.InteractiveObject, true);
			}

			return true;
		}

		return false;
	}

	public override bool UnStackChild(StackableComponent targetStackableComponent, bool force = false)
	{
		// Once the printer has started destruction, its frame stays stacked and false is returned.
		if (InteractiveObject.HasStartedDestruction)
		{
			return false;
		}

		if (base.UnStackChild(targetStackableComponent, force))
		{
			m_HasFrame = false;
			m_PrinterFrameComponent = null;

			if (m_PrintingLaserController != null)
			{
				m_PrintingLaserController.FrameComponent = null;
			}

			if (GameServices.Instance.HouseService != null)
			{
				GameServices.Instance.HouseService.UpdateObjectInRoomLists(targetStackableComponent.InteractiveObject, false);
			}
			return true;
		}

		return false;
	}
	//--------------------------------------------------
	#endregion

	#region Private methods
	//--------------------------------------------------
	protected override void OnDestroy()
	{
		if (!GameServices.IsInstanceNull 
			&& GameServices.Instance.RestockingService != null)
		{
			GameServices.Instance.RestockingService.OnRestockingStarted -= RemoveChild;
		}

		base.OnDestroy();
	}
	
	private void InstantiateFrame(string path)
	{
		if (!string.IsNullOrEmpty(path))
		{
			InteractiveObject frame = Resources.Load<InteractiveObject>(path);
			if (frame != null)
			{
				InteractiveObject interactiveObject = UnityEngine.Object.Instantiate(frame);
				if (interactiveObject != null)
				{
					interactiveObject.Initialize();
					// Snapped into place through this class's own StackChild, so m_HasFrame and
					// the laser controller are set just as for a player's stack.
					StackChild(interactiveObject.GetInteractiveComponent<StackableComponent>(), true);
				}
			}
			
			// Cleared even if loading failed, so each path is tried only once.
			m_Path = string.Empty;
		}
	}

	private void RemoveChild()
	{
		// Restocking with no frame does nothing.
		if (ChildStackableComponents.Count < 1)
		{
			return;
		}
	
		if (ChildStackableComponents[0] != null && ChildStackableComponents[0].InteractiveObject != null)
		{
			StackableComponent child = ChildStackableComponents[0];
			// Unstacked before destruction so the printer's flag, laser link and room lists are
			// cleared first.
			UnStackChild(child);
			child.InteractiveObject.StartDestruction();
		}
	}
	
	//--------------------------------------------------
	#endregion
}
