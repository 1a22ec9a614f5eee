using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;

namespace TelraTia.UnityIAP.Services
{
    /// <summary>
    /// Development-only base of the fake receipt makers of each billing service. Receipts made
    /// here are never handed to the store, so they unlock nothing.
    /// </summary>
    public abstract class DebugAppReceipt<T> : ScriptableObject where T : class, new()
    {
        protected class Keys
        {
        }

        protected class Defaults
        {
        }

        /// <summary>The name of this asset, which names its configuration file.</summary>
        protected string Key
        {
            get { return name; }
        }

        protected virtual T CreatePurchaseReceipt(Product product, DateTime purchaseDate)
        {
            return product != null ? new T() : null;
        }

        protected ProductDefinition GetProductDefinition(Product product)
        {
            return product != null ? product.definition : null;
        }

        protected string GetAbsoluteFilePath(string key)
        {
            return Path.Combine(Application.persistentDataPath, key + ".json");
        }

        protected abstract string GetJsonConfigurationFilePath();
    }
}
