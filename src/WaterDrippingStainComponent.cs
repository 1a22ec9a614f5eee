/*
 * Makes a wet character drip water for a limited time and leave liquid stains that grow from
 * nothing. SetActive(true) takes pooled head and body drip particles from GameVFXService and
 * restarts a timer driven from Update. When the timer ends, or a top or bottom customization is
 * added, SetActive(false) returns the particles and stops the timer. Initialize starts the
 * component inactive and subscribes to customization events. CleanUp, run from both
 * StartPreDestruction and OnDestroy, removes that subscription and releases the particles.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using TelraTia.Extensions;

public class WaterDrippingStainComponent : StainComponent
{
  protected const float CREATION_DISPLACEMENT_RATIO = 3.5f;
  protected const float CREATION_DURATION = 2.5f;
  protected const float WATER_DRIPPING_EFFECT_DURATION = 15.0f;
  /// <summary>
  /// Returned directly by GetValidStainList, so every component gets this same shared instance and
  /// callers must not modify it.
  /// </summary>
  protected static readonly List<string> STAIN_NAMES = new List<string>
  {
    "LiquidSurfaceStain1",
    "LiquidSurfaceStain2",
    "LiquidSurfaceStain3",
    "LiquidSurfaceStain4"
  };

  [SerializeField]
  [Header("WaterDrippingStainComponent - Components")]
  protected Transform m_BodyWaterDroppingAnchor;

  [SerializeField]
  protected Transform m_HeadWaterDroppingAnchor;

  protected Timer m_ActivationTimer = new Timer(WATER_DRIPPING_EFFECT_DURATION, false);
  protected ParticleSystem m_BodyWaterDrippingParticles;
  protected ParticleSystem m_HeadWaterDrippingParticles;
  protected LiquidStainComponent m_LastCreatedLiquidStainComponent;

  protected CharacterComponent m_CharacterComponent;

  protected override void Update()
  {
    base.Update();

    m_ActivationTimer.Update();
  }

  protected override void OnDestroy()
  {
    base.OnDestroy();

    CleanUp();
  }

  public override void Initialize(InteractiveObject interactiveObject)
  {
    base.Initialize(interactiveObject);

    // disable water dripping for prefab objects
    m_IsActive = false;

    m_ActivationTimer.IsHandlingPauseManager = true;
    m_ActivationTimer.m_OnDone = OnActivationTimerDone;

    m_CharacterComponent = m_InteractiveObject.GetInteractiveComponent<CharacterComponent>();
    if (m_CharacterComponent != null)
    {
      m_CharacterComponent.CharacterCustomizations.OnCustomizationAdded += OnCharacterCustomizationAdded;

      // If the character has a hat anchor override, the head drip anchor is reparented to it, so
      // the head drips follow that anchor.
      var headCustomizationAnchor = m_CharacterComponent.CharacterCustomizations.BodyPartAnchorOverrideDictionary[GameEnums.eCharacterCustomizationBodyParts.HAT];
      if (headCustomizationAnchor != null)
      {
        m_HeadWaterDroppingAnchor.parent = headCustomizationAnchor;
      }
    }
  }

  public override void StartPreDestruction(bool detachGameplayDependencies = false)
  {
    base.StartPreDestruction(detachGameplayDependencies);
    CleanUp();
  }

  public override void OnDragBegin()
  {
    base.OnDragBegin();

    // Growth of the last recorded liquid stain stops once the object is picked up.
    // base.OnDragBegin runs first and can replace that record with a stain it has just created.
    if (m_LastCreatedLiquidStainComponent != null)
    {
      m_LastCreatedLiquidStainComponent.StopScaling();
    }
  }

  public override void SetActive(bool isActive)
  {
    base.SetActive(isActive);

    if (m_IsActive)
    {
      // Each activation replaces any particles already held, and the timer is restarted for its
      // full duration.
      RetrieveWaterDrippingParticles();

      m_ActivationTimer.Restart();
    }
    else
    {
      DisposeWaterDrippingParticles();

      m_ActivationTimer.Stop();

      if (m_LastCreatedLiquidStainComponent != null)
      {
        m_LastCreatedLiquidStainComponent.StopScaling();
      }
    }
  }

  /// <summary>
  /// Sets highlight mode by moving the water dripping particles to the matching layer.
  /// </summary>
  /// <param name="isHighLightMode"></param>
  public void SetHighlightMode(bool isHighLightMode)
  {
    int layerValue = isHighLightMode ? GameConstants.LayerInfo.Layers.HIGHLIGHT_HINT_LAYER : GameConstants.LayerInfo.Layers.DEFAULT_LAYER;
    // Only the particles currently held are moved; particles taken later by SetActive(true) are
    // not changed here.
    if (m_HeadWaterDrippingParticles != null)
    {
      m_HeadWaterDrippingParticles.gameObject.layer = layerValue;
    }

    if (m_BodyWaterDrippingParticles != null)
    {
      m_BodyWaterDrippingParticles.gameObject.layer = layerValue;
    }
  }

  public void SetRenderQueue(int newRenderQueueValue)
  {
  }

  protected override List<string> GetValidStainList()
  {
    return STAIN_NAMES;
  }

  protected override InteractiveObject CreateStainOnSurface(Transform anchorTransform, List<GameEnums.eAttributes> surfaceAttributes)
  {
    InteractiveObject stain = base.CreateStainOnSurface(anchorTransform, surfaceAttributes);
    if (stain != null)
    {
      // make stain on scale starts with no scale
      LiquidStainComponent liquidStainComponent = stain.GetInteractiveComponent<LiquidStainComponent>();
      if (liquidStainComponent != null)
      {
        // Starts the new stain at zero scale and grows it over CREATION_DURATION (2.5 seconds)
        // with a displacement ratio of 3.5. It is remembered so that dragging and deactivation can
        // stop that growth.
        liquidStainComponent.ScaleStainFromZero(CREATION_DURATION, CREATION_DISPLACEMENT_RATIO);

        m_LastCreatedLiquidStainComponent = liquidStainComponent;
      }
    }

    return stain;
  }

  /// <summary>
  /// Each step checks or resets its own state, so the second call from OnDestroy after
  /// StartPreDestruction finds the particles and the subscription already released.
  /// </summary>
  protected void CleanUp()
  {
    if (m_ActivationTimer != null)
    {
      m_ActivationTimer.Stop();
      m_ActivationTimer.m_OnDone = null;
    }

    DisposeWaterDrippingParticles();

    m_LastCreatedLiquidStainComponent = null;

    // m_CharacterComponent is cleared only after unsubscribing, so a later call skips this block.
    if (m_CharacterComponent != null && m_CharacterComponent.CharacterCustomizations != null)
    {
      m_CharacterComponent.CharacterCustomizations.OnCustomizationAdded -= OnCharacterCustomizationAdded;
      m_CharacterComponent = null;
    }
  }

  protected void OnActivationTimerDone()
  {
    SetActive(false);

    // AnimalCharacterComponent characters also get MakeHairDry(false) when the timer ends;
    // deactivations through SetActive alone do not call it.
    if (m_CharacterComponent is AnimalCharacterComponent)
    {
      m_CharacterComponent.MakeHairDry(false);
    }
  }

  protected void RetrieveWaterDrippingParticles()
  {
    // Releasing any held particles first returns them to the pool instead of dropping the
    // references.
    if (m_HeadWaterDrippingParticles != null || m_BodyWaterDrippingParticles != null)
    {
      DisposeWaterDrippingParticles();
    }

    // Without a GameServices instance no particles are taken, though SetActive(true) still
    // restarts the timer.
    if (!GameServices.IsInstanceNull)
    {
      m_HeadWaterDrippingParticles = GameServices.Instance.GameVFXService.GetVFX("HeadWaterDrippingParticles", false);
      m_HeadWaterDrippingParticles.transform.parent = m_HeadWaterDroppingAnchor;
      m_HeadWaterDrippingParticles.transform.ResetLocalValues();
      m_HeadWaterDrippingParticles.Play(true);

      m_BodyWaterDrippingParticles = GameServices.Instance.GameVFXService.GetVFX("BodyWaterDrippingParticles", false);
      m_BodyWaterDrippingParticles.transform.parent = m_BodyWaterDroppingAnchor;
      m_BodyWaterDrippingParticles.transform.ResetLocalValues();
      m_BodyWaterDrippingParticles.Play(true);
    }
  }

  protected void DisposeWaterDrippingParticles()
  {
    if (m_HeadWaterDrippingParticles != null)
    {
      m_HeadWaterDrippingParticles.Stop(true);
      // References are cleared even when the service is gone and the particles cannot be returned.
      if (!GameServices.IsInstanceNull)
      {
        GameServices.Instance.GameVFXService.ReturnVFX(m_HeadWaterDrippingParticles);
      }

      m_HeadWaterDrippingParticles = null;
    }

    if (m_BodyWaterDrippingParticles != null)
    {
      m_BodyWaterDrippingParticles.Stop(true);
      if (!GameServices.IsInstanceNull)
      {
        GameServices.Instance.GameVFXService.ReturnVFX(m_BodyWaterDrippingParticles);
      }

      m_BodyWaterDrippingParticles = null;
    }
  }

  protected void OnCharacterCustomizationAdded(CharacterCustomizationComponent characterCustomizationComponent)
  {
    // Ignored while inactive; customizations that cover neither TOP nor BOTTOM leave the dripping
    // on.
    if (m_IsActive)
    {
      // disable water dripping interactions over body if player put any clothing material
      if (characterCustomizationComponent.BodyParts.Contains(GameEnums.eCharacterCustomizationBodyParts.TOP)
        || characterCustomizationComponent.BodyParts.Contains(GameEnums.eCharacterCustomizationBodyParts.BOTTOM))
      {
        SetActive(false);
      }
    }
  }
}
