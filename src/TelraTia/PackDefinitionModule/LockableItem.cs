using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;

namespace TelraTia.PackDefinitionModule
{
    /// <summary>Whether the items of a pack may be used: the pack is free or its product is owned.</summary>
    public static class LockableItem
    {
        /// <summary>
        /// With checkChildren, a pack whose product is a bundle also counts as unlocked once every
        /// product in the bundle is unlocked.
        /// </summary>
        public static bool IsPackUnlocked(string packName, bool checkChildren = false)
        {
            if (PackDefinition.Instance.IsPackFree(packName) || StoreUtility.IsProductPurchased(packName))
            {
                return true;
            }

            StoreProduct product = SingletonComponent<Store>.IsInstanceNull ? null : Store.Instance.GetProduct(packName);
            if (!checkChildren || product == null || product.ChildProducts.Count == 0)
            {
                return false;
            }

            foreach (StoreProduct child in product.ChildProducts)
            {
                if (!IsPackUnlocked(child.ID, true))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
