using TelraTia.Configurations;
using TelraTia.PackDefinitionModule;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Pack = TelraTia.PackDefinitionModule.Pack;

/// <summary>
/// Static gate for the store. It rebuilds the list of purchasable products from remote
/// configuration and purchase state, and notifies listeners after each rebuild.
/// </summary>
public static class BDHPackAvailability
{
	private const int MONTH_DURATION_DAYS = 30;
	private const string HAS_PURCHASED_NON_SINGLE_PACK_BUNDLES = "HasPurchasedNonSinglePacks";

	private static bool m_IsValid = false;
	private static List<string> m_AllPacks = new List<string>();
	private static List<string> m_AvailablePacks = new List<string>();

	private static ValidPacksConfiguration m_ValidPacksConfiguration;
	private static BDHPackAvailabilityConfiguration m_PackAvailabilityConfiguration;
	private static Action m_OnPackAvailabilityUpdated;

	private static PackConfiguration CurrentConfiguration
	{
		get
		{
			// If the remote configuration fails validation, every flag below reads from the
			// fallback configuration instead.
			return m_IsValid ? m_PackAvailabilityConfiguration.CurrentPackConfiguration : m_ValidPacksConfiguration.GetFallback();
		}
	}

	/// <summary>
	/// This reads the value written by SetSinglePackStoreAccessibility, not the raw configuration,
	/// which is why it skips CurrentConfiguration.
	/// </summary>
	public static bool ShowSinglePackStore { get { return m_PackAvailabilityConfiguration.ShowSinglePackStore; } }
	public static bool SubscriptionUnlockAllOnlyInSinglePackStore { get { return CurrentConfiguration.SubscriptionUnlockAllOnlyInSinglePackStore; } }
	public static bool ShowNonBundledPacksInSinglePackStore { get { return CurrentConfiguration.ShowNonBundledPacksInSinglePackStore; } }
	public static bool PacksEnabled { get { return CurrentConfiguration.PacksEnabled; } }
	public static bool PacksVisible { get { return CurrentConfiguration.PacksVisible; } }
	public static bool UnlockAllEnabled { get { return CurrentConfiguration.UnlockAllEnabled; } }
	public static bool SubscriptionEnabled { get { return CurrentConfiguration.SubscriptionEnabled; } }
	public static bool SubscriptionFreeTrialEnabled { get { return CurrentConfiguration.SubscriptionFreeTrialEnabled; } }
	public static List<string> AvailablePacks { get { return m_AvailablePacks; } }

	public static event Action OnPackAvailabilityUpdated
	{
		add
		{
			// Removing before adding keeps each handler registered at most once, so subscribing
			// twice still gives a single call.
			m_OnPackAvailabilityUpdated -= value;
			m_OnPackAvailabilityUpdated += value;
		}

		remove
		{
			m_OnPackAvailabilityUpdated -= value;
		}
	}

	#region Lifecycle
	private static bool s_HasInitialized = false;
	public static bool HasInitialized { get { return s_HasInitialized; } }

	public static void Initialize()
	{
		// Update valid packs
		m_ValidPacksConfiguration = ScriptableObject.CreateInstance<ValidPacksConfiguration>();
		m_ValidPacksConfiguration.Load();
		// Both configurations share one handler, so an update from either one triggers a full
		// revalidation.
		m_ValidPacksConfiguration.Updated += Validate;

		// Update pack availability
		m_PackAvailabilityConfiguration = ScriptableObject.CreateInstance<BDHPackAvailabilityConfiguration>();
		m_PackAvailabilityConfiguration.Load();
		m_PackAvailabilityConfiguration.Updated += Validate;

		// The first validation runs synchronously, so AvailablePacks is filled before
		// HasInitialized becomes true.
		Validate(m_PackAvailabilityConfiguration.CurrentPackConfiguration);

		s_HasInitialized = true;
	}

	public static bool IsPackPurchasable(string packName)
	{
		return m_AvailablePacks.Contains(packName);
	}

	public static bool IsPackForItemPurchasable(string itemId)
	{
		bool isPackPurchasable = false;
		Pack pack = PackDefinition.Instance.GetPackForItem(itemId, false);
		if (pack != null && !string.IsNullOrEmpty(pack.Name))
		{
			isPackPurchasable = IsPackPurchasable(pack.Name);
		}

		return isPackPurchasable;
	}

	public static void ForceValidateCurrentConfiguration()
	{
		// Validate
		Validate(m_PackAvailabilityConfiguration.CurrentPackConfiguration);
	}

	public static void RefreshOnPurchaseComplete()
	{
		UnlockAllReverseCheckCurrentConfiguration();
	}

	// Forces the show/hide non-bundled-pack filter if required
	public static bool ShouldShowNonBundledPackException(string packID)
	{
		return CurrentConfiguration.ShowNonBundledPackExceptions.Contains(packID);
	}

	/// <summary>
	/// Removes unavailable packs. This is used when game config is updated because we don't have a local copy
	/// of all valid pack names.  This list is built using the store products.
	/// </summary>
	private static void UpdatePackAvailability()
	{
		m_AllPacks.Clear();
		m_AvailablePacks.Clear();

		// Product IDs double as pack names; null products are skipped.
		for(int i = 0; i < Store.Instance.Products.Count; i++)
		{
			StoreProduct product = Store.Instance.Products[i];
			if(product != null)
			{
				m_AllPacks.Add(product.ID);
			}
		}

		for(int i = 0; i < m_AllPacks.Count; i++)
		{
			string packName = m_AllPacks[i];
			if(!string.IsNullOrEmpty(packName) && CheckPackAvailable(packName))
			{
				m_AvailablePacks.Add(packName);
			}
		}
	}

	private static bool CheckPackAvailable(string packName)
	{
		bool isAvailable = false;

		// Make sure the plugin is configured with any IAPs you want to use!
		if(packName == "UnlockAll")
		{
			if(UnlockAllEnabled)
			{
				isAvailable = true;
			}
		}
		else
		{
			StoreProduct product = Store.Instance.GetProduct(packName);
			if(product != null)
			{
				// Subscription check
				SubscriptionStoreProduct subscription = product as SubscriptionStoreProduct;
				if(subscription != null)
				{
					if(SubscriptionEnabled)
					{
						// Subscription checks by duration here
						if(subscription.Duration.Days == MONTH_DURATION_DAYS)
						{
							// Handle free trial checks here
							bool noFreeTrial = subscription.TrialDuration == default(TimeSpan);
							// The configuration picks one variant. With trials enabled, only
							// products that have a trial pass (noFreeTrial false is not equal to
							// true). With trials disabled, only products without a trial pass.
							isAvailable = noFreeTrial != SubscriptionFreeTrialEnabled;
						}
					}
				}
				else
				{
					// Normal pack check
					bool isPackAvailable = PacksEnabled;

					// If it's enabled, make sure it's not a disabled bundle
					if(PackConfiguration.Keys.BUNDLES.Contains(packName))
					{
						// Bundles need both the general packs flag and their own bundle flag.
						isPackAvailable &= CurrentConfiguration.IsBundleEnabled(packName);
					}

					isAvailable = isPackAvailable;
				}
			}
		}

		return isAvailable;
	}

	private static void Validate(DynamicConfiguration config)
	{
		Validate(m_PackAvailabilityConfiguration.CurrentPackConfiguration);
	}

	private static void Validate(PackConfiguration packConfiguration)
	{
		// The reverse checks that follow can force m_IsValid to true after swapping in a default
		// configuration.
		m_IsValid = m_ValidPacksConfiguration.ValidateConfiguration(packConfiguration);

		UpdatePackAvailability();
		SubscriptionReverseCheckCurrentConfiguration();
		UnlockAllReverseCheckCurrentConfiguration();

		// Re-update pack availability after reverse checks
		UpdatePackAvailability();
		// This runs after the final rebuild, so it reads the settled configuration and purchase
		// state.
		SetSinglePackStoreAccessibility();

		if(m_OnPackAvailabilityUpdated != null)
		{
			m_OnPackAvailabilityUpdated();
		}
	}

	private static void Validate(SwrveDynamicConfiguration configuration)
	{
		Validate(m_PackAvailabilityConfiguration.CurrentPackConfiguration);
	}

	// If all subscription products happen to be active (rare check due to store order)
	private static void SubscriptionReverseCheckCurrentConfiguration()
	{
		// If the configuration has subscriptions disabled but the user holds an active
		// subscription, the default subscription configuration is restored so the active product
		// stays visible.
		if(!SingletonComponent<GardeTro.SubscriptionManager>.IsInstanceNull &&
			!CurrentConfiguration.SubscriptionEnabled &&
			SingletonComponent<GardeTro.SubscriptionManager>.Instance.IsSubscriptionActive)
		{
			m_PackAvailabilityConfiguration.SetDefaultSubscriptionConfiguration();
			m_IsValid = true;
		}
	}

	// If all unlock-able products happen to be active (rare check due to store order), but Unlock All is on
	private static void UnlockAllReverseCheckCurrentConfiguration()
	{
		// This only applies while subscriptions are enabled. If UnlockAll is already owned, the
		// default unlock-all configuration replaces it.
		if(CurrentConfiguration.SubscriptionEnabled)
		{
			bool isUnlockAllUnlocked = LockableItem.IsPackUnlocked("UnlockAll", true);
			if(isUnlockAllUnlocked)
			{
				m_PackAvailabilityConfiguration.SetDefaultUnlockAllConfiguration();
				m_IsValid = true;
			}
		}
	}

	// We want to be able to configure when we show the single pack store. There are several cases to handle for showing this:
	//  1. A subscriber only wants to see Renee
	//     - Subscription can exist
	//     - SingleStoreEnabled = True
	//     - SingleStoreWithUnFilteredContentIfSubscriberOnlyPurchasesExceptionalItems = False
	//     - NonBundledPackExceptions = Renee
	//  2. A subscriber only wants to see CW Renee and CW Allie
	//     - Subscription can exist
	//     - SingleStoreEnabled = True
	//     - SingleStoreWithUnFilteredContentIfSubscriberOnlyPurchasesExceptionalItems = False
	//     - NonBundledPackExceptions = CW Renee and CW Allie
	//  3. A subscriber has purchased all 4 single pack bundles, but now we're considering all single packs exceptional
	//     - Subscription can exist
	//     - SingleStoreEnabled = True
	//     - SingleStoreWithUnFilteredContentIfSubscriberOnlyPurchasesExceptionalItems = False
	//     - NonBundledPackExceptions = Renee
	//  4. A Heyburger has purchased all 4 single pack bundles, but now we're considering all single packs exceptional
	//     - Subscription empty
	//     - SingleStoreEnabled = True
	//     - SingleStoreWithUnFilteredContentIfSubscriberOnlyPurchasesExceptionalItems = False
	//     - NonBundledPackExceptions = Renee
	private static void SetSinglePackStoreAccessibility()
	{
		if(CurrentConfiguration.ForceShowSinglePackStore)
		{
			m_PackAvailabilityConfiguration.ShowSinglePackStore = true;
		}
		else if(CurrentConfiguration.ShowSinglePackStore)
		{
			// NOTE: This is done in the above case since we don't want collections toggling the single pack store on sub users with all packs
			bool showSinglePackStore = true;
			// The store is hidden only for a user who bought something, owns no single pack
			// bundle, has no active subscription, and whose configuration does not show
			// non-bundled packs.
			if(HasPurchasedOnlyNonSinglePackProducts() && !CurrentConfiguration.ShowNonBundledPacksInSinglePackStore)
			{
				showSinglePackStore = false;
			}

			m_PackAvailabilityConfiguration.ShowSinglePackStore = showSinglePackStore;
		}
		else
		{
			m_PackAvailabilityConfiguration.ShowSinglePackStore = CurrentConfiguration.ShowSinglePackStore;
		}
	}

	/// <summary>
	/// If we have packs purchased, but not all single packs we should still show the single pack store.
	/// </summary>
	/// <returns><c>true</c>, if we have purchases exceptional items, <c>false</c> otherwise.</returns>
	private static bool HasPurchasedOnlyNonSinglePackProducts()
	{
		bool isActiveSubscriber = !SingletonComponent<GardeTro.SubscriptionManager>.IsInstanceNull && SingletonComponent<GardeTro.SubscriptionManager>.Instance.IsSubscriptionActive;
		// An active subscriber always gets false, so ShowSinglePackStore stays on for subscribers.
		return IsAnyNonSubscriptionProductPurchased() && !SinglePackBundlePurchased() && !isActiveSubscriber;
	}

	/// <summary>
	/// Determines if any of the single pack bundles are active
	/// </summary>
	/// <returns>True if one of the single pack bundles was purchased</returns>
	private static bool SinglePackBundlePurchased()
	{
		for(int i = 0; i < GameConstants.Store.SINGLE_PACK_BUNDLES.Length; ++i)
		{
			if(StoreUtility.IsProductPurchased(GameConstants.Store.SINGLE_PACK_BUNDLES[i]))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Determines if any single and/or non-single pack non-subscription product is active
	/// </summary>
	/// <returns><c>true</c> if any of the products are active, <c>false</c> otherwise.</returns>
	private static bool IsAnyNonSubscriptionProductPurchased()
	{
		IList<StoreProduct> products = Store.Instance.Products;
		if(products != null)
		{
			for(int i = 0; i < products.Count; ++i)
			{
				StoreProduct product = products[i];
				// Subscriptions are excluded here and are handled through the active subscriber
				// test instead.
				if(product != null && StoreUtility.IsProductPurchased(product) && !(product is SubscriptionStoreProduct))
				{
					return true;
				}
			}
		}

		return false;
	}
	#endregion
}
