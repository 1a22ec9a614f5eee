/// <summary>
/// Passes each tap on to the PlantComponent that Initialize looked up on the same object, after the
/// base handling and only if such a component exists.
/// </summary>
public class PlantTapComponent : BaseTapComponent
{
    protected PlantComponent m_PlantComponent = null;

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        m_PlantComponent = m_InteractiveObject.GetInteractiveComponent<PlantComponent>();
    }

    public override void OnTapped()
    {
        base.OnTapped();

        if (m_PlantComponent != null)
        {
            m_PlantComponent.OnTapped();
        }
    }
}
