using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace TelraTia.UnityIAP.Products
{
    /// <summary>
    /// A product of the store catalog: the billing product behind it and the bundles it belongs to.
    /// It counts as purchased when its own receipt is held or a bundle holding it is purchased.
    /// </summary>
    public class StoreProduct
    {
        private readonly HashSet<StoreProduct> m_ChildProducts = new HashSet<StoreProduct>();
        private readonly HashSet<StoreProduct> m_ParentProducts = new HashSet<StoreProduct>();

        public StoreProduct(string id)
        {
            ID = id;
        }

        public string ID { get; }

        /// <summary>The billing service's product; null until the store has initialised.</summary>
        public Product Product { get; internal set; }

        /// <summary>True once the receipt held for this product passed validation.</summary>
        public bool IsTrusted { get; internal set; }

        public string StoreSpecificID
        {
            get { return Product != null && !string.IsNullOrEmpty(Product.definition.storeSpecificId) ? Product.definition.storeSpecificId : ID; }
        }

        public bool HasReceipt
        {
            get { return Product != null && Product.hasReceipt; }
        }

        public virtual bool IsPurchased
        {
            get
            {
                if (HasReceipt)
                {
                    return true;
                }

                foreach (StoreProduct parent in m_ParentProducts)
                {
                    if (parent.IsPurchased)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public HashSet<StoreProduct> ChildProducts
        {
            get { return m_ChildProducts; }
        }

        public HashSet<StoreProduct> ParentProducts
        {
            get { return m_ParentProducts; }
        }

        public override string ToString()
        {
            return string.Format("{0} (purchased: {1}, trusted: {2})", ID, IsPurchased, IsTrusted);
        }
    }
}
