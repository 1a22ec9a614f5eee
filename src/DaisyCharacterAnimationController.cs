/*
 * After the base late update runs, the head animator's local position is forced to a fixed offset
 * every frame, overriding whatever animation or base logic set it to.
 */
using UnityEngine;

public class DaisyCharacterAnimationController : CharacterAnimationController
{
    protected readonly Vector3 FORCED_HEAD_ANIMATOR_POSITION = new Vector3(0.0246970001f, 0, 0);

    protected override void LateUpdate()
    {
        base.LateUpdate();
        // fix her head position.
        m_HeadAnimator.transform.localPosition = FORCED_HEAD_ANIMATOR_POSITION;
    }
}
