/*
 * Default animation hooks called by the visual behaviour on initialize, drag start and stop, and
 * surface or anchor moves; every method here does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class BaseVisualAnimationComponent : MonoBehaviour
{
    #region Functions

    public virtual void Initialize()
    {
        
    }

    public virtual void Play(VisualBehaviourComponent visual)
    {

    }

    public virtual void Stop()
    {

    }

    public virtual void PlayMoveToSurface( VisualBehaviourComponent visual )
    {

    }

    public virtual void PlayMovedToStackableAnchor( VisualBehaviourComponent visual )
    {

    }
    #endregion
}
