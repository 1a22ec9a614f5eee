/*
 * Registers the CANDLE_NIGHT life event and its twelve exclusive rewards by overriding two
 * list-building hooks of the base database. Both overrides call the base version first, so
 * whatever the base adds comes before these entries. Every reward is a permanent texture-tray
 * wallpaper built with the same constructor arguments. Only the name differs between entries.
 */
using Pelsavia.LifeEvents;

public class CandleNightLifeEvent : LifeEventExclusiveObjectsDatabase
{
    protected override void InitializeLifeEventList()
    {
        base.InitializeLifeEventList();
        // Added after the base call, so this id follows any ids the base list already holds rather
        // than replacing them.
        m_LifeEvents.Add(LifeEvent.LifeEventID.CANDLE_NIGHT);
    }

    protected override void CreateExclusiveWinnableObjectManagerList()
    {
        // Running the base first keeps its rewards in the list. The wallpapers below are appended
        // after them in the order written.
        base.CreateExclusiveWinnableObjectManagerList();
        m_LifeEventExclusiveWinnableObjectList.Add(
            new WinnableObject("Wallpaper_Decorations_Grey",
                false, GameEnums.eTrayType.TEXTURE_TRAY,
                GameEnums.eWinnableObjectStatus.PERMANENT));
        m_LifeEventExclusiveWinnableObjectList.Add(
            new WinnableObject("Wallpaper_Decorations_White",
                false, GameEnums.eTrayType.TEXTURE_TRAY,
                GameEnums.eWinnableObjectStatus.PERMANENT));
        m_LifeEventExclusiveWinnableObjectList.Add(
            new WinnableObject("Wallpaper_HolidayLights",
                false, GameEnums.eTrayType.TEXTURE_TRAY,
                GameEnums.eWinnableObjectStatus.PERMANENT));
        m_LifeEventExclusiveWinnableObjectList.Add(
            new WinnableObject("Wallpaper_HolidayPattern_Pink",
                false, GameEnums.eTrayType.TEXTURE_TRAY,
                GameEnums.eWinnableObjectStatus.PERMANENT));
        m_LifeEventExclusiveWinnableObjectList.Add(
            new WinnableObject("Wallpaper_HolidayPattern_Red",
                false, GameEnums.eTrayType.TEXTURE_TRAY,
                GameEnums.eWinnableObjectStatus.PERMANENT));
        m_LifeEventExclusiveWinnableObjectList.Add(
            new WinnableObject("Wallpaper_HolidayPlaid_Green",
                false, GameEnums.eTrayType.TEXTURE_TRAY,
                GameEnums.eWinnableObjectStatus.PERMANENT));
        m_LifeEventExclusiveWinnableObjectList.Add(
            new WinnableObject("Wallpaper_HolidayPlaid_Red",
                false, GameEnums.eTrayType.TEXTURE_TRAY,
                GameEnums.eWinnableObjectStatus.PERMANENT));
        m_LifeEventExclusiveWinnableObjectList.Add(
            new WinnableObject("Wallpaper_Snowflakes_Blue",
                false, GameEnums.eTrayType.TEXTURE_TRAY,
                GameEnums.eWinnableObjectStatus.PERMANENT));
        m_LifeEventExclusiveWinnableObjectList.Add(
            new WinnableObject("Wallpaper_Snowflakes_Pink",
                false, GameEnums.eTrayType.TEXTURE_TRAY,
                GameEnums.eWinnableObjectStatus.PERMANENT));
        m_LifeEventExclusiveWinnableObjectList.Add(
            new WinnableObject("Wallpaper_Sparkles_Blue",
                false, GameEnums.eTrayType.TEXTURE_TRAY,
                GameEnums.eWinnableObjectStatus.PERMANENT));
        m_LifeEventExclusiveWinnableObjectList.Add(
            new WinnableObject("Wallpaper_Sparkles_Pink",
                false, GameEnums.eTrayType.TEXTURE_TRAY,
                GameEnums.eWinnableObjectStatus.PERMANENT));
        m_LifeEventExclusiveWinnableObjectList.Add(
            new WinnableObject("Wallpaper_Sparkles_White",
                false, GameEnums.eTrayType.TEXTURE_TRAY,
                GameEnums.eWinnableObjectStatus.PERMANENT));
    }
}
