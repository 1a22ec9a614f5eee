/// <summary>
/// Middle print stage; its layer prefabs end in "_CakeLayer02".
/// </summary>
public class SecondCakeLayerState : CakeLayerState
{
    protected const string LAYER_SUFFIX = "_CakeLayer02";

    public override string GetLayerSuffix()
    {
        return LAYER_SUFFIX;
    }
}
