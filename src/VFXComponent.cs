/*
 * Base for interactive-object effects; play and stop do nothing unless overridden.
 */
using UnityEngine;

public class VFXComponent : BaseInteractiveComponent
{
    public virtual void PlayVFX()
    {
    }
    public virtual void StopVFX()
    {
    }
}
