/// <summary>
/// Same as the Barbie hair tray, but reports the Chelsea tray type.
/// </summary>
public class ChelseaHairsTrayData : BarbieHairsTrayData
{
    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.HAIR_STYLING_CHELSEA_HAIR_TRAY;
    }
}
