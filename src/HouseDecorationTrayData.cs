/// <summary>
/// Describes the house decoration tray's appearance: tray type, banner sprite name and colour ramp
/// paths. Each path is the base class result with this tray's ramp name appended.
/// </summary>
public class HouseDecorationTrayData : ContextualTrayData
{
    /// <summary>
    /// Same banner and inactive ramp names as HouseDesignTrayData; only the tray type and the
    /// purple active ramp differ.
    /// </summary>
    private const string BANNER_SPRITE_NAME = "HouseDesign_Header";
    private const string ACTIVE_TAB_RAMP_PATH = "ColourRamp_Purple";
    private const string INACTIVE_TAB_RAMP_PATH = "HouseDesign_Inactive_ColorRamp";
    private const string SCROLLER_RAMP_PATH = "";

    public override GameEnums.eContextualTray GetTrayType()
    {
        return GameEnums.eContextualTray.HOUSE_DECORATIONS;
    }

    public override string GetBannerSpriteName()
    {
        return BANNER_SPRITE_NAME;
    }

    public override string GetActiveTabColorRampPath()
    {
        return base.GetActiveTabColorRampPath() + ACTIVE_TAB_RAMP_PATH;
    }

    public override string GetInactiveTabColorRampPath()
    {
        return base.GetInactiveTabColorRampPath() + INACTIVE_TAB_RAMP_PATH;
    }

    public override string GetScrollerColorRampPath()
    {
        return base.GetScrollerColorRampPath() + SCROLLER_RAMP_PATH;
    }
}
