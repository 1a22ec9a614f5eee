/// <summary>
/// Keeps all RalvovikBottomsTrayData behaviour and only reports its own tray type.
/// </summary>
public class KenBottomsTrayData : RalvovikBottomsTrayData
{
    public override GameEnums.eTrayType GetTrayType()
    {
        return GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_BOTTOMS_TRAY;
    }
}
