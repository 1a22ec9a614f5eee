/// <summary>
/// Inherits all RalvovikHairsTrayData behaviour and only reports its own tray type.
/// </summary>
public class StacieHairsTrayData : RalvovikHairsTrayData
{
    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.HAIR_STYLING_STACIE_HAIR_TRAY;
    }
}
