using System;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;

namespace TelraTia.StoreFront
{
    /// <summary>Tells the store front which product ids a successful purchase unlocked: the product and every product in it.</summary>
    public class StoreFrontUnityIAPUtility : Singleton<StoreFrontUnityIAPUtility>
    {
        public event Action<string> PurchaseSucceeded;

        protected override void Initialize()
        {
            base.Initialize();
            Store.PurchaseSucceeded += OnPurchaseSucceeded;
        }

        private void OnPurchaseSucceeded(StoreProduct product)
        {
            RaisePurchaseSucceeded(product);
        }

        private void RaisePurchaseSucceeded(StoreProduct product)
        {
            PurchaseSucceeded?.Invoke(product.ID);
            foreach (StoreProduct child in product.ChildProducts)
            {
                RaisePurchaseSucceeded(child);
            }
        }
    }
}
