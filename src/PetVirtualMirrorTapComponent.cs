/*
 * Makes a tappable pet mirror that, while the puppy pack is locked, shows a VIP icon and opens an
 * upsell popup or the store on tap. Initialize subscribes to store purchase and restore events so
 * the lock state refreshes after a purchase. CleanUp removes them and runs from both
 * pre-destruction and OnDestroy. The popup prefab is loaded from Resources on the first locked tap
 * and reused afterwards.
 */
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;
using UnityEngine;

public class PetVirtualMirrorTapComponent : BaseTapComponent
{
	private const string UPSELL_POPUP_BANNER_PREFAB = "Prefabs/UI/PetVirtualMirrorPopup";

	[SerializeField]
	protected GameObject m_VIPIcon;

	[SerializeField]
	protected Transform m_UpsellPopupAnchor;

	protected PetVirtualMirrorPopup m_StoreUpSellPopup;

	protected bool m_ShouldGoToStore;

	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		if (!SingletonComponent<Store>.IsInstanceNull)
		{
			Store.PurchaseSucceeded += OnUnlockingStatusCheckNeeded;
			Store.PurchaseRestoreSucceeded += ChangePetVirtualMirrorUnlockingStatus;
		}
		if (m_StoreUpSellPopup != null)
		{
			m_StoreUpSellPopup.Hide();
		}
		ChangePetVirtualMirrorUnlockingStatus();
	}

	public override void StartPreDestruction(bool detachGameplayDependencies = false)
	{
		base.StartPreDestruction(detachGameplayDependencies);
		CleanUp();
	}

	public override void OnTapped()
	{
		// Taps are ignored without game services, while an upsell popup is showing, or when the
		// game scene is not idle.
		if (GameServices.IsInstanceNull || GameServices.Instance.UIService.IsShowingUpsellPopup || !FlowController.IsGameSceneIdle())
		{
			return;
		}
		// When the pack is unlocked, a tap does nothing, not even the base tap handling.
		if (m_ShouldGoToStore)
		{
			base.OnTapped();
			SingletonComponent<TouchManager>.Instance.CancelAllTouches();
			if (m_StoreUpSellPopup == null)
			{
				PetVirtualMirrorPopup original = Resources.Load<PetVirtualMirrorPopup>("Prefabs/UI/PetVirtualMirrorPopup");
				if (original != null)
				{
					m_StoreUpSellPopup = Object.Instantiate(original, m_UpsellPopupAnchor);
					m_StoreUpSellPopup.transform.localPosition = Vector3.zero;
				}
			}
			if (m_StoreUpSellPopup != null)
			{
				m_StoreUpSellPopup.Init();
				Telemetry.Upsell_VirtualMirror_Pet_PopupOpened();
				return;
			}
			// Reached only when the popup prefab fails to load: the store opens straight to the
			// biggest pack that includes the puppy pack.
			string biggestPackIncludingPack = ApplicationServices.Instance.StoreService.GetBiggestPackIncludingPack("PuppyPack");
			ApplicationServices.Instance.StoreService.OpenStoreToPack(biggestPackIncludingPack, "PuppyPack", StoreService.eStoreForcedPopupType.NONE);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		CleanUp();
	}

	protected void CleanUp()
	{
		if (!SingletonComponent<Store>.IsInstanceNull)
		{
			Store.PurchaseSucceeded -= OnUnlockingStatusCheckNeeded;
			Store.PurchaseRestoreSucceeded -= ChangePetVirtualMirrorUnlockingStatus;
		}
	}

	protected void ChangePetVirtualMirrorUnlockingStatus()
	{
		// Without an icon, the flag keeps its current value, which starts false, so taps never
		// reach the store.
		if (m_VIPIcon != null)
		{
			if (BDHHelper.IsPackUnlocked("PuppyPack"))
			{
				m_VIPIcon.gameObject.SetActive(false);
				m_ShouldGoToStore = false;
			}
			else
			{
				m_VIPIcon.gameObject.SetActive(true);
				m_ShouldGoToStore = true;
			}
		}
	}

	/// <summary>
	/// Adapts the purchase event's product argument; any successful purchase triggers a recheck.
	/// </summary>
	private void OnUnlockingStatusCheckNeeded(StoreProduct storeProduct)
	{
		ChangePetVirtualMirrorUnlockingStatus();
	}
}
