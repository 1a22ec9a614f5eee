/*
 * Keeps a pack's locked and unlocked visuals matched to whether the pack is unlocked. It checks
 * once in Awake and again after each purchase or restore that the store's static events report.
 * OnDestroy removes both handlers, because the store's events are static and would otherwise keep
 * calling a destroyed controller.
 */
using TelraTia.PackDefinitionModule;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;
using UnityEngine;

namespace TelraTia.StoreFront
{
    /// <summary>
    /// Shows one pack in the store: its locked visual until the pack is unlocked, its unlocked
    /// visual after, updated whenever a purchase or restore succeeds.
    /// </summary>
    public class StorePackController : MonoBehaviour
    {
        [SerializeField, PackDefinitionPack]
        private string m_PackName = string.Empty;

        [SerializeField]
        private GameObject m_LockedVisual;

        [SerializeField]
        private GameObject m_UnlockedVisual;

        public string PackName
        {
            get { return m_PackName; }
            set { m_PackName = value; }
        }

        protected virtual void Awake()
        {
            Store.PurchaseSucceeded += OnPurchaseSucceeded;
            Store.PurchaseRestoreSucceeded += UpdatePackVisual;
            UpdatePackVisual();
        }

        protected virtual void OnDestroy()
        {
            Store.PurchaseSucceeded -= OnPurchaseSucceeded;
            Store.PurchaseRestoreSucceeded -= UpdatePackVisual;
        }

        protected void UpdatePackVisual()
        {
            // A null or empty pack name counts as locked, so the locked visual shows and the
            // unlocked one hides.
            bool isUnlocked = !string.IsNullOrEmpty(m_PackName) && LockableItem.IsPackUnlocked(m_PackName);
            if (m_LockedVisual != null)
            {
                m_LockedVisual.SetActive(!isUnlocked);
            }
            if (m_UnlockedVisual != null)
            {
                m_UnlockedVisual.SetActive(isUnlocked);
            }
        }

        /// <summary>
        /// Which product was bought is ignored; any purchase reads this pack's unlocked state anew.
        /// </summary>
        private void OnPurchaseSucceeded(StoreProduct product)
        {
            UpdatePackVisual();
        }
    }
}
