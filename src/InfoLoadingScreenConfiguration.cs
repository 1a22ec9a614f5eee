/*
 * Loads the loading-screen entries from a JSON configuration keyed by FILENAME and deserializes
 * them into an entry list. Each entry holds raw values that InfoLoadingScreenData wraps and
 * converts: enum names, texture and sprite names, localization keys and a hex color.
 */
using System.Collections.Generic;
using TelraTia.Configurations;
using TelraTia.JsonUtilities;

public class InfoLoadingScreenConfiguration : DynamicConfiguration
{
    #region Json Classes
    public class InfoLoadingScreenDataEntry
	{
        public InfoLoadingScreenData.eInfoLoadingScreenDataID InfoLoadingScreenDataID;
        public InfoLoadingScreenData.eInfoLoadingScreenType InfoLoadingScreenType;
        /// <summary>
        /// The enum fields read as names, not numbers, because each enum type carries
        /// StringEnumConverter.
        /// </summary>
        public InfoLoadingScreenData.eInfoLoadingScreenTransition InfoLoadingScreenTransition;

        //Background Texture
        public string BackgroundTextureName;

        //Upsell Content
        public string UpsellRelatedPack;

        //Tips And Tricks Content
        public string SpeechBubbleLocalizedKey;
        public string DescriptionTextLocalizedKey;
        public string CharacterSpriteName;
        public string TipsImageOneSpriteName;
        public string TipsImageTwoSpriteName;
        public string TipsImageThreeSpriteName;

        //DescriptionBox
        public string DescriptionBackgroundColorHex;
    }

    public class InfoLoadingScreenDataList
	{
       public List<InfoLoadingScreenDataEntry> Entries = new List<InfoLoadingScreenDataEntry>();
	}
    #endregion

    private const string FILENAME = "InfoLoadingScreenDataList";

    InfoLoadingScreenDataList m_Data;

    /// <summary>
    /// The base configuration uses this key to find the file.
    /// </summary>
    protected override string Key
    {
        get { return FILENAME; }
    }

    public InfoLoadingScreenDataList Data
    {
        get
        {
            return m_Data;
        }
    }

    protected override void LoadFromJsonFile(JSONFile jsonFile)
    {
        // A null file leaves m_Data as it was, so Data stays null until a file loads.
        if (jsonFile != null)
        {
            m_Data = JsonConvert.Deserialize<InfoLoadingScreenDataList>(jsonFile.ToJson());
        }
    }
}
