/*
 * Wraps one configuration entry and exposes its values in usable form. The enums are serialized by
 * name, the background name gains the Resources folder prefix, and the hex string is parsed into a
 * Color on each read. All other properties pass entry values through unchanged.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public class InfoLoadingScreenData
{
    #region Json Files
    /// <summary>
    /// Serialized as names, so JSON keeps working if numbers shift. Values after
    /// UPSELL_SUBSCRIPTION count up by one: COOKBOOK is 2 and FLOWER_BOUQUET is 10.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum eInfoLoadingScreenDataID
    {
        NONE = 0,
        UPSELL_SUBSCRIPTION = 1,
        UPCOMING_FEATURES_COOKBOOK,
        //Tips And Tricks
        TIPS_AND_TRICKS_CLEANING,
        TIPS_AND_TRICKS_CAKE_DECORATION,
        TIPS_AND_TRICKS_BATH_FOAM,
        TIPS_AND_TRICKS_WRAP_GIFTS,
        TIPS_AND_TRICKS_PAINT_WRAP,
        TIPS_AND_TRICKS_PUPPY_BALL,
        TIPS_AND_TRICKS_TOWEL_DRY,
        TIPS_AND_TRICKS_FLOWER_BOUQUET
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum eInfoLoadingScreenType
    {
        NONE = 0,
        TIPS_AND_TRICKS = 1,
        UPCOMING_FEATURES = 2,
        UPSELL = 3
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum eInfoLoadingScreenTransition
    {
        NONE = 0,
        DEFAULT = 1

    }

    #endregion

    /// <summary>
    /// Prefixed to the entry's texture name to form a Resources path for the loading screen.
    /// </summary>
    public const string BACKGROUND_TEXTURE_FOLDER = "Textures/LoadingScreenTextures/";

    private InfoLoadingScreenConfiguration.InfoLoadingScreenDataEntry m_Data;

    /// <summary>
    /// The entry must be non-null, since every property reads from it.
    /// </summary>
    public InfoLoadingScreenData(InfoLoadingScreenConfiguration.InfoLoadingScreenDataEntry data)
    {
        m_Data = data;
    }

    public eInfoLoadingScreenDataID InfoLoadingScreenDataID
    {
        get { return m_Data.InfoLoadingScreenDataID; }
    }

    public eInfoLoadingScreenType InfoLoadingScreenType
    {
        get { return m_Data.InfoLoadingScreenType; }
    }

    public eInfoLoadingScreenTransition InfoLoadingScreenTransition
    {
        get { return m_Data.InfoLoadingScreenTransition; }
    }

    public string BackgroundTextureName
    {
        // Example: "Tip" gives "Textures/LoadingScreenTextures/Tip".
        get { return BACKGROUND_TEXTURE_FOLDER + m_Data.BackgroundTextureName; }
    }

    public string UpsellRelatedPack
    {
        get { return m_Data.UpsellRelatedPack; }
    }

    public string SpeechBubbleLocalizedKey
    {
        get { return m_Data.SpeechBubbleLocalizedKey; }
    }

    public string DescriptionTextLocalizedKey
    {
        get { return m_Data.DescriptionTextLocalizedKey; }
    }

    public string CharacterSpriteName
    {
        get
        {
            return m_Data.CharacterSpriteName;
        }
    }

    public string TipsImageOneSpriteName
    {
        get
        {
            return m_Data.TipsImageOneSpriteName;
        }
    }

    public string TipsImageTwoSpriteName
    {
        get
        {
            return m_Data.TipsImageTwoSpriteName;
        }
    }

    public string TipsImageThreeSpriteName
    {
        get
        {
            return m_Data.TipsImageThreeSpriteName;
        }
    }

    public Color DescriptionBackgroundColor
    {
        // Parses the hex string on every read rather than caching the result.
        get { return ColorExtensions.FromHex(m_Data.DescriptionBackgroundColorHex); }
    }

}
