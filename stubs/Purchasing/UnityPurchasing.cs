// Stands in for Unity IAP's purchasing set-up and store (UnityEngine.Purchasing): the listener and
// controller interfaces and the store's answers. There is no billing service here: the store
// initialises with the products it was given, none of them owned, and every purchase fails
// through the listener; a restore finishes with nothing restored.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    /// <summary>
    /// Unity IAP lists more failure reasons, with PurchasingUnavailable first, so PaymentDeclined,
    /// the only one here, has the value 0 in this stub but not in Unity IAP.
    /// </summary>
    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        /// <summary>
        /// The module argument is ignored: in Unity IAP it supplies the store implementation, while
        /// here every initialisation gets the unpaid store below.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_Products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            UnpaidStore store = new UnpaidStore(listener, builder.m_Products);
            PurchasingCallbacks.Post(() => listener.OnInitialized(store, store));
        }

        private class UnpaidStore : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener m_Listener;

            public UnpaidStore(IStoreListener listener, List<ProductDefinition> definitions)
            {
                m_Listener = listener;
                products = new ProductCollection(definitions);
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                PurchasingCallbacks.Post(() => m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return this is T extension ? extension : default(T);
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                PurchasingCallbacks.Post(() => callback(true));
            }
        }
    }

    /// <summary>Runs the store's answers on the next engine frame, as a store's callbacks arrive.</summary>
    internal class PurchasingCallbacks : MonoBehaviour
    {
        private static PurchasingCallbacks s_Instance;
        private readonly Queue<Action> m_Pending = new Queue<Action>();

        internal static void Post(Action callback)
        {
            if (s_Instance == null)
            {
                GameObject host = new GameObject("UnityPurchasing");
                DontDestroyOnLoad(host);
                s_Instance = host.AddComponent<PurchasingCallbacks>();
            }
            s_Instance.m_Pending.Enqueue(callback);
        }

        private void Update()
        {
            for (int count = m_Pending.Count; count > 0; count--)
            {
                m_Pending.Dequeue()();
            }
        }
    }
}
