/*
 * Decides whether the free-character selection popup should appear, and runs the purchase of the
 * chosen product, optionally behind an age gate. All state is read from the store, pack definition
 * and configuration singletons; nothing is cached between calls. ShouldShowPopup needs three
 * things: the remote flag is on, no free-choice product is purchased yet, and at least one paid
 * character product is still unpurchased. HasPurchasedPaidPack scans every defined pack and counts
 * a non-free pack only when its own purchase is not covered by a purchased free parent pack.
 */
using TelraTia.AgeGates;
using TelraTia.UnityIAP.Products;
using TelraTia.PackDefinitionModule;
using System;

public static class CharacterSelectPopupUtility
{
    /// <summary>
    /// Free-choice product ids, checked by HasSelectedFreePack; the array below holds the paid
    /// character product ids, checked by HasAlreadyBoughtAllCharacterPacks.
    /// </summary>
    private static readonly string[] PACK_CHOICES = { "NikkiFree", "DaisyFree", "ReneeFree", "TeresaFree" };
    private static readonly string[] NON_FREE_CHARACTER_PACKS = { "Nikki", "Daisy", "Renee", "Teresa" };

    private const string CONFIGURATIONS_KEY = "FreeCharacterSelect_Enabled";
    private const string AGE_GATE_CONFIGURATIONS_KEY = "FreeCharacterSelect_AgeGate_Enabled";
    private const bool FEATURE_ENABLED_DEFAULT_VALUE = false;
    private const bool AGE_GATE_ENABLED_DEFAULT_VALUE = true;

    public static bool ShouldShowPopup()
    {
        // The configuration check runs first, so the store lookups are skipped entirely while the
        // feature is off.
        return IsFeatureEnabled() && !HasSelectedFreePack() && !HasAlreadyBoughtAllCharacterPacks();
    }

    public static void PurchaseProduct(StoreProduct product)
    {
        // The voice-over and the purchase are wrapped in one action, so the same code runs either
        // immediately or as the age gate's success handler.
        Action purchase = delegate ()
        {
            VOController.PlayVoiceOver("DEFAULT_FREE_UNLOCK_COMPLETE");
            SingletonComponent<TelraTia.UnityIAP.Store>.Instance.Purchase(product);
        };

        if (!IsAgeGateEnabledForFeature())
        {
            purchase();
            return;
        }

        // With the gate enabled, the purchase happens only if Succeeded fires; otherwise nothing
        // is bought.
        AgeGateBuilder ageGateBuilder = new AgeGateBuilder();
        ageGateBuilder.Succeeded += purchase;
        ageGateBuilder.ShowAgeGate();
    }

    public static bool HasPurchasedPaidPack()
    {
        bool hasPurchasedPaid = false;
        foreach (Pack pack in Singleton<PackDefinition>.Instance.Packs)
        {
            // The |= does not stop the loop, so every pack is evaluated even after a match; free
            // packs never count because of the !IsFree term.
            hasPurchasedPaid |= IsPackUnlocked(pack.Name) && !pack.IsFree;
        }
        return hasPurchasedPaid;
    }

    private static bool IsPackUnlocked(string packName)
    {
        bool isUnlocked = false;
        Pack pack = Singleton<PackDefinition>.Instance.GetPack(packName);

        // An undefined pack is treated as not free and falls through to the store purchase check.
        if (pack != null)
        {
            isUnlocked = pack.IsFree;
        }

        if (!isUnlocked)
        {
            isUnlocked |= IsProductPurchased(packName);
        }

        return isUnlocked;
    }

    private static bool IsProductPurchased(string productID)
    {
        bool isPurchased = false;
        StoreProduct product = SingletonComponent<TelraTia.UnityIAP.Store>.Instance.GetProduct(productID);

        if (product != null)
        {
            // Assume product is not unlocked if it is not purchased
            isPurchased = product.IsPurchased;
            // A purchase is voided if any purchased parent is a free pack. Example: a product
            // whose free parent pack was bought reports false here.
            if (isPurchased && product.ParentProducts.Count > 0)
            {
                foreach (StoreProduct parentProduct in product.ParentProducts)
                {
                    Pack pack = Singleton<PackDefinition>.Instance.GetPack(parentProduct.ID);
                    if (parentProduct.IsPurchased && pack != null && pack.IsFree)
                    {
                        // Assume product is not unlocked when its parent is a purchased free pack
                        isPurchased = false;
                    }
                }
            }
        }

        return isPurchased;
    }

    private static bool HasAlreadyBoughtAllCharacterPacks()
    {
        // Starts true and is cleared by the first unpurchased product. Ids unknown to the store
        // are skipped, so if none resolve, the result is true and the popup stays hidden.
        bool isUnlocked = true;
        for (int i = 0; i < NON_FREE_CHARACTER_PACKS.Length; i++)
        {
            string productID = NON_FREE_CHARACTER_PACKS[i];
            if (!string.IsNullOrEmpty(productID))
            {
                StoreProduct product = SingletonComponent<TelraTia.UnityIAP.Store>.Instance.GetProduct(productID);
                if (product != null && !product.IsPurchased)
                {
                    isUnlocked = false;
                    break;
                }
            }
        }
        return isUnlocked;
    }

    private static bool HasSelectedFreePack()
    {
        // True as soon as any free-choice product is purchased; ids unknown to the store count as
        // not selected.
        bool isTrue = false;
        for (int i = 0; i < PACK_CHOICES.Length; i++)
        {
            string productID = PACK_CHOICES[i];
            if (!string.IsNullOrEmpty(productID))
            {
                StoreProduct product = SingletonComponent<TelraTia.UnityIAP.Store>.Instance.GetProduct(productID);
                if (product != null && product.IsPurchased)
                {
                    Log("Not showing popup because " + productID + " is unlocked");
                    isTrue = true;
                    break;
                }
            }
        }
        return isTrue;
    }

    private static bool IsFeatureEnabled()
    {
        // Defaults to false, so the popup never shows without this configuration entry.
        return ConfigurationManager.Instance.GetBoolValue(CONFIGURATIONS_KEY, FEATURE_ENABLED_DEFAULT_VALUE);
    }

    private static bool IsAgeGateEnabledForFeature()
    {
        // Defaults to true, so purchases are gated unless configuration turns the gate off.
        return ConfigurationManager.Instance.GetBoolValue(AGE_GATE_CONFIGURATIONS_KEY, AGE_GATE_ENABLED_DEFAULT_VALUE);
    }

    private static void Log(object message)
    {
    }
}
