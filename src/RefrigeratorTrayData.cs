/// <summary>
/// Sets up the refrigerator tray's look: its tray type, banner sprite name and colour ramp paths.
/// Each ramp path joins the base class prefix with this tray's ramp name.
/// </summary>
public class RefrigeratorTrayData : ContextualTrayData
{
    /// <summary>
    /// Returned as is by GetBannerSpriteName, while the ramp names below are joined to the base
    /// prefix.
    /// </summary>
    private const string BANNER_SPRITE_NAME = "Refrigerator_Header";
    private const string ACTIVE_TAB_RAMP_PATH = "ColourRamp_Blue";
    private const string INACTIVE_TAB_RAMP_PATH = "Refrigerator_Inactive_ColorRamp";
    private const string SCROLLER_RAMP_PATH = "";

    public override GameEnums.eContextualTray GetTrayType()
    {
        return GameEnums.eContextualTray.REFRIGERATOR;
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
