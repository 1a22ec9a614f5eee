/*
 * Shows a yearly-plan upgrade banner: before the base banner setup runs, the upgrade label and its
 * shadow both receive the same localized text.
 */
using UnityEngine;

public class YearlySubscriptionBannerUpsell : BannerUpsell
{
    protected const string UPGRADE_TO_LOCALIZED_KEY = "SUB_UPGRADE";
    protected const string YEARLY_PLAN_LOCALIZED_KEY = "SUB_YEARLY_PLAN";
    
    [SerializeField]
    protected TextMesh m_UpgradeText = null;

    [SerializeField]
    protected TextMesh m_UpgradeTextShadow = null;
    
    public override void Initialize(System.Action<bool> onBannerClosed, string packName)
    {
        // The two localized strings are joined by one space; both text meshes must be assigned for
        // this to run.
        string upgradeToString = LocalizationManager.Instance.GetLocalizedString(UPGRADE_TO_LOCALIZED_KEY) + " " + LocalizationManager.Instance.GetLocalizedString(YEARLY_PLAN_LOCALIZED_KEY); 
        m_UpgradeText.text = upgradeToString;
        m_UpgradeTextShadow.text = upgradeToString;
        
        base.Initialize(onBannerClosed, packName);
    }
}
