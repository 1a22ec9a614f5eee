/// <summary>
/// When tapped, runs the base tap handling, then vanishes this object's ashes stack.
/// </summary>
public class AshesTapComponent : BaseTapComponent
{
    public override void OnTapped()
    {
        base.OnTapped();
        InteractiveObject.GetInteractiveComponent<AshesStackableComponent>().VanishAshes();
    }
}
