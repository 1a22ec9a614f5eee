/// <summary>
/// Inherits all RalvovikHairsTrayData behaviour and only reports its own tray type.
/// </summary>
public class ReneeHairsTrayData : RalvovikHairsTrayData
{
    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.HAIR_STYLING_RENEE_HAIR_TRAY;
    }
}
