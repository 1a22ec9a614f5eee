/// <summary>
/// Opening print stage; its layer prefabs end in "_CakeLayer01".
/// </summary>
public class FirstCakeLayerState : CakeLayerState
{
    protected const string LAYER_SUFFIX = "_CakeLayer01";

    public override string GetLayerSuffix()
    {
        return LAYER_SUFFIX;
    }
}
