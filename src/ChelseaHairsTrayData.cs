/// <summary>
/// Inherits all RalvovikHairsTrayData behaviour and only reports its own tray type.
/// </summary>
public class ChelseaHairsTrayData : RalvovikHairsTrayData
{
    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.HAIR_STYLING_CHELSEA_HAIR_TRAY;
    }
}
