/// <summary>
/// Keeps all RalvovikTopsTrayData behaviour and only reports its own tray type.
/// </summary>
public class KenTopsTrayData : RalvovikTopsTrayData
{
    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_TOPS_TRAY;
    }
}
