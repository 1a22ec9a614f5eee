/*
 * Tints the pour particles with the configured liquid colour and, when the initiator is stackable,
 * spawns a new pancake onto its stack with its visual shrunk to nothing. A callback inserted into
 * the base pour tween then starts the particles and grows the pancake to full size. On completion,
 * a generic transformation VFX plays at the liquid container before the base completion runs.
 */
using UnityEngine;
using DG.Tweening;

public class PancakeMixTAC : BaseLiquidTransformationAnimationComponent
{
    [SerializeField] protected InteractiveObject m_ToSpawn;
    [SerializeField] protected Color m_LiquidColor;

    protected VisualBehaviourComponent m_NewPancakeVisual;

    #region Getters
    protected override float Duration { get { return 2.5f; } }

    #endregion

    #region Core Functions
    public override void Play(TransformationAnimationData currentData, TransformationComponent playingTransformComponent)
    {
        base.Play(currentData, playingTransformComponent);

        InteractiveObject playingIObject = currentData.InitiatorTransformationComponent.InteractiveObject;

        ParticleSystem.MinMaxGradient gradient = new ParticleSystem.MinMaxGradient(m_LiquidColor);
        ParticleSystem.MainModule main = m_LiquidPourParticleSystem.main;
        ParticleSystem.ColorOverLifetimeModule colOverLifetime = m_LiquidPourParticleSystem.colorOverLifetime;
        // Colour over lifetime is switched off so that the flat start colour set below is what the
        // particles show.
        colOverLifetime.enabled = false;
        main.startColor = gradient;

        StackableComponent currentStackableComponent = playingIObject.GetInteractiveComponent<StackableComponent>();
        if (currentStackableComponent != null && m_ToSpawn != null)
        {
            InteractiveObject newPancakeIObject = GameObject.Instantiate(m_ToSpawn, transform);
            newPancakeIObject.Initialize();

            // A spawned prefab without a StackableComponent is destroyed, and Play returns before
            // the pour callback is inserted.
            StackableComponent newPancakeStackableComponent = newPancakeIObject.GetInteractiveComponent<StackableComponent>();
            if(newPancakeStackableComponent == null)
            {
                //Note: this should not happen.
                newPancakeIObject.StartDestruction(false);
                return;
            }

            // If the stack refuses the child, the new object is sent to destruction.
            bool attached = currentStackableComponent.StackChild(newPancakeStackableComponent);
            if (!attached)
            {
                newPancakeIObject.StartDestruction(false);
            }

            if (newPancakeIObject != null)
            {
                m_NewPancakeVisual = newPancakeIObject.GetInteractiveComponent<VisualBehaviourComponent>();
                // Starting at zero scale lets PourBegan grow the pancake from nothing to full
                // size.
                m_NewPancakeVisual.VisualContainer.transform.localScale = Vector3.zero;
            }
        }

        // The callback fires at RotateDuration seconds into the base pour tween.
        m_PourTween.InsertCallback(RotateDuration, PourBegan);
    }

    protected void PourBegan()
    {
        if (m_LiquidPourParticleSystem != null)
        {
            m_LiquidPourParticleSystem.Play();
        }

        if(m_NewPancakeVisual != null)
        {
            // The pour tween is replaced by a growth sequence: a 0.3 s delay, then a 1.5 s scale
            // to one, ending at 1.8 s.
            KillTween();
            m_PourTween = DOTween.Sequence();

            m_PourTween.Insert(0, m_NewPancakeVisual.VisualContainer.transform.DOScale(Vector3.one, 1.5f).SetDelay(0.3f));
        }
    }

    protected override void CompleteSequence()
    {
        // The VFX is skipped when the service singleton or its VFX service is missing.
        if (!GameServices.IsInstanceNull
            && GameServices.Instance.GameVFXService != null)
        {
            ParticleSystem stamp = GameServices.Instance.GameVFXService.GetVFX("GenericTransformation");
            stamp.transform.position = m_LiquidContainer.position;
            stamp.Play();
        }

        base.CompleteSequence();
    }
    #endregion
}
