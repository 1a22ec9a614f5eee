/*
 * On every focus gain, shows the section container only when AdStoreInfo reports a paid user and
 * hides it otherwise; a null container is skipped.
 */
using UnityEngine;
using Landano.Advertisements.Utilities;

namespace TelraTia.LandanoSettings.Views.ViewComponents
{
    public class AdvertisementsSectionViewComponent : ViewComponent
    {
        [SerializeField]
        private RectTransform m_SectionContainer;

        public override void OnFocusGain()
        {
            base.OnFocusGain();

            if (m_SectionContainer != null)
            {
                bool isPaidUser = false;

                isPaidUser = AdStoreInfo.IsPaidUser();
                
                m_SectionContainer.gameObject.SetActive(isPaidUser);
            }
        }
    }
}
