using static GameEnums;

/// <summary>
/// The main data object for our Harvest Festival popup.
/// </summary>
public class SeedSpotlight
{
    private SeedSpotlightConfiguration.SeedSpotlightEntry m_Data;

    public SeedSpotlight(SeedSpotlightConfiguration.SeedSpotlightEntry data)
    {
        m_Data = data;
    }

    public SeedSpotlightConfiguration.SeedSpotlightEntry Data { get { return m_Data; } }
}
