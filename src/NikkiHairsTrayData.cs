/// <summary>
/// Inherits all RalvovikHairsTrayData behaviour and only reports its own tray type.
/// </summary>
public class NikkiHairsTrayData : RalvovikHairsTrayData
{
    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.HAIR_STYLING_NIKKI_HAIR_TRAY;
    }
}
