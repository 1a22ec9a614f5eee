/// <summary>
/// Keeps all RalvovikAccessoriesTrayData behaviour and only reports its own tray type.
/// </summary>
public class KenAccessoriesTrayData : RalvovikAccessoriesTrayData
{
    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_ACCESSORIES_TRAY;
    }
}
