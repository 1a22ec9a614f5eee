/*
 * Shows a popup that offers a store visit, or skips straight to the store when the configuration
 * value "PopupFromVIPUpsell" is false. Init routes the Android back button to Hide, wires the
 * close button and gray background to Hide and the join button to VisitStore, then activates the
 * object. Hide and OnDestroy both run CleanUp, which removes those same handlers. Subclasses can
 * add store parameters through GetCustomParams.
 */
using System.Collections.Generic;
using TelraTia;
using TelraTia.PackDefinitionModule;
using UnityEngine;

public class GenericPopupObject : MonoBehaviour
{
	[Header("UIElements")]
	[SerializeField]
	protected TextMesh m_HeaderText;

	[SerializeField]
	protected UIButton m_CloseButton;

	[SerializeField]
	protected UIButton m_VIPJoinButton;

	[SerializeField]
	protected UIButton m_GrayBackground;

	[Header("Store Settings")]
	[SerializeField]
	protected bool m_ForcePopupStore;

	private const string POPUP_ENABLED_KEY = "PopupFromVIPUpsell";

	/// <summary>
	/// Item to upsell; when empty, VisitStore opens the store with no target pack.
	/// </summary>
	protected string m_UpsellItemId;

	protected bool m_ShowUpsellPopup = true;

	public virtual void Init(string upsellItemId = "")
	{
		m_UpsellItemId = upsellItemId;
		m_ShowUpsellPopup = ConfigurationManager.Instance.GetBoolValue("PopupFromVIPUpsell", true);
		if (m_ShowUpsellPopup)
		{
			ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType(AndroidBackButtonService.eBackButtonType.GENERIC_OBJECT_POPUP, Hide);
			if (m_CloseButton != null)
			{
				m_CloseButton.ButtonFiredResponse += Hide;
			}
			if (m_GrayBackground != null)
			{
				m_GrayBackground.ButtonFiredResponse += Hide;
				// The background is subscribed to both the down and fired events, and CleanUp
				// removes both.
				m_GrayBackground.ButtonDownResponse += Hide;
			}
			if (m_VIPJoinButton != null)
			{
				m_VIPJoinButton.ButtonFiredResponse += VisitStore;
			}
			base.gameObject.SetActive(true);
			if (!GameServices.IsInstanceNull)
			{
				GameServices.Instance.UIService.ShowDefaultPanels();
			}
		}
		else
		{
			// With the popup disabled, the object is never activated here; VisitStore still calls
			// Hide, and the store opens with forced popup type NONE.
			VisitStore();
		}
	}

	public virtual void Hide()
	{
		ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType(AndroidBackButtonService.eBackButtonType.DEFAULT);
		CleanUp();
		base.gameObject.SetActive(false);
	}

	protected virtual void OnDestroy()
	{
		CleanUp();
	}

	protected virtual void VisitStore()
	{
		// Hiding first resets the back button and unsubscribes the buttons before the store opens.
		Hide();
		StoreService.eStoreForcedPopupType forcedPopupType = ((!m_ShowUpsellPopup) ? StoreService.eStoreForcedPopupType.NONE : StoreService.eStoreForcedPopupType.POPUP);
		string packName = ((!string.IsNullOrEmpty(m_UpsellItemId)) ? ApplicationServices.Instance.StoreService.GetBiggestPackIncludingItem(m_UpsellItemId) : string.Empty);
		if (!string.IsNullOrEmpty(packName))
		{
			// Telemetry is sent only when the pack definition returns a pack for the item; the
			// store opens to the pack either way.
			Pack packForItem = Singleton<PackDefinition>.Instance.GetPackForItem(m_UpsellItemId);
			if (packForItem != null)
			{
				Telemetry.Store_Tapped_Clothing(packForItem.Name);
				Telemetry.Store_Opened("CLOTHING_UPSELL");
			}
			ApplicationServices.Instance.StoreService.OpenStoreToPack(packName, packName, forcedPopupType, GetCustomParams());
		}
		else
		{
			ApplicationServices.Instance.StoreService.OpenStore(null, forcedPopupType, GetCustomParams());
		}
	}

	protected virtual void CleanUp()
	{
		if (m_CloseButton != null)
		{
			m_CloseButton.ButtonFiredResponse -= Hide;
		}
		if (m_GrayBackground != null)
		{
			m_GrayBackground.ButtonFiredResponse -= Hide;
			m_GrayBackground.ButtonDownResponse -= Hide;
		}
		if (m_VIPJoinButton != null)
		{
			m_VIPJoinButton.ButtonFiredResponse -= VisitStore;
		}
	}

	protected virtual Dictionary<string, object> GetCustomParams()
	{
		return null;
	}
}
