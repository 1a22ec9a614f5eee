/*
 * Turns a parsed JSON object (a Hashtable) into a fixed set of pack-store flags, an ordered list
 * of enabled bundle names and a set of non-bundled pack exceptions. Every value is read once in
 * the constructor, either from the table with per-key defaults or from one of two hard-coded
 * presets, and is then exposed through read-only properties. Equality and hashing look at only
 * five of the flags. Two instances that differ in store layout, forced test mode, bundles or
 * exceptions therefore still compare equal.
 */
using System.Collections.Generic;
using TelraTia;

/// <summary>
/// Information about the Pack Downloadables Server Configuration 
/// </summary>
[System.Serializable]
public class PackConfiguration
{
	#region Keys and Defaults

	public static class Keys
	{
        public const string SHOW_SINGLE_PACK_STORE = "ShowSinglePackStore";
        public const string SUBSCRIPTION_UNLOCK_ALL_ONLY_IN_SINGLE_PACK_STORE = "SubscriptionUnlockAllOnlyInSinglePackStore";
        public const string SHOW_NON_BUNDLED_PACKS_IN_SINGLE_PACK_STORE = "ShowNonBundledPacksInSinglePackStore";
        public const string PACKS_ENABLED = "PacksEnabled";
        public const string PACKS_VISIBLE = "PacksVisible";
        public const string UNLOCK_ALL_ENABLED = "UnlockAllEnabled";
        public const string SUBSCRIPTION_ENABLED = "SubscriptionEnabled";
        public const string SUBSCRIPTION_FREE_TRIAL_ENABLED = "SubscriptionFreeTrialEnabled";
        public const string BUNDLES_LIST_NAME = "BundlesEnabled";
        public const string MASTER_DECORATOR_BUNDLE = "MasterDecoratorBundle";
        public const string TWO_BUNDLE_KEN_AND_THE_PUPS = "TwoBundleKenAndThePups";
        public const string THREE_BUNDLE_FASHION_DANCE_PARTY = "ThreeBundleFashionDanceParty";
		public const string TERESA_RENEE_BUNDLE = "TeresaReneeBundle";
		public const string SHOW_NON_BUNDLED_PACK_EXCEPTIONS = "ShowNonBundledPackExceptions";
		public const string FORCE_SHOW_SINGLE_PACK_STORE = "ForceSinglePackStore_TestOnly";
        /// <summary>
        /// Only these names are looked up inside the BundlesEnabled table, and any other key there
        /// is ignored. This list's order also becomes the order of EnabledBundles.
        /// </summary>
        public static readonly IList<string> BUNDLES = new List<string>(new[] { MASTER_DECORATOR_BUNDLE, TWO_BUNDLE_KEN_AND_THE_PUPS, THREE_BUNDLE_FASHION_DANCE_PARTY, TERESA_RENEE_BUNDLE });
    }

    /// <summary>
    /// Values used by the table-driven constructor branch when a key is absent: packs and
    /// unlock-all default to on, while subscription and free trial default to off.
    /// </summary>
    private static class Defaults
	{
        public const bool SHOW_SINGLE_PACK_STORE = false;
        public const bool SUBSCRIPTION_UNLOCK_ALL_ONLY_IN_SINGLE_PACK_STORE = false;
        public const bool SHOW_NON_BUNDLED_PACKS_IN_SINGLE_PACK_STORE = false;
        public const bool PACKS_ENABLED = true;
        public const bool PACKS_VISIBLE = true;
        public const bool UNLOCK_ALL_ENABLED = true;
        public const bool SUBSCRIPTION_ENABLED = false;
        public const bool SUBSCRIPTION_FREE_TRIAL_ENABLED = false;
		public const bool FORCE_SINGLE_PACK_STORE = false;
    }

    /// <summary>
    /// Same flag values that the constructor assigns literally when useSubscriptionDefaultSettings
    /// is true: unlock-all is off, and subscription and free trial are on.
    /// </summary>
    private static class Defaults_ForcedSubscription
    {
        public const bool SHOW_SINGLE_PACK_STORE = false;
        public const bool SUBSCRIPTION_UNLOCK_ALL_ONLY_IN_SINGLE_PACK_STORE = false;
        public const bool SHOW_NON_BUNDLED_PACKS_IN_SINGLE_PACK_STORE = false;
        public const bool PACKS_ENABLED = true;
        public const bool PACKS_VISIBLE = true;
        public const bool UNLOCK_ALL_ENABLED = false;
        public const bool SUBSCRIPTION_ENABLED = true;
        public const bool SUBSCRIPTION_FREE_TRIAL_ENABLED = true;
    }

    /// <summary>
    /// Same flag values the constructor assigns for the unlock-all preset. For every shared key
    /// they equal the values in Defaults.
    /// </summary>
    private static class Defaults_ForcedUnlockAll
    {
        public const bool SHOW_SINGLE_PACK_STORE = false;
        public const bool SUBSCRIPTION_UNLOCK_ALL_ONLY_IN_SINGLE_PACK_STORE = false;
        public const bool SHOW_NON_BUNDLED_PACKS_IN_SINGLE_PACK_STORE = false;
        public const bool PACKS_ENABLED = true;
        public const bool PACKS_VISIBLE = true;
        public const bool UNLOCK_ALL_ENABLED = true;
        public const bool SUBSCRIPTION_ENABLED = false;
        public const bool SUBSCRIPTION_FREE_TRIAL_ENABLED = false;
    }

    #endregion

    #region Configuration
    /// <summary>
    /// Format string for ToString. Only the eight fields passed fill it, so the forced-store flag,
    /// the bundles and the exceptions never appear in the output.
    /// </summary>
    private const string OUTPUT_FORMAT = "Show Single Pack Store: {0}\n Subscription / Unlock All only in single pack store: {1}\n Show non bundled packs in single pack store: {2}\n Packs Enabled: {3}\nPacks Visible:{4}\nUnlock All Enabled: {5}\nSubscription Enabled: {6}\nSubscription Free Trial Enabled: {7}";

    private readonly bool m_ShowSinglePackStore;
    private readonly bool m_SubscriptionUnlockAllOnlyInSinglePackStore;
    private readonly bool m_ShowNonBundledPacksInSinglePackStore;
    /// <summary>
    /// Initialized here rather than in the constructor, so it is an empty set even when config is
    /// null or lists no exceptions.
    /// </summary>
    private readonly HashSet<string> m_ShowNonBundledPackExceptions = new HashSet<string>();
	private readonly bool m_ForceShowSinglePackStore;

    private readonly bool m_PacksEnabled;
    private readonly bool m_PacksVisible;
    private readonly bool m_UnlockAllEnabled;
    private readonly bool m_SubscriptionEnabled;
    private readonly bool m_SubscriptionFreeTrialEnabled;
    /// <summary>
    /// Stays null when the constructor receives a null table; otherwise it holds a list, which may
    /// be empty.
    /// </summary>
    private readonly IList<string> m_EnabledBundles;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="config"></param>
    public PackConfiguration(System.Collections.Hashtable config, bool useSubscriptionDefaultSettings = false, bool useUnlockAllDefaultSettings = false)
    {

        // A null table skips all assignments below, so every bool keeps the value false, even
        // flags whose Defaults are true.
        if (config != null)
        {

            // The subscription preset wins if both preset flags are true. Either preset ignores
            // the table's flag values, but the bundles and exceptions below are still read from
            // the table.
            if (useSubscriptionDefaultSettings)
            {
                m_ShowSinglePackStore = false;
                m_SubscriptionUnlockAllOnlyInSinglePackStore = false;
                m_ShowNonBundledPacksInSinglePackStore = false;
                m_PacksEnabled = true;
                m_PacksVisible = true;
                m_UnlockAllEnabled = false;
                m_SubscriptionEnabled = true;
                m_SubscriptionFreeTrialEnabled = true;
				m_ForceShowSinglePackStore = false;
            }
            else if (useUnlockAllDefaultSettings)
            {
                m_ShowSinglePackStore = false;
                m_SubscriptionUnlockAllOnlyInSinglePackStore = false;
                m_ShowNonBundledPacksInSinglePackStore = false;
                m_PacksEnabled = true;
                m_PacksVisible = true;
                m_UnlockAllEnabled = true;
                m_SubscriptionEnabled = false;
                m_SubscriptionFreeTrialEnabled = false;
				m_ForceShowSinglePackStore = false;
            }
            else
            {
                // Each flag is read from the table, with the matching Defaults constant passed as
                // the value for a missing key.
                m_ShowSinglePackStore = config.GetValue(Keys.SHOW_SINGLE_PACK_STORE, Defaults.SHOW_SINGLE_PACK_STORE);
                m_SubscriptionUnlockAllOnlyInSinglePackStore = config.GetValue(Keys.SUBSCRIPTION_UNLOCK_ALL_ONLY_IN_SINGLE_PACK_STORE, Defaults.SUBSCRIPTION_UNLOCK_ALL_ONLY_IN_SINGLE_PACK_STORE);
                m_ShowNonBundledPacksInSinglePackStore = config.GetValue(Keys.SHOW_NON_BUNDLED_PACKS_IN_SINGLE_PACK_STORE, Defaults.SHOW_NON_BUNDLED_PACKS_IN_SINGLE_PACK_STORE);

                m_PacksEnabled = config.GetValue(Keys.PACKS_ENABLED, Defaults.PACKS_ENABLED);
                m_PacksVisible = config.GetValue(Keys.PACKS_VISIBLE, Defaults.PACKS_ENABLED);
                m_UnlockAllEnabled = config.GetValue(Keys.UNLOCK_ALL_ENABLED, Defaults.UNLOCK_ALL_ENABLED);
                m_SubscriptionEnabled = config.GetValue(Keys.SUBSCRIPTION_ENABLED, Defaults.SUBSCRIPTION_ENABLED);
                m_SubscriptionFreeTrialEnabled = config.GetValue(Keys.SUBSCRIPTION_FREE_TRIAL_ENABLED, Defaults.SUBSCRIPTION_FREE_TRIAL_ENABLED);
				// Only this branch can turn the forced test flag on; both presets leave it false.
				m_ForceShowSinglePackStore = config.GetValue(Keys.FORCE_SHOW_SINGLE_PACK_STORE, Defaults.FORCE_SINGLE_PACK_STORE);
            }

            // Built fresh for each instance whichever branch ran, so the list is non-null whenever
            // config was non-null.
            m_EnabledBundles = new List<string>();

            // Without a BundlesEnabled table the list stays empty, which means no bundle is
            // enabled, not every bundle.
            var enabledBundlesConfig = config.GetValue<System.Collections.Hashtable>(Keys.BUNDLES_LIST_NAME, null);
            if (enabledBundlesConfig != null)
            {
                for (var i = 0; i < Keys.BUNDLES.Count; i++)
                {
                    var packName = Keys.BUNDLES[i];
                    // Inside the table a missing bundle key counts as enabled. For example, a
                    // table holding only TeresaReneeBundle: false yields the other three names, in
                    // Keys.BUNDLES order.
                    var isBundleEnabled = enabledBundlesConfig.GetValue(packName, true);
                    if (isBundleEnabled)
                    {
                        m_EnabledBundles.Add(packName);
                    }
                }
            }

            // Exceptions arrive as a JSON array. Each element is stored through ToString, so
            // numeric entries become their text form and repeated names collapse into one set
            // entry.
            var showNonBundledPackExceptions = config.GetValue<System.Collections.ArrayList>(Keys.SHOW_NON_BUNDLED_PACK_EXCEPTIONS, null);
            if (showNonBundledPackExceptions != null && showNonBundledPackExceptions.Count > 0)
            {
                for (int i = 0; i < showNonBundledPackExceptions.Count; i++)
                {
                    m_ShowNonBundledPackExceptions.Add(showNonBundledPackExceptions[i].ToString());
                }
            }
        }
    }

    /// <summary>
    /// Gets whether or not the single pack store is shown
    /// </summary>
    public bool ShowSinglePackStore
    {
        get { return m_ShowSinglePackStore; }
    }

    /// <summary>
    /// Gets whether or not the subscription and unlock all purchases are only available in the single pack store.
    /// </summary>
    public bool SubscriptionUnlockAllOnlyInSinglePackStore
    {
        get { return m_SubscriptionUnlockAllOnlyInSinglePackStore; }
    }

	/// <summary>
	/// Gets whether or not to show the non bundled packs in the single packs store.
	/// </summary>
	public bool ShowNonBundledPacksInSinglePackStore
	{
		get { return m_ShowNonBundledPacksInSinglePackStore; }
	}


    /// <summary>
    /// Gets whether or not the packs download store is enabled
    /// </summary>
    public bool PacksEnabled
    {
        get { return m_PacksEnabled; }
    }

    /// <summary>
    /// Gets whether or not the packs UI is visible in the store
    /// </summary>
    public bool PacksVisible
    {
        get { return m_PacksVisible; }
    }

    /// <summary>
    /// Gets whether or not the unlock all purchase is enabled
    /// </summary>
    public bool UnlockAllEnabled
    {
        get { return m_UnlockAllEnabled; }
    }

    /// <summary>
    /// Gets whether or not the subscription purchase is enabled
    /// </summary>
    public bool SubscriptionEnabled
    {
        get { return m_SubscriptionEnabled; }
    }

    /// <summary>
    /// Gets whether or not the subscription purchase has a free trial
    /// </summary>
    public bool SubscriptionFreeTrialEnabled
    {
        get { return m_SubscriptionFreeTrialEnabled; }
    }

	/// <summary>
	/// Gets whether or not the single pack store will be forced for testing
	/// </summary>
	public bool ForceShowSinglePackStore
	{
		get { return m_ForceShowSinglePackStore; }
	}

    /// <summary>
    /// Gets the list of enabled bundles
    /// </summary>
    public IList<string> EnabledBundles
    {
        // Returns the internal list itself, not a copy, so a caller that modifies it changes this
        // instance.
        get { return m_EnabledBundles; }
    }

    /// <summary>
    /// Gets the HashSet of non Bundled Packs that should be shown in the Single Pack Store, only exceptions
    /// </summary>
    public HashSet<string> ShowNonBundledPackExceptions
    {
        // Returns the internal set itself; additions made by a caller persist in this instance.
        get { return m_ShowNonBundledPackExceptions; }
    }

    /// <summary>
    /// Gets the string output representation of the Pack Configuration
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return string.Format(OUTPUT_FORMAT, m_ShowSinglePackStore, m_SubscriptionUnlockAllOnlyInSinglePackStore, m_ShowNonBundledPacksInSinglePackStore, m_PacksEnabled, m_PacksVisible, m_UnlockAllEnabled, m_SubscriptionEnabled, m_SubscriptionFreeTrialEnabled);
    }

    /// <summary>
    /// Gets whether or not the bundle is enabled
    /// </summary>
    /// <param name="packName"></param>
    /// <returns></returns>
    public bool IsBundleEnabled(string packName)
    {
        // List lookup with default string equality, so the match is case-sensitive against names
        // taken from Keys.BUNDLES.
        return m_EnabledBundles.Contains(packName);
    }

    /// <summary>
    /// Equals
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override bool Equals(object obj)
    {
        // Delegates to the overloaded operator, so it inherits the five-flag comparison. The type
        // test keeps arguments of any other type away from the cast.
        return obj is PackConfiguration && this == (PackConfiguration)obj;
    }

    /// <summary>
    /// GetHasCode
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
        // Combines the same five flags that == compares, so equal instances get equal hashes. A
        // bool hashes to 1 for true and 0 for false; with PacksEnabled true, the first step gives
        // 11 * 31 + 1 = 342.
        unchecked //Overflow is fine, just wrap
        {
            int hash = ARBITRARY_PRIME_1;
            hash = hash * ARBITRARY_PRIME_2 + m_PacksEnabled.GetHashCode();
            hash = hash * ARBITRARY_PRIME_2 + m_UnlockAllEnabled.GetHashCode();
            hash = hash * ARBITRARY_PRIME_2 + m_SubscriptionEnabled.GetHashCode();
            hash = hash * ARBITRARY_PRIME_2 + m_SubscriptionFreeTrialEnabled.GetHashCode();
            hash = hash * ARBITRARY_PRIME_2 + m_PacksVisible.GetHashCode();
            return hash;
        }
    }

    /// <summary>
    /// Equals operator
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public static bool operator ==(PackConfiguration x, PackConfiguration y)
    {
        // Two null references are equal, and null never equals an instance. The second check runs
        // only when x is non-null, so it returns false.
        if (ReferenceEquals(null, x)) return ReferenceEquals(null, y);
        if (ReferenceEquals(null, y)) return ReferenceEquals(null, x);

        // Only PacksEnabled, UnlockAllEnabled, SubscriptionEnabled, SubscriptionFreeTrialEnabled
        // and PacksVisible take part; store layout, forced test mode, bundles and exceptions do
        // not affect equality. ValidPacksConfiguration uses this operator to decide whether a
        // configuration matches an allowed one.
        var equals = true;

        equals &= x.PacksEnabled == y.PacksEnabled;
        equals &= x.UnlockAllEnabled == y.UnlockAllEnabled;
        equals &= x.SubscriptionEnabled == y.SubscriptionEnabled;
        equals &= x.SubscriptionFreeTrialEnabled == y.SubscriptionFreeTrialEnabled;
        equals &= x.PacksVisible == y.PacksVisible;

        return equals;
    }

    /// <summary>
    /// UnEquals operator
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public static bool operator !=(PackConfiguration x, PackConfiguration y)
    {
        return !(x == y);
    }

    /// <summary>
    /// Seed and multiplier for GetHashCode. Changing them alters the hash values but not equality.
    /// </summary>
    private const int ARBITRARY_PRIME_1 = 11;
    private const int ARBITRARY_PRIME_2 = 31;

    #endregion
}
