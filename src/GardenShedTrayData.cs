/// <summary>
/// Supplies the garden shed tray's look: its tray type, banner sprite name and colour ramp paths.
/// Each ramp path is formed by appending this tray's ramp name to the prefix the base class
/// returns.
/// </summary>
public class GardenShedTrayData : ContextualTrayData
{
    /// <summary>
    /// Returned as is by GetBannerSpriteName, unlike the ramp names, which get the base prefix.
    /// </summary>
    private const string BANNER_SPRITE_NAME = "SeedShed_Header";
    private const string ACTIVE_TAB_RAMP_PATH = "ColourRamp_Brown";
    private const string INACTIVE_TAB_RAMP_PATH = "SeedShed_Inactive_ColorRamp";
    private const string SCROLLER_RAMP_PATH = "";

    public override GameEnums.eContextualTray GetTrayType()
    {
        return GameEnums.eContextualTray.GARDEN_SHED;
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
