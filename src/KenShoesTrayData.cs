/// <summary>
/// Keeps all RalvovikShoesTrayData behaviour and only reports its own tray type.
/// </summary>
public class KenShoesTrayData : RalvovikShoesTrayData
{
    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_SHOES_TRAY;
    }
}
