/*
 * At Start, builds the top label from two localized strings joined by a space, and writes it to
 * both the text and its shadow so they match.
 */
using UnityEngine;

public class YearlySubscriptionButtonVisual : SubscriptionButtonVisual
{
    protected const string UPGRADE_TO_LOCALIZED_KEY = "SUB_UPGRADE";
    protected const string YEARLY_PLAN_LOCALIZED_KEY = "SUB_YEARLY_PLAN";

    [SerializeField]
    protected TextMesh                  m_TopText;

    [SerializeField]
    protected TextMesh                  m_TopTextShadow;

    protected void Start()
    {
        string topTextString = LocalizationManager.Instance.GetLocalizedString(UPGRADE_TO_LOCALIZED_KEY) + " " + LocalizationManager.Instance.GetLocalizedString(YEARLY_PLAN_LOCALIZED_KEY);

        m_TopText.text = topTextString;
        m_TopTextShadow.text = topTextString;
    }
}
