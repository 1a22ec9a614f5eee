/*
 * Tree removal with a fall animation: Die hands off to AnimateDeath, which picks the tree top and
 * its dead anchor from the animation controller's current crop state. It then tweens that top onto
 * the anchor with a DOTween sequence and deletes the plant through the gardening context when the
 * sequence completes. The one sequence is stored in m_DeathSequence and killed both before a new
 * one starts and when the object is destroyed.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Extended Version of the base Delete Self state that allows for some on death interactions.
/// </summary>
public class TreeDeleteSelfPlantState : DeleteSelfPlantState
{
    /// <summary>
    /// Duration in seconds of both the move and the rotation; they run together, so the whole fall
    /// takes 3 seconds.
    /// </summary>
    protected const float DEATH_DURATION = 3;
    [SerializeField]
    protected PlantAnimationController m_AnimationController = null;
    [SerializeField]
    protected Transform m_TreeDeathParticleSystemAnchor;

    [SerializeField]
    protected Transform m_TreeTopYoung;
    [SerializeField]
    protected Transform m_TreeTopYoung_DeadAnchor;

    [SerializeField]
    protected Transform m_TreeTopMature;
    [SerializeField]
    protected Transform m_TreeTopMature_DeadAnchor;


    [SerializeField]
    protected Transform m_TreeTopOld;
    [SerializeField]
    protected Transform m_TreeTopOld_DeadAnchor;

    protected Sequence m_DeathSequence = null;
    public TreeDeleteSelfPlantState() { }

    /// <summary>
    /// Tree death clean up
    /// </summary>
    protected void OnDestroy()
    {
        // Stops a fall that is still running so its completion callback cannot call DeleteSelf
        // after this object is gone.
        KillSequence();
    }

    /// <summary>
    /// Override to define state death
    /// </summary>
    protected override void Die()
    {
        AnimateDeath();
    }

    protected void KillSequence()
    {
        if (m_DeathSequence != null)
        {
            // Passing false stops the sequence where it is without jumping to the end, so
            // OnComplete does not run.
            m_DeathSequence.Kill(false);
            m_DeathSequence = null;
        }
    }

    /// <summary>
    /// Animates the Tree to rotate and fall to the ground
    /// </summary>
    protected override void AnimateDeath()
    {
        base.AnimateDeath();

        Transform topOfTreeToRotate = null;
        Transform deathAnchorDestination = null;

        // LEAVES uses the young top, BLOOMING, RIPE and TREE_MATURE_LEAVES use the mature top, and
        // the three TREE_OLD states use the old top; any other state leaves both null, and no
        // sound, tween or deletion is started here.
        if(m_AnimationController.CurrentState == GameEnums.eCropsState.LEAVES)
        {
            topOfTreeToRotate = m_TreeTopYoung;
            deathAnchorDestination = m_TreeTopYoung_DeadAnchor;
        }
        else if(m_AnimationController.CurrentState == GameEnums.eCropsState.BLOOMING || 
            m_AnimationController.CurrentState == GameEnums.eCropsState.RIPE || 
            m_AnimationController.CurrentState == GameEnums.eCropsState.TREE_MATURE_LEAVES)
        {
            topOfTreeToRotate = m_TreeTopMature;
            deathAnchorDestination = m_TreeTopMature_DeadAnchor;
        }
        else if(m_AnimationController.CurrentState == GameEnums.eCropsState.TREE_OLD_BLOOMING ||
            m_AnimationController.CurrentState == GameEnums.eCropsState.TREE_OLD_RIPE ||
            m_AnimationController.CurrentState == GameEnums.eCropsState.TREE_OLD_LEAVES)
        {
            topOfTreeToRotate = m_TreeTopOld;
            deathAnchorDestination = m_TreeTopOld_DeadAnchor;
        }

        if (topOfTreeToRotate != null && deathAnchorDestination != null)
        {
            AudioManager.Instance.PlaySFX("BDH_Garden_TreeFall", false);

            // Clears any earlier fall so only one sequence drives the tree top.
            KillSequence();

            m_DeathSequence = DOTween.Sequence();

            m_DeathSequence.Append(topOfTreeToRotate.DOLocalMove(deathAnchorDestination.localPosition, DEATH_DURATION).SetEase(Ease.OutBounce));
            // Join runs the rotation at the same time as the move rather than after it;
            // RotateMode.Fast turns the short way to the anchor's angles.
            m_DeathSequence.Join(topOfTreeToRotate.DOLocalRotate(deathAnchorDestination.localEulerAngles, DEATH_DURATION, RotateMode.Fast).SetEase(Ease.OutBounce));
            // The plant is deleted only after the top has landed.
            m_DeathSequence.OnComplete(() => (m_GardeningContext as PlantGardeningContext).DeleteSelf());
        }
    }

    /// <summary>
    /// Play a tree related fall particle
    /// </summary>
    protected void PlayParticles()
    {
        ParticleSystem particles = GameServices.Instance.GameVFXService.GetVFX("TreeFallParticlesSystem", true);

        // If the VFX service returns no particle system, nothing is positioned or played.
        if (particles != null)
        {
            particles.transform.position = m_TreeDeathParticleSystemAnchor.position;
            particles.Play();
        }
    }

    protected override void PlayStartStateVFX() { }

    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType)
    {
        // No tool or action is accepted once the tree is in this state.
        return false;
    }
}
