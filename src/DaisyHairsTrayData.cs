/// <summary>
/// Inherits all RalvovikHairsTrayData behaviour and only reports its own tray type.
/// </summary>
public class DaisyHairsTrayData : RalvovikHairsTrayData
{
    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.HAIR_STYLING_DAISY_HAIR_TRAY;
    }
}
