/*
 * Answers ownership questions from the store singleton's products, treating a missing store as
 * owning nothing so callers need no null checks.
 */
using System.Collections.Generic;
using TelraTia.UnityIAP.Products;

namespace TelraTia.UnityIAP
{
    /// <summary>Questions about what the player owns, answered from the store's products.</summary>
    public static class StoreUtility
    {
        public static bool IsProductPurchased(string productID)
        {
            // IsInstanceNull is checked first, so a missing store or an unknown id both count as
            // not purchased.
            return IsProductPurchased(SingletonComponent<Store>.IsInstanceNull ? null : Store.Instance.GetProduct(productID));
        }

        public static bool IsProductPurchased(StoreProduct product)
        {
            // A product held by a purchased bundle also counts, through StoreProduct.IsPurchased.
            return product != null && product.IsPurchased;
        }

        public static List<StoreProduct> GetAllPurchasedProducts()
        {
            List<StoreProduct> purchased = new List<StoreProduct>();
            if (!SingletonComponent<Store>.IsInstanceNull)
            {
                foreach (StoreProduct product in Store.Instance.Products)
                {
                    if (IsProductPurchased(product))
                    {
                        purchased.Add(product);
                    }
                }
            }
            return purchased;
        }

        /// <summary>
        /// Builds the full list to count it, e.g. a purchased bundle and its two children count as
        /// three.
        /// </summary>
        public static int ProductsPurchased()
        {
            return GetAllPurchasedProducts().Count;
        }

        public static bool IsAnyProductPurchased()
        {
            return ProductsPurchased() > 0;
        }
    }
}
