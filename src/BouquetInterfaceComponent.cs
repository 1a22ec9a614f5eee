using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using TelraTia.Extensions;

/// <summary>
/// This class holds the gameplay logic for the bouquet interface.
/// </summary>
public class BouquetInterfaceComponent : BaseInterfaceComponent
{
	#region Const
	/// <summary>
	/// Flower counts double as dictionary keys and as the bouquet index; the stack count on the
	/// interface maps straight onto them.
	/// </summary>
	const int ONE_FLOWER = 1;
	const int TWO_FLOWERS = 2;
	const int THREE_FLOWERS = 3;
	#endregion

	#region Protected Vars
	protected GameObject m_CurrentBouquetObject = null;
	protected AnchorGroup m_CurrentBouquetAnchorGroup = null;
	protected int m_CurrentBouquetIndex;
	#endregion

	#region Protected Vars
	protected Dictionary<int, AnchorGroup> m_FlowerCountToAnchorGroup = new Dictionary<int, AnchorGroup>();
	protected Dictionary<int, GameObject> m_FlowerCountToBouquetObject = new Dictionary<int, GameObject>();
	#endregion

	#region Properties
	public AnchorGroup CurrentBouquetStackable
	{
		get
		{
			return m_CurrentBouquetAnchorGroup;
		}
	}

	public int CurrentBouquetIndex
	{
		get
		{
			return m_CurrentBouquetIndex;
		}
		set
		{
			m_CurrentBouquetIndex = value;
		}
	}
	#endregion

	#region Interface Functions
	protected override void OnDestroy()
	{
		//Always call the parent method to properly destroy objects.
		base.OnDestroy();

		//Remove our event listeners.
		if(m_InterfaceAnchorGroupStackableComponent != null)
		{
			m_InterfaceAnchorGroupStackableComponent.OnStackChild -= UpdateCurrentBouquetIndex;
		}
	}

	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);

		//Load the correct anchor container to initialize the interface
		if(m_CurrentBouquetIndex > 0)
		{
			SetCurrentFlowerObject(m_CurrentBouquetIndex);
			SetCurrentBouquetAnchorGroup(m_CurrentBouquetIndex);
		}
		else
		{
			//Default to 1
			m_CurrentBouquetIndex = ONE_FLOWER;
			SetCurrentFlowerObject(ONE_FLOWER);
			SetCurrentBouquetAnchorGroup(ONE_FLOWER);
		}

		//Listen to specific events
		if(m_InterfaceAnchorGroupStackableComponent != null)
		{
			// Keeps the index in step with how many items sit on the interface while it is open.
			m_InterfaceAnchorGroupStackableComponent.OnStackChild += UpdateCurrentBouquetIndex;
		}
	}

	/// <summary>
	/// Link the bouquet objects to the interface, allowing them to transition when the bouquet size differs.
	/// </summary>
	/// <param name="smallBouquet">The reference to the small bouquet.</param>
	/// <param name="mediumBouquet">The reference to the medium bouquet.</param>
	/// <param name="largeBouquet">The reference to the large bouquet.</param>
	public virtual void LinkBouquetObjectsToInterface(GameObject smallBouquet, GameObject mediumBouquet, GameObject largeBouquet)
	{
		// Add throws if the same keys are already present, so this is meant to be called once per
		// interface.
		m_FlowerCountToBouquetObject.Add(ONE_FLOWER, smallBouquet);
		m_FlowerCountToBouquetObject.Add(TWO_FLOWERS, mediumBouquet);
		m_FlowerCountToBouquetObject.Add(THREE_FLOWERS, largeBouquet);
	}

	/// <summary>
	/// Link the anchor groups to the interface container, allowing them to transition when the bouquet size differs.
	/// </summary>
	/// <param name="smallBouquet">The reference to the small bouquet.</param>
	/// <param name="mediumBouquet">The reference to the medium bouquet.</param>
	/// <param name="largeBouquet">The reference to the large bouquet.</param>
	public virtual void LinkBouquetGroupsToInterface(AnchorGroup smallBouquet, AnchorGroup mediumBouquet, AnchorGroup largeBouquet)
	{
		m_FlowerCountToAnchorGroup.Add(ONE_FLOWER, smallBouquet);
		m_FlowerCountToAnchorGroup.Add(TWO_FLOWERS, mediumBouquet);
		m_FlowerCountToAnchorGroup.Add(THREE_FLOWERS, largeBouquet);
	}

	/// <summary>
	/// Hides or shows the interface.
	/// </summary>
	/// <param name="isEnabled">If set to <c>true</c> is enabled.</param>
	public override void EnableInterface(bool isEnabled)
	{
		//Hide show the visual and reference
		//SetActive could refresh touchSystem but requires MonoBehaviour
		if(m_VisualBehaviourComponent != null)
		{
			// This uses the previous m_IsEnabled, before it is overwritten below, so the main
			// visual and the reference object are shown again only when an open interface is being
			// closed.
			m_VisualBehaviourComponent.VisualContainer.gameObject.SetActive(m_IsEnabled);
		}
		if(m_ReferenceInteractiveObject != null)
		{
			m_ReferenceInteractiveObject.IsInteractable = m_IsEnabled;
		}

		// The interface object is toggled against the previous state too, so it is hidden when
		// closing and shown when opening.
		m_InteractiveObject.gameObject.SetActive(!m_IsEnabled);

		m_IsEnabled = isEnabled;

		//Display or hide the interface
		if(m_IsEnabled)
		{
			UpdateInterfaceSize();

			//Start the frustrum timer
			m_InFrustrumCheckTimer.Start();

			//Fire a fake event so the hint can transition out
			if(m_OnInterfaceOpened != null)
			{
				m_OnInterfaceOpened();
			}
		}
		else
		{
			//Stop frustrum check
			m_InFrustrumCheckTimer.Stop();

			//Fire a fake event so the hint can transition properltly
			if(m_OnInterfaceClosed != null)
			{
				m_OnInterfaceClosed();
			}
		}
	}

	/// <summary>
	/// Calls the close button fired method to process the closing of the interface.
	/// </summary>
	public override void OnCloseButtonFired()
	{
		base.OnCloseButtonFired();

		//Destroy the interface if the stack is empty (helpful if we pick an item up and the interface resets).
		if(m_InteractiveObjectAnchorGroupStackableComponent != null)
		{
			// With nothing stacked on the bouquet, closing the interface destroys the reference
			// object.
			if(m_InteractiveObjectAnchorGroupStackableComponent.StacksOnAnchorsCount <= 0)
			{
				m_ReferenceInteractiveObject.StartDestruction(false);
			}
		}
	}
	#endregion

	#region Private Functions
	/// <summary>
	/// Transfers the objects to interactive object.
	/// </summary>
	protected override void TransferObjectsToInteractiveObject()
	{

		//Block stackable on our interface and unlock the container
		m_InteractiveObject.IsInteractable = false;
		UnlockInteractiveObject();

		int stackCount = m_InterfaceAnchorGroupStackableComponent.StacksOnAnchorsCount;
		if(stackCount > 0)
		{
			// The number of flowers placed on the interface becomes the bouquet size: 2 stacked
			// items pick the medium bouquet.
			m_CurrentBouquetIndex = stackCount;
			SetCurrentFlowerObject(stackCount);

			// The indexer throws KeyNotFoundException if stackCount has no linked group, such as a
			// count above 3 or groups never linked.
			AnchorGroup newGroup = m_FlowerCountToAnchorGroup[stackCount];
			if(newGroup != null && m_InterfaceAnchorGroupStackableComponent != null && m_InteractiveObjectAnchorGroupStackableComponent)
			{
				//Set the group before we stack the child on
				SetCurrentBouquetAnchorGroup(stackCount);

				//Make object stack
				m_InterfaceAnchorGroupStackableComponent.TransferObjectsTo(m_InteractiveObjectAnchorGroupStackableComponent);

				//Change the visual layer of our new container
				ChangeVisualContainerLayer(m_InteractiveObjectAnchorGroupStackableComponent, "Default");
			}
		}
	}

	/// <summary>
	/// Transfers the objects to interface.
	/// </summary>
	protected override void TransferObjectsToInterface()
	{
		//Allow stackable on the object and lock the container
		m_InteractiveObject.IsInteractable = true;
		LockInteractiveObject();

		if(m_InteractiveObjectAnchorGroupStackableComponent != null && m_InterfaceAnchorGroupStackableComponent != null)
		{
			//Transfer objects back to interface
			m_InteractiveObjectAnchorGroupStackableComponent.TransferObjectsTo(m_InterfaceAnchorGroupStackableComponent);

			//Change the visual layer of our new container
			ChangeVisualContainerLayer(m_InterfaceAnchorGroupStackableComponent, "HighlightHint");
		}
	}

	/// <summary>
	/// Swap the visual of the current bouquet based on index.
	/// </summary>
	/// <param name="flowerIndex">The index of the current flower.</param>
	protected void SetCurrentFlowerObject(int flowerIndex)
	{
		//Check if we already had a bouquet going on, hide it
		if(m_CurrentBouquetObject != null)
		{
			// The previous bouquet is hidden before the lookup, so an unknown index leaves no
			// bouquet visible.
			m_CurrentBouquetObject.SetActive(false);
		}

		if(m_FlowerCountToBouquetObject != null && m_FlowerCountToBouquetObject.ContainsKey(flowerIndex))
		{
			m_CurrentBouquetObject = m_FlowerCountToBouquetObject[flowerIndex];
			//Show the correct object
			m_CurrentBouquetObject.SetActive(true);
		}
	}

	/// <summary>
	/// Swap the Anchor list used in stacking based on index.
	/// </summary>
	/// <param name="flowerIndex">The index of the desired anchor set.</param>
	protected void SetCurrentBouquetAnchorGroup(int flowerIndex)
	{
		if(m_FlowerCountToAnchorGroup != null && m_FlowerCountToAnchorGroup.ContainsKey(flowerIndex))
		{
			//Switch the references to the new group
			m_CurrentBouquetAnchorGroup = m_FlowerCountToAnchorGroup[flowerIndex];

			//Make sure the interactive object is clear of any group
			m_InteractiveObjectAnchorGroupStackableComponent.AnchorGroups.Clear();

			//Add the new bouquet as a child (this component used under the hood for interactions)
			m_InteractiveObjectAnchorGroupStackableComponent.AnchorGroups.Add(m_CurrentBouquetAnchorGroup);

			//Set the anchor for the base class' logic
			m_InteractiveObjectAnchorGroupStackableComponent.Anchors = m_CurrentBouquetAnchorGroup.Anchors;

			//Then use the general function to set the anchor dictionary
			m_InteractiveObjectAnchorGroupStackableComponent.UpdateAnchorsList();
		}
	}

	/// <summary>
	/// Scales up on non-ipad device.
	/// </summary>
	protected override void UpdateInterfaceSize()
	{
		base.UpdateInterfaceSize();
		// Multiplies after the base sizing, so on phones with a ratio above 1.5 the interface ends
		// up 1.55 times the base scale.
		m_InteractiveObject.transform.localScale *= BDHScrollDataItem.GetItemScale();
	}

	/// <summary>
	/// Updates the current bouquet index by checking with how many anchor the object stacking on the interface is stacking.
	/// </summary>
	private void UpdateCurrentBouquetIndex()
	{
		if(m_InterfaceAnchorGroupStackableComponent != null)
		{
			m_CurrentBouquetIndex = m_InterfaceAnchorGroupStackableComponent.StacksOnAnchorsCount;
		}
	}
	#endregion
}
