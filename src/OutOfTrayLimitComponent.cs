/*
 * Registers its object with the current floor's limit list on initialization;
 * DeleteInteractiveObject plays a poof effect at the object's position, then starts its
 * destruction.
 */
using UnityEngine;

public class OutOfTrayLimitComponent : BaseInteractiveComponent
{
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        TryLimitObject();
    }

    public void DeleteInteractiveObject()
    {
        ParticleSystem poof = GameServices.Instance.GameVFXService.GetVFX("GenericTransformation", false);
        poof.transform.position = m_InteractiveObject.transform.position;
        poof.Play();

        m_InteractiveObject.StartDestruction(false);
    }

    protected virtual void TryLimitObject()
    {
        GameServices.Instance.CameraInteractiveObjectService.CurrentFloor.RegisterLimitedInteractiveObject(m_InteractiveObject);
    }
}
