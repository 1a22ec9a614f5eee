/*
 * Shows the Easter event upsell popup and picks its message and buttons from two facts: whether
 * the user is VIP, and whether the active life event ends within 30 days. OnViewLoaded reads an
 * optional close callback from the parameters and hides the checkmark and the fine print.
 * SetUpsellText then turns back on whatever the current case needs. The close and checkmark
 * buttons both run OnCloseButtonFired, while the join button closes the popup and opens the store;
 * both paths run the stored callback before the CLOSE action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Class that handles the upsell popup for bdh 2.0
/// </summary>
public class EasterUpsellPopupView : View
{
	/// <summary>
	/// Parameter key under which a caller passes an Action, which runs when the popup closes
	/// through either the close path or the join path.
	/// </summary>
	public const string ON_UPSELL_CLOSED = "EasterUpsellClosed";

	private const string VIP_SUBTEXT_KEY = "EASTER_VIP_SUBTEXT";
	private const string FREE_USER_SUBTEXT_KEY = "EASTER_FREE_USER_UPSELL_SUBTEXT";
	private const string FREE_USER_LAST_MONTH_KEY = "EASTER_FREE_USER_UPSELL_LAST_MONTH_SUBTEXT";
	private const string VIP_LAST_MONTH_KEY = "EASTER_VIP_LAST_MONTH_SUBTEXT";
	/// <summary>
	/// Threshold compared against whole days left; a value equal to it still counts as the last
	/// month.
	/// </summary>
	private const int ONE_MONTH = 30;

	[SerializeField]
	private UIButton m_CloseButton = default;
	[SerializeField]
	private UIButton m_CheckMarkVIPButton = default;
	[SerializeField]
	private UIButton m_VIPJoinButton = default;
	[SerializeField]
	private BoundedText m_UpsellText = default;
	[SerializeField]
	private BoundedText m_UpsellTextShadow = default;
	[SerializeField]
	private GameObject m_FinePrintText = default;
	[SerializeField]
	private GameObject m_VIPButtonAnchor = default;
	[SerializeField]
	private Transform m_FinePrintVIPAnchor = default;
	[SerializeField]
	private MeshRenderer m_CloseButtonRenderer = default;

	private Action m_OnCloseAction = null;

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if( m_CloseButton != null )
		{
			m_CloseButton.ButtonFiredResponse -= OnCloseButtonFired;
		}

		if( m_VIPJoinButton != null )
		{
			m_VIPJoinButton.ButtonFiredResponse -= OnJoinButtonFired;
		}

		if( m_CheckMarkVIPButton != null )
		{
			m_CheckMarkVIPButton.ButtonFiredResponse -= OnCloseButtonFired;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		if( m_CloseButton != null )
		{
			m_CloseButton.ButtonFiredResponse += OnCloseButtonFired;
		}

		// The checkmark shares the close handler, so for VIP users it is the visible way to
		// dismiss the popup.
		if(m_CheckMarkVIPButton != null)
		{
			m_CheckMarkVIPButton.ButtonFiredResponse += OnCloseButtonFired;
		}

		if( m_VIPJoinButton != null )
		{
			m_VIPJoinButton.ButtonFiredResponse += OnJoinButtonFired;
		}

	}

	/// <summary>
	/// Sets up the back button, the close action and the upsell text
	/// </summary>
	/// <param name="parameters"></param>
	public override void OnViewLoaded( Dictionary<string, object> parameters )
	{
		base.OnViewLoaded( parameters );
		ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType( AndroidBackButtonService.eBackButtonType.SCENE_POPUP );

		Telemetry.Upsell_EasterEvent_PopupOpened( ValidatedTimeHelper.CurrentTime.Date.ToString( "d" ) );

		if( parameters.ContainsKey( ON_UPSELL_CLOSED ) )
		{
			// The cast requires the value under this key to be an Action; any other type throws
			// InvalidCastException.
			m_OnCloseAction = (Action) parameters[ON_UPSELL_CLOSED];
		}

		// Both start hidden here, and SetUpsellText turns them back on only for VIP users or the
		// last-month case.
		m_CheckMarkVIPButton.gameObject.SetActive( false );

		m_FinePrintText.SetActive( false );

		SetUpsellText();
	}

	/// <summary>
	/// Closes the popup
	/// </summary>
	public void OnCloseButtonFired()
	{
		// Restores the back-button mode for the view underneath: the main menu mode when that was
		// the last active view, otherwise the default.
		if( FlowManager.Instance.LastActiveViewKey == "MAIN_MENU" )
		{
			ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType( AndroidBackButtonService.eBackButtonType.MAIN_MENU );
		}
		else
		{
			ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType( AndroidBackButtonService.eBackButtonType.DEFAULT );
		}

		if( m_OnCloseAction != null )
		{

			m_OnCloseAction();
		}

		Telemetry.Upsell_EasterEvent_PopupClosed( ValidatedTimeHelper.CurrentTime.Date.ToString( "d" ) );

		BDHAdvertisementHelper.UpdateAdsOverrideTimeStamp();

		FlowManager.Instance.TriggerAction( "CLOSE", null, null, UnityEngine.SceneManagement.LoadSceneMode.Additive );
	}

	private void SetUpsellText()
	{
		// Check how much time until the end of the event
		bool hasLessThanOneMonthLeft = HasOneMonthLeft();

		string upsellSubText = string.Empty;
		if( BDHHelper.IsUserVIP() )
		{
			// VIP users get no join offer: the join anchor and the close button's renderer are
			// hidden, and the checkmark button takes their place.
			m_VIPButtonAnchor.SetActive( false );
			m_CloseButtonRenderer.enabled = false;
			m_CheckMarkVIPButton.gameObject.SetActive( true );

			if( hasLessThanOneMonthLeft )
			{
				upsellSubText = LocalizationManager.Instance.GetLocalizedString( VIP_LAST_MONTH_KEY );
				m_UpsellText.UpdateText( upsellSubText );
				m_UpsellTextShadow.UpdateText( upsellSubText );

				// For VIP users the fine print is moved to the VIP anchor before it is shown; the
				// free-user branch shows it at its current position.
				m_FinePrintText.transform.position = m_FinePrintVIPAnchor.position;
				m_FinePrintText.SetActive( true );
			}
			else
			{
				upsellSubText = LocalizationManager.Instance.GetLocalizedString( VIP_SUBTEXT_KEY );
				m_UpsellText.UpdateText( upsellSubText );
				m_UpsellTextShadow.UpdateText( upsellSubText );
			}
		}
		else
		{
			if( hasLessThanOneMonthLeft )
			{
				upsellSubText = LocalizationManager.Instance.GetLocalizedString( FREE_USER_LAST_MONTH_KEY );
				m_UpsellText.UpdateText( upsellSubText );
				m_UpsellTextShadow.UpdateText( upsellSubText );
				m_FinePrintText.SetActive( true );
			}
			else
			{
				upsellSubText = LocalizationManager.Instance.GetLocalizedString( FREE_USER_SUBTEXT_KEY );
				m_UpsellText.UpdateText( upsellSubText );
				m_UpsellTextShadow.UpdateText( upsellSubText );
			}
		}

	}

	private void OnJoinButtonFired()
	{
		// Call the Action passed in parameters when closing the view
		if( m_OnCloseAction != null )
		{
			m_OnCloseAction();
		}

		// Bring back the store popup on top of transparency view
		Dictionary<string, object> storeParams = new Dictionary<string, object>();

		storeParams.Add( "FROM_POPUP_TYPE", GameEnums.eUpsellType.EASTER_HUNT );

		// The popup is closed before the store opens, and storeParams tells the store that it came
		// from the EASTER_HUNT upsell.
		FlowManager.Instance.TriggerAction( "CLOSE", null, null, UnityEngine.SceneManagement.LoadSceneMode.Additive );
		ApplicationServices.Instance.StoreService.OpenStore( storeParams, StoreService.eStoreForcedPopupType.NONE, null );
	}

	/// <summary>
	/// Returns true if the is one month or less until the
	/// easter event is over
	/// </summary>
	/// <returns></returns>
	private bool HasOneMonthLeft()
	{
		int daysUntilEnd = 0;

		// If the application services or the life event service are missing, this returns false,
		// so the regular text is shown rather than the last-month text.
		if( !ApplicationServices.IsInstanceNull && ApplicationServices.Instance.LifeEventService != null )
		{
			// TimeSpan.Days drops the partial day, so 30 days 20 hours gives 30 and returns true,
			// while 31 days 1 hour gives 31 and returns false; after the end date the value is
			// negative and still returns true.
			daysUntilEnd = ( ApplicationServices.Instance.LifeEventService.ActiveLifeEvent.EndDate - ValidatedTimeHelper.CurrentTime ).Days;

			return daysUntilEnd <= ONE_MONTH;
		}
		else
		{
			return false;
		}
	}
}
