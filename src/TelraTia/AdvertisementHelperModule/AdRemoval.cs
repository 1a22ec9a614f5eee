/*
 * Hides the GameObject carrying this component once a store banner should show or the user has
 * paid.
 */
using Landano.Advertisements;
using Landano.Advertisements.Utilities;
using UnityEngine;

namespace TelraTia.AdvertisementHelperModule
{
    public class AdRemoval : MonoBehaviour
    {
        void Awake()
        {
            if (AdvertisementHelper.ShouldShowStoreBanner() || AdStoreInfo.IsPaidUser())
            {
                this.gameObject.SetActive(false);
            }
        }

        void Update()
        {
            // Rechecked every frame; once deactivated, Update stops, so it stays hidden.
            if (AdvertisementHelper.ShouldShowStoreBanner() || AdStoreInfo.IsPaidUser())
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
