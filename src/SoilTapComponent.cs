/// <summary>
/// Passes taps on its interactive object to the SoilComponent that Initialize found on that same
/// object. If there is no SoilComponent, only the base tap handling runs.
/// </summary>
public class SoilTapComponent : BaseTapComponent
{
    protected SoilComponent m_SoilComponent;

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        m_SoilComponent = m_InteractiveObject.GetInteractiveComponent<SoilComponent>();
    }

    public override void OnTapped()
    {
        base.OnTapped();

        if (m_SoilComponent != null)
        {
            m_SoilComponent.OnTapped();
        }
    }
}
