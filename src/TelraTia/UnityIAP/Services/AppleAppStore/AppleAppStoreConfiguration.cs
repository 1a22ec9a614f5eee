/*
 * Holds Apple App Store settings as a Unity ScriptableObject asset that can be created from the
 * editor's asset menu. It serializes an ask-to-buy flag that is editable in the inspector, and a
 * root certificate secret that is hidden from the inspector. Read-only properties expose both
 * values, along with a fixed display name.
 */
using TelraTia.JsonUtilities;
using TelraTia.UnityIAP.Security;

using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace TelraTia.UnityIAP.Services.AppleAppStore {
    /// <summary>
    /// Configures integration with the App Store backend.
    /// </summary>
    [CreateAssetMenu(fileName = FILENAME, menuName = "ScriptableObjects/UnityIAP/Platform Configurations/Apple App Store")]
    public class AppleAppStoreConfiguration : StoreServiceConfiguration, ISerializationCallbackReceiver {
        private const string DEFAULT_ROOT_CERTIFICATE_RESOURCE_PATH = "AppleIncRootCertificate.cer";
        private const string DISPLAY_NAME = "Apple App Store";
        /// <summary>
        /// Used as the default file name in the CreateAssetMenu attribute, so renaming it changes
        /// the name given to newly created assets.
        /// </summary>
        private const string FILENAME = "AppleAppStoreConfiguration";

        /// <summary>
        /// The Header attribute groups this field under a Platform-Specific Settings heading in the
        /// inspector.
        /// </summary>
        [SerializeField, Tooltip("A boolean value that produces an \"ask to buy\" flow for this payment in the sandbox.")]
        [Header("Platform-Specific Settings")]
        private bool m_SimulateAskToBuy;

        /// <summary>
        /// Still serialized with the asset despite being hidden, so its value comes from code or
        /// stored asset data; RootCertificate returns this same reference.
        /// </summary>
        [SerializeField, HideInInspector]
        private InAppSecret m_RuntimeRootCertificate;

        public InAppSecret RootCertificate {
            get {
                return m_RuntimeRootCertificate;
            }
        }

        public bool SimulateAskToBuy {
            get {
                return m_SimulateAskToBuy;
            }
        }

        /// <summary>
        /// Returns a constant, so the name never depends on the asset's serialized data.
        /// </summary>
        public override string DisplayName {
            get {
                return DISPLAY_NAME;
            }
        }

        private void Reset() {
        }

        protected override void Reload(JSONFile configuration) {
        }

        private new class Keys : StoreServiceConfiguration.Keys {
        }

        private new class Defaults : StoreServiceConfiguration.Defaults {
        }

        public void OnAfterDeserialize() {
        }

        public void OnBeforeSerialize() {
        }
    }
}
