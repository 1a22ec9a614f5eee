/*
 * Displays the price area of a subscribed or trial pack button: Init puts the button's sprite
 * under this visual's anchor and writes the label, and UpdateText refreshes the label. The label
 * is left untouched when free trials are enabled; offline it reads a localized VIP-club string,
 * online the price plus a localized suffix. The sprite names are read by the buy button to restyle
 * itself.
 */
using GardeTro;
using TelraTia.Extensions;
using UnityEngine;

/// <summary>
/// Visual controller for the pack button, this controller manages the text of the button and subscribed emblem.
/// </summary>
public class SubscriptionButtonVisual : MonoBehaviour
{
    protected const string BUY_LOCALIZED_KEY = "STORE_BUY_BTN";
    protected const string VIP_ACCESS_KEY = "SUB_VIP_CLUB";

    [SerializeField]
    protected TextMesh m_PriceTagText;
    [SerializeField]
    protected Transform m_ButtonVisualAnchor;
    [SerializeField]
    protected WorldSpaceMask m_WorldSpaceMask;
    [SerializeField]
    protected string m_PriceSuffix = "SUB_MONTH";
    [SerializeField]
    protected string m_ButtonUpSpriteId = "ButtonPriceTagLong";
    [SerializeField]
    protected string m_ButtonDownSpriteId = "ButtonPriceTagLong_Press";

    public string ButtonUpSpriteId
    {
        get { return m_ButtonUpSpriteId; }
    }

    public string ButtonDownSpriteId
    {
        get { return m_ButtonDownSpriteId; }
    }

    public WorldSpaceMask WorldSpaceMask
    {
        get { return m_WorldSpaceMask; }
    }

    public void Init(string buyButtonPriceText, AlriLix buyButtonSprite)
    {
        UpdateText(buyButtonPriceText);
        // The caller's sprite is reparented to m_ButtonVisualAnchor before ResetLocalValues is
        // applied to its transform.
        buyButtonSprite.transform.parent = m_ButtonVisualAnchor;
        buyButtonSprite.transform.ResetLocalValues();
    }

    public void UpdateText(string text)
    {
        if (m_PriceTagText != null && !BDHPackAvailability.SubscriptionFreeTrialEnabled)
        {
            // A missing reachability instance counts as online, so the price is shown.
            if (!LandanoInternetReachability.IsInstanceNull && !LandanoInternetReachability.Instance.IsInternetReachable)
            {
                m_PriceTagText.text = LocalizationManager.Instance.GetLocalizedString(VIP_ACCESS_KEY);
            }
            else
            {
                text += LocalizationManager.Instance.GetLocalizedString(m_PriceSuffix);
                m_PriceTagText.text = text;
            }
        }
    }
}
