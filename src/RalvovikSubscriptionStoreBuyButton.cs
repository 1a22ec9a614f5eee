/*
 * Buy button for a subscription product. It swaps the plain price tag for a loaded monthly tag,
 * with or without a trial, or for a subscribed tag when the subscription manager reports an active
 * subscription. ToggleButtonVisibility drives the state: it picks the legal text from the product
 * id, hides every tag visual, instantiates the needed one from Resources under the purchased
 * anchor, and copies that visual's sprite ids onto the main button. The privacy policy, user
 * agreement and restore purchases buttons act only while a store view is current, and each checks
 * internet reachability first. Listeners receive the lock state after each toggle.
 */
using System;
using UnityEngine;
using TelraTia.AgeGates;
using TelraTia.Extensions;
using TelraTia.Settings.Configurations;
using TelraTia.Settings.Initialization;
using TelraTia.UnityIAP.Products;
using TelraTia.NativeUtilities.NativeWebView;

public class RalvovikSubscriptionStoreBuyButton : RalvovikStoreBuyButton
{
	protected const string BUTTON_SUBSCRIBED_PREFAB_PATH = "Prefabs/Store/SubscriptionPackSubscribedTag";
	protected const string BUTTON_TRIAL_PREFAB_PATH = "Prefabs/Store/SubscriptionPackTrialTag";

	/// <summary>
	/// Prefab paths for the tag visuals that LoadSubscriptionButton instantiates on demand.
	/// </summary>
	protected const string BUTTON_MONTHLY_WITH_FREE_TRIAL_PREFAB_PATH = "Prefabs/Store/SubcriptionMonthlyWithTrialTag";
	protected const string BUTTON_MONTHLY_WITHOUT_FREE_TRIAL_PREFAB_PATH = "Prefabs/Store/SubcriptionMonthlyWithoutTrialTag";
	protected const string BUTTON_YEARLY_PREFAB_PATH = "Prefabs/Store/SubcriptionYearlyTag";

	[Header("Subscription Only Elements")]
	[SerializeField]
	protected UIButton m_PrivacyPolicyButton;
	[SerializeField]
	protected UIButton m_UserAgreementButton;
	[SerializeField]
	protected UIButton m_RestorePurchasesButton;

	[Header("Legal descriptions")]
	[SerializeField]
	protected LocalizedText m_SubTrialText;
	[SerializeField]
	protected LocalizedText m_SubMonthlyText;
	[SerializeField]
	protected LocalizedText m_SubYearlyText;

	/// <summary>
	/// Caches filled lazily by GetActiveSubscriptionTextMesh.
	/// </summary>
	protected TextMesh m_SubTrialTextMesh;
	protected TextMesh m_SubMonthlyTextMesh;
	protected TextMesh m_SubYearlyTextMesh;

	/// <summary>
	/// Instances created by LoadSubscriptionButton; each stays null until its prefab is loaded
	/// successfully.
	/// </summary>
	protected SubscriptionButtonVisual m_MonthlyTrialButtonVisual;
	protected SubscriptionButtonVisual m_MonthlyNoTrialButtonVisual;
	protected SubscriptionButtonVisual m_YearlyButtonVisual;

	/// <summary>
	/// Holds whichever subscribed or trial tag visual was activated last, so UpdateBuyText
	/// refreshes that one.
	/// </summary>
	protected SubscriptionButtonVisual m_PurchasedButtonVisual;

	/// <summary>
	/// The add accessor removes the handler before adding it, so subscribing the same handler twice
	/// still gives a single call per toggle.
	/// </summary>
	private Action<bool> m_OnButtonVisibilityToggled;
	public event Action<bool> OnButtonVisibilityToggled
	{
		add
		{
			m_OnButtonVisibilityToggled -= value;
			m_OnButtonVisibilityToggled += value;
		}
		remove
		{
			m_OnButtonVisibilityToggled -= value;
		}
	}

	/// <summary>
	/// The tag paths are assigned before base.Awake, so any use of them there already sees the
	/// subscription prefabs.
	/// </summary>
	protected override void Awake()
	{
		// Subscription pack (not free trial)
		// define the prefab for the subscribed tag
		SUBSCRIBED_TAG_OBJECT_PATH = BUTTON_SUBSCRIBED_PREFAB_PATH;
		// define the prefab for trial tag
		TRIAL_TAG_OBJECT_PATH = BUTTON_TRIAL_PREFAB_PATH;

		base.Awake();
	}

	protected override void Start()
	{
		base.Start();

		// add the listeners
		m_PrivacyPolicyButton.ButtonFiredResponse += OnPrivacyPolicyButtonFired;
		m_RestorePurchasesButton.ButtonFiredResponse += OnRestorePurchasesButtonFired;
		m_UserAgreementButton.ButtonFiredResponse += OnUserAgreementButtonFired;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		// The buttons may already be destroyed during teardown, so each is tested with Unity's
		// null check before unsubscribing.
		if (m_PrivacyPolicyButton != null)
		{
			// remove the listeners
			m_PrivacyPolicyButton.ButtonFiredResponse -= OnPrivacyPolicyButtonFired;
		}

		if(m_RestorePurchasesButton != null)
		{
			m_RestorePurchasesButton.ButtonFiredResponse -= OnRestorePurchasesButtonFired;
		}

		if(m_UserAgreementButton)
		{
			m_UserAgreementButton.ButtonFiredResponse -= OnUserAgreementButtonFired;
		}

		// Drops listeners and instance references so nothing outlives this component through these
		// fields.
		m_OnButtonVisibilityToggled = null;
		m_MonthlyTrialButtonVisual = null;
		m_MonthlyNoTrialButtonVisual = null;
		m_YearlyButtonVisual = null;
		m_PurchasedButtonVisual = null;

		m_SubTrialTextMesh = null;
		m_SubMonthlyTextMesh = null;
		m_SubYearlyTextMesh = null;
	}
	/// <summary>
	/// Checks trial, then monthly, then yearly, and returns the first active text's TextMesh,
	/// fetching it once and caching it. Returns null if none is active. SetLegalDescriptionText
	/// normally leaves exactly one active.
	/// </summary>
	public TextMesh GetActiveSubscriptionTextMesh()
	{
		if (m_SubTrialText.isActiveAndEnabled)
		{
			if (m_SubTrialTextMesh == null)
			{
				m_SubTrialTextMesh = m_SubTrialText.GetComponent<TextMesh>();
			}
			return m_SubTrialTextMesh;
		}
		if (m_SubMonthlyText.isActiveAndEnabled)
		{
			if (m_SubMonthlyTextMesh == null)
			{
				 m_SubMonthlyTextMesh = m_SubMonthlyText.GetComponent<TextMesh>();
			}
			return m_SubMonthlyTextMesh;
		}
		if (m_SubYearlyText.isActiveAndEnabled)
		{
			if (m_SubYearlyTextMesh == null)
			{
				m_SubYearlyTextMesh = m_SubYearlyText.GetComponent<TextMesh>();
			}
			return m_SubYearlyTextMesh;
		}
		return null;
	}

	/// <summary>
	/// Uses the same trial, monthly, yearly priority as above; the purchased visual is never
	/// considered, so this returns null while subscribed.
	/// </summary>
	public WorldSpaceMask GetActiveButtonWorldSpaceMask()
	{
		if (m_MonthlyTrialButtonVisual != null && m_MonthlyTrialButtonVisual.isActiveAndEnabled)
		{
			return m_MonthlyTrialButtonVisual.WorldSpaceMask;
		}
		if (m_MonthlyNoTrialButtonVisual != null && m_MonthlyNoTrialButtonVisual.isActiveAndEnabled)
		{
			return m_MonthlyNoTrialButtonVisual.WorldSpaceMask;
		}
		if (m_YearlyButtonVisual != null && m_YearlyButtonVisual.isActiveAndEnabled)
		{
			return m_YearlyButtonVisual.WorldSpaceMask;
		}
		return null;
	}

	#region Overrides
	/// <summary>
	/// Once the base has updated the price tag text, that text is pushed to every loaded visual,
	/// hidden or not, so a visual shown later is already current.
	/// </summary>
	protected override void UpdateBuyText(string text, string originalPrice, int discount)
	{
		base.UpdateBuyText(text, originalPrice, discount);

		if (m_MonthlyTrialButtonVisual != null)
		{
			m_MonthlyTrialButtonVisual.UpdateText(m_PriceTagText.CurrentText);
		}
		if (m_MonthlyNoTrialButtonVisual != null)
		{
			m_MonthlyNoTrialButtonVisual.UpdateText(m_PriceTagText.CurrentText);
		}
		if (m_YearlyButtonVisual != null)
		{
			m_YearlyButtonVisual.UpdateText(m_PriceTagText.CurrentText);
		}
		if (m_PurchasedButtonVisual != null)
		{
			m_PurchasedButtonVisual.UpdateText(m_PriceTagText.CurrentText);
		}
	}

	/// <summary>
	/// Opens the page directly without an age gate, unlike restore purchases below.
	/// </summary>
	protected void OnPrivacyPolicyButtonFired()
	{
		if (IsStoreViewCurrentView())
		{
			OnPrivacyPolicyAgeGateSucceeded();
		}
	}

	protected void OnRestorePurchasesButtonFired()
	{
		if (IsStoreViewCurrentView())
		{
			TriggerAgeGate(OnRestorePurchasesAgeGateSucceeded);
		}
	}

	protected void OnUserAgreementButtonFired()
	{
		if (IsStoreViewCurrentView())
		{
			OnUserAgreementAgeGateSucceeded();
		}
	}

	protected bool IsStoreViewCurrentView()
	{
		// True only when a flow manager exists and its current view is a store view; button
		// presses from any other view are ignored.
		if (!FlowManager.IsInstanceNull && FlowManager.Instance.CurrentView != null && FlowManager.Instance.CurrentView as BaseRalvovikStoreView is BaseRalvovikStoreView)
		{
			return true;
		}

		return false;
	}

	protected void OnPrivacyPolicyAgeGateSucceeded()
	{
        // Offline, the page is not opened and only the unreachable notification is shown.
        if (LandanoInternetReachability.Instance.IsInternetReachable)
		{
            SettingsConfiguration configuration = SettingsInitializer.Configuration;
            SingletonComponent<NativeWebViewManager>.Instance.OpenNativeWebView(configuration.GetUrl(SettingsConfiguration.eUrlType.PRIVACY_POLICY));
        }
        else
		{
            ShowInternetUnreachableNotification();
        }
	}

	protected void OnUserAgreementAgeGateSucceeded()
	{
        if (LandanoInternetReachability.Instance.IsInternetReachable)
		{
            SettingsConfiguration configuration = SettingsInitializer.Configuration;
            SingletonComponent<NativeWebViewManager>.Instance.OpenNativeWebView(configuration.GetUrl(SettingsConfiguration.eUrlType.USER_AGREEMENT));
        }
        else
		{
            ShowInternetUnreachableNotification();
        }
	}

	/// <summary>
	/// Reached only through the age gate that OnRestorePurchasesButtonFired triggers.
	/// </summary>
	protected void OnRestorePurchasesAgeGateSucceeded()
	{
        if (LandanoInternetReachability.Instance.IsInternetReachable)
		{
            SingletonComponent<GardeTro.SubscriptionManager>.Instance.RestorePurchases();
        }
        else
		{
            ShowInternetUnreachableNotification();
        }
	}
	
	/// <summary>
	/// Order matters: all visuals are hidden first, so only the one re-enabled below ends up
	/// visible. The plain price text is always hidden, because the tag visuals display the price
	/// instead.
	/// </summary>
	protected override void ToggleButtonVisibility(bool isLocked)
	{
		base.ToggleButtonVisibility(isLocked);

		SetupLegalDescription();

		SetMonthlyTrialActive(false);
		SetMonthlyNoTrialActive(false);
		SetYearlyActive(false);

		m_PriceTagText.gameObject.SetActive(false);

		SubscriptionStoreProduct subscriptionSaleProduct = SingletonComponent<TelraTia.UnityIAP.Store>.Instance.GetProduct<SubscriptionStoreProduct>(m_ProductId);

		// A missing subscription manager counts as not subscribed, so the buy tags are shown.
		bool isSubscriptionActive = !SingletonComponent<GardeTro.SubscriptionManager>.IsInstanceNull &&
									 SingletonComponent<GardeTro.SubscriptionManager>.Instance.IsSubscriptionActive;
		if (isSubscriptionActive)
		{
			ShowSubscribedTag();
		}
		else
		{
			// The trial flag chooses between the two monthly visuals; each is loaded on first need
			// and reused afterwards.
			if(BDHPackAvailability.SubscriptionFreeTrialEnabled)
			{
				LoadSubscriptionButton(true, false, false);
				SetMonthlyTrialActive(true);
			}
			else
			{
				LoadSubscriptionButton(false, true, false);
				SetMonthlyNoTrialActive(true);
			}
		}
		
		// While subscribed, the button and price tag are hidden and the checkmark is shown;
		// otherwise the reverse.
		if(m_Button != null)
		{
			m_Button.SetActive(!isSubscriptionActive);
		}
		if(m_PriceTag != null)
		{
			m_PriceTag.SetActive(!isSubscriptionActive);
		}
		if(m_Checkmark != null)
		{
			m_Checkmark.SetActive(isSubscriptionActive);
		}

		// The anchor is always enabled because it parents every tag visual.
		m_PurchasedAnchor.gameObject.SetActive(true);

		// Listeners run last and receive the same isLocked value that was passed in.
		if (m_OnButtonVisibilityToggled != null)
		{
			m_OnButtonVisibilityToggled.Invoke(isLocked);
		}
	}

	/// <summary>
	/// Each flag loads its visual only if it is not already cached. If the prefab is missing, the
	/// field stays null and the matching Set*Active call does nothing. New instances are parented
	/// to the purchased anchor and start hidden.
	/// </summary>
	protected void LoadSubscriptionButton(bool loadMonthlyTrialTag = false, bool loadMonthlyNoTrialTag = false, bool loadYearlyTag = false)
	{
		if(loadMonthlyTrialTag && m_MonthlyTrialButtonVisual == null)
		{
			SubscriptionButtonVisual prefab = Resources.Load<SubscriptionButtonVisual>(BUTTON_MONTHLY_WITH_FREE_TRIAL_PREFAB_PATH);
			if (prefab != null)
			{
				m_MonthlyTrialButtonVisual = Instantiate<SubscriptionButtonVisual>(prefab);
				m_MonthlyTrialButtonVisual.transform.parent = m_PurchasedAnchor;
				m_MonthlyTrialButtonVisual.transform.ResetLocalValues();
				m_MonthlyTrialButtonVisual.gameObject.SetActive(false);
			}
		}
		if (loadMonthlyNoTrialTag && m_MonthlyNoTrialButtonVisual == null)
		{
			SubscriptionButtonVisual prefab = Resources.Load<SubscriptionButtonVisual>(BUTTON_MONTHLY_WITHOUT_FREE_TRIAL_PREFAB_PATH);
			if (prefab != null)
			{
				m_MonthlyNoTrialButtonVisual = Instantiate<SubscriptionButtonVisual>(prefab);
				m_MonthlyNoTrialButtonVisual.transform.parent = m_PurchasedAnchor;
				m_MonthlyNoTrialButtonVisual.transform.ResetLocalValues();
				m_MonthlyNoTrialButtonVisual.gameObject.SetActive(false);
			}
		}
		if (loadYearlyTag && m_YearlyButtonVisual == null)
		{
			SubscriptionButtonVisual prefab = Resources.Load<SubscriptionButtonVisual>(BUTTON_YEARLY_PREFAB_PATH);
			if (prefab != null)
			{
				m_YearlyButtonVisual = Instantiate<SubscriptionButtonVisual>(prefab);
				m_YearlyButtonVisual.transform.parent = m_PurchasedAnchor;
				m_YearlyButtonVisual.transform.ResetLocalValues();
				m_YearlyButtonVisual.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Activating initializes the visual with the current price text and button sprite, then copies
	/// its up and down sprite ids onto the button and switches to the up sprite at once.
	/// Deactivating only hides the visual, so the button keeps its last sprites.
	/// </summary>
	protected void SetMonthlyTrialActive(bool isActive)
	{
		if (m_MonthlyTrialButtonVisual != null)
		{
			m_MonthlyTrialButtonVisual.gameObject.SetActive(isActive);

			if (isActive)
			{
				m_MonthlyTrialButtonVisual.Init(m_PriceTagText.CurrentText, m_Button.m_Sprite);

				m_Button.m_ButtonUpSpriteName = m_MonthlyTrialButtonVisual.ButtonUpSpriteId;
				m_Button.m_ButtonDownSpriteName = m_MonthlyTrialButtonVisual.ButtonDownSpriteId;
				m_Button.SwitchSprite(m_MonthlyTrialButtonVisual.ButtonUpSpriteId);
			}
		}
	}
	/// <summary>
	/// Same steps as SetMonthlyTrialActive, for the visual without a trial.
	/// </summary>
	protected void SetMonthlyNoTrialActive(bool isActive)
	{
		if (m_MonthlyNoTrialButtonVisual != null)
		{
			m_MonthlyNoTrialButtonVisual.gameObject.SetActive(isActive);

			if(isActive)
			{
				m_MonthlyNoTrialButtonVisual.Init(m_PriceTagText.CurrentText, m_Button.m_Sprite);

				m_Button.m_ButtonUpSpriteName = m_MonthlyNoTrialButtonVisual.ButtonUpSpriteId;
				m_Button.m_ButtonDownSpriteName = m_MonthlyNoTrialButtonVisual.ButtonDownSpriteId;
				m_Button.SwitchSprite(m_MonthlyNoTrialButtonVisual.ButtonUpSpriteId);
			}
		}
	}

	/// <summary>
	/// Same steps as SetMonthlyTrialActive, for the yearly visual.
	/// </summary>
	protected void SetYearlyActive(bool isActive)
	{
		if (m_YearlyButtonVisual != null)
		{
			m_YearlyButtonVisual.gameObject.SetActive(isActive);

			if (isActive)
			{
				m_YearlyButtonVisual.Init(m_PriceTagText.CurrentText, m_Button.m_Sprite);

				m_Button.m_ButtonUpSpriteName = m_YearlyButtonVisual.ButtonUpSpriteId;
				m_Button.m_ButtonDownSpriteName = m_YearlyButtonVisual.ButtonDownSpriteId;
				m_Button.SwitchSprite(m_YearlyButtonVisual.ButtonUpSpriteId);
			}
		}
	}

	/// <summary>
	/// The component is fetched again on each activation; if the tag has none, the button sprites
	/// are left unchanged.
	/// </summary>
	protected override void SetSubscribedTagActive(bool isActive)
	{
		if (m_SubscribedTagObject != null)
		{
			m_SubscribedTagObject.SetActive(isActive);

			if (isActive)
			{
				m_PurchasedButtonVisual = m_SubscribedTagObject.GetComponent<SubscriptionButtonVisual>();
				if (m_PurchasedButtonVisual != null)
				{
					m_PurchasedButtonVisual.Init(m_PriceTagText.CurrentText, m_Button.m_Sprite);

					m_Button.m_ButtonUpSpriteName = m_PurchasedButtonVisual.ButtonUpSpriteId;
					m_Button.m_ButtonDownSpriteName = m_PurchasedButtonVisual.ButtonDownSpriteId;
					m_Button.SwitchSprite(m_PurchasedButtonVisual.ButtonUpSpriteId);
				}
			}
		}
	}

	/// <summary>
	/// Shares m_PurchasedButtonVisual with the subscribed tag, so whichever tag was activated last
	/// receives price updates.
	/// </summary>
	protected override void SetTrialTagActive(bool isActive)
	{
		if (m_TrialTagObject != null)
		{
			m_TrialTagObject.SetActive(isActive);

			if (isActive)
			{
				m_PurchasedButtonVisual = m_TrialTagObject.GetComponent<SubscriptionButtonVisual>();
				if (m_PurchasedButtonVisual != null)
				{
					m_PurchasedButtonVisual.Init(m_PriceTagText.CurrentText, m_Button.m_Sprite);
					m_Button.m_ButtonUpSpriteName = m_PurchasedButtonVisual.ButtonUpSpriteId;
					m_Button.m_ButtonDownSpriteName = m_PurchasedButtonVisual.ButtonDownSpriteId;
					m_Button.SwitchSprite(m_PurchasedButtonVisual.ButtonUpSpriteId);
				}
			}
		}
	}

	protected override void SetOriginalPriceActive(bool isActive)
	{
		// In this implementation, we'll never show the original price for a subscription
		// if there is a discount, is more than likely going to be a trial or a different checkbox
	}
	#endregion

	/// <summary>
	/// Maps the product id to one legal text. The two trial ids select trial, "12Months" selects
	/// yearly, and any other id, including null, selects monthly. Example: "1MonthTrial7" shows
	/// only the trial text.
	/// </summary>
	protected void SetupLegalDescription()
	{
		if(m_ProductId == "12MonthsTrial7" || m_ProductId == "1MonthTrial7")
		{
			SetLegalDescriptionText(true);
		}
		else if(m_ProductId == "12Months")
		{
			SetLegalDescriptionText(false, false, true);
		}
		else
		{
			SetLegalDescriptionText(false, true);
		}
	}

	/// <summary>
	/// Parameters default to false, so every text not named is hidden.
	/// </summary>
	protected void SetLegalDescriptionText(bool trial = false, bool monthly = false, bool yearly = false)
	{
		m_SubTrialText.gameObject.SetActive(trial);
		m_SubMonthlyText.gameObject.SetActive(monthly);
		m_SubYearlyText.gameObject.SetActive(yearly);
	}
}
