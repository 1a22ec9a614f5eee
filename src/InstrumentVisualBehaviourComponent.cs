/*
 * Shows an instrument stand only while the instrument rests on a surface that is not wall
 * attachable; the stand is hidden at initialization and whenever a drag begins.
 */
using UnityEngine;

public class InstrumentVisualBehaviourComponent : VisualBehaviourComponent
{
    [SerializeField]
    protected GameObject m_InstrumentStand = null;

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        m_InstrumentStand.SetActive(false);
    }

    public override void OnMovedToSurface(SurfaceComponent surface)
    {
        base.OnMovedToSurface(surface);

        // Wall-attachable surfaces leave the stand hidden.
        if (!surface.AttributeInclusionList.Contains(GameEnums.eAttributes.WALL_ATTACHABLE))
        {
            m_InstrumentStand.SetActive(true);
        }
    }

    public override void OnDragBegin()
    {
        base.OnDragBegin();

        m_InstrumentStand.SetActive(false);
    }
}
