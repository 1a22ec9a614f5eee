/*
 * Wardrobe distributor driven by its door's open and close events. On open the pole slides to its
 * opened anchor; on close it snaps back and the contents are organized with snapping.
 * Customizations already in the hooked shape are attached to the distributor. All others are
 * folded and parented to surface positions in round-robin order, starting from a random slot.
 * Attaching and detaching spin the pole a full turn in opposite directions.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class WardrobeDistributorComponent : DistributorComponent
{
    /// <summary>
    /// Used for both the slide tween and the spin tween.
    /// </summary>
    protected const float POLE_MOVEMENT_DURATION = 0.5f;

    [SerializeField]
    protected BaseTapOpenComponent m_WardrobeDoorTapComponent;
    [SerializeField]
    protected Transform m_PoleAnchor;
    [SerializeField]
    protected Transform m_PoleClosedAnchor;
    [SerializeField]
    protected Transform m_PoleOpenedAnchor;
    [SerializeField]
    protected Transform m_PoleRotationAnchor;
    
    protected Tweener m_PoleTweener;
    protected Tweener m_PoleRotationTweener;
    /// <summary>
    /// Next surface slot to use; it starts at a random index and wraps to 0 after the last slot.
    /// </summary>
    protected int m_CurrentSurfaceComponentPositionIndex;

    [SerializeField]
    protected List<Transform> m_SurfaceComponentPositions = new List<Transform>();

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_PoleTweener != null)
        {
            m_PoleTweener.Kill(false);
            m_PoleTweener = null;
        }

        if (m_PoleRotationTweener != null)
        {
            m_PoleRotationTweener.Kill(false);
            m_PoleRotationTweener = null;
        }
    }

    /// <summary>
    /// The int overload of Random.Range excludes its upper bound, so 3 positions give 0, 1 or 2; an
    /// empty list gives 0.
    /// </summary>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        if (m_WardrobeDoorTapComponent != null)
        {
            m_WardrobeDoorTapComponent.m_OnOpenStarted += OnWardrobeOpen;
            m_WardrobeDoorTapComponent.m_OnCloseStarted += OnWardrobeClose;
        }

        m_CurrentSurfaceComponentPositionIndex = UnityEngine.Random.Range(0, m_SurfaceComponentPositions.Count);
    }

    public void OnWardrobeOpen()
    {
        if (m_PoleTweener != null)
        {
            m_PoleTweener.Kill(false);
        }

        // Copies the opened anchor's localPosition, so it matches that anchor only when both share
        // the same parent space.
        m_PoleTweener = m_PoleAnchor.DOLocalMove(m_PoleOpenedAnchor.localPosition, POLE_MOVEMENT_DURATION).SetEase(Ease.InOutQuad);

        if (!AudioManager.IsInstanceNull)
        {
            AudioManager.Instance.TryPlay3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Rooms_DoorOpen");
        }
    }

    /// <summary>
    /// The close is instant, with no tween. The door sound plays only when the door was not snapped
    /// shut and the audio manager both exists and allows playback.
    /// </summary>
    public void OnWardrobeClose(bool isSnappingClosed)
    {
        if (m_PoleTweener != null)
        {
            m_PoleTweener.Kill(false);
        }

        m_PoleAnchor.localPosition = m_PoleClosedAnchor.localPosition;

        Organize(true);

        if (!isSnappingClosed && !AudioManager.IsInstanceNull && AudioManager.Instance.CanPlayAudio())
        {
            AudioManager.Instance.TryPlay3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Rooms_DoorClose");
        }
    }

    // Only a subset of the customizations could go to this distributor
    public void AddCustomizations(List<CharacterCustomizationComponent> customizations, bool snap)
    {
        for (int i = 0; i < customizations.Count; i++)
        {
            if (customizations[i] != null)
            {
                AddCustomization(customizations[i], snap);
            }
        }
    }

    public void AddCustomization(CharacterCustomizationComponent characterCustomizationComponent, bool snap)
    {
        // Returns without doing anything if the customization, either interactive object, or the
        // game services are missing.
        if(characterCustomizationComponent == null || characterCustomizationComponent.InteractiveObject == null || InteractiveObject == null || GameServices.IsInstanceNull)
        {
            return;
        }

        // We need to detect the state of the customization
        // In case the object was hooked, we will attach the object to the distribution (Used to attach pse away scene created customizations)
        ShapedVisualBehaviourComponent shape = characterCustomizationComponent.InteractiveObject.GetInteractiveComponent<ShapedVisualBehaviourComponent>();
        if(shape != null && shape.ContainsShape(GameEnums.eVisualComponentShape.HOOKED))
        {
            // Customization comes in hook state, we can attach the interactive object to the distributor
            AttachObject(characterCustomizationComponent.InteractiveObject, true);
        }
        else
        {
            // Customization can be folded on the surface
            characterCustomizationComponent.SetShape(GameEnums.eVisualComponentShape.FOLDED);

            Transform attachingParent = InteractiveObject.transform;
            // Example with 3 positions and the index at 2: slot 2 is used, the index becomes 3,
            // and since 3 ≥ 3 it wraps to 0. With no positions the distributor's own transform is
            // used as the parent.
            if (m_SurfaceComponentPositions != null && m_SurfaceComponentPositions.Count > m_CurrentSurfaceComponentPositionIndex)
            {
                attachingParent = m_SurfaceComponentPositions[m_CurrentSurfaceComponentPositionIndex];
                m_CurrentSurfaceComponentPositionIndex++;
                if (m_CurrentSurfaceComponentPositionIndex >= m_SurfaceComponentPositions.Count)
                {
                    m_CurrentSurfaceComponentPositionIndex = 0;
                }
            }

            if(attachingParent != null)
            {
                // Make the parenting
                characterCustomizationComponent.InteractiveObject.SetParent(attachingParent);
            }

            // Call simulated drag end, to initiate tweening its position
            GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(characterCustomizationComponent.InteractiveObject);
        }

        // Organize
        Organize(snap);
    }

    protected override void AttachObject(InteractiveObject attachingObject, bool snap = false)
    {
        base.AttachObject(attachingObject);

        // The attached object must have a CharacterCustomizationComponent, since the result is
        // used without a null check.
        attachingObject.GetInteractiveComponent<CharacterCustomizationComponent>().SetShape(GameEnums.eVisualComponentShape.HOOKED);

        if(!snap)
        {
            RotatePoleTowardTargetAngle(-360f);
        }
    }

    protected override void DetachObject(InteractiveObject detachingObject)
    {
        base.DetachObject(detachingObject);

        // Spins +360, the opposite of the -360 used when attaching.
        RotatePoleTowardTargetAngle(360f);
    }

    protected void RotatePoleTowardTargetAngle(float zPoleTargetAngle)
    {
        if(m_PoleRotationTweener != null)
        {
            m_PoleRotationTweener.Kill(false);
        }

        // FastBeyond360 makes a ±360 target produce a full turn instead of no motion. Killing the
        // previous tween first means the new spin starts from the current angle.
        m_PoleRotationTweener = m_PoleRotationAnchor.DOLocalRotate(new Vector3(0f, 0f, zPoleTargetAngle), POLE_MOVEMENT_DURATION, RotateMode.FastBeyond360).SetEase(Ease.InOutQuad);
    }
}
