/*
 * Adapts the stove-top processor to a grill burner. Overcooking and the steak sizzle sound start
 * only while the burner's IsOn flag is set. The generic cooking sizzle is replaced by a grill
 * sound keyed "SteakGrillSFX", and processing is skipped when a stacked item's name is in
 * COOKING_CONTAINER. Stack changes are forwarded through m_OnStackableStatusChanged, which
 * BBQStovesController subscribes to so it can refresh the burners and the particle area.
 */
using System.Collections.Generic;
using UnityEngine;

public class BBQStoveTopProcessorContext : StoveTopProcessorContext
{
  /// <summary>
  /// Matched against each stacked item's CachedFormattedName; any match makes TryBeginProcess
  /// return without starting the base process.
  /// </summary>
  private static readonly List<string> COOKING_CONTAINER = new List<string>()
  {
    "CookingPan",
    "Saucepan",
    "SquareCookingPan",
  };

  [SerializeField]
  protected MeshFilter m_ParticleMesh;

  public MeshFilter ParticleAreaMesh
  {
    get { return m_ParticleMesh; }
  }

  protected override void OnDestroy()
  {
    base.OnDestroy();
    m_ParticleMesh = null;
  }

  public bool CanPlayEffect()
  {
    if (!ContainerTransformationComponent.AcceptedItemOnTop())
    {
      return false;
    }

    // Needs an accepted top and at least one child with the FOOD attribute; with no children the
    // result is false.
    List<StackableComponent> stackables = m_StackableComponent.GetAllChildrenStackable(false);
    for (int i = 0; i < stackables.Count; i++)
    {
      if (stackables[i].InteractiveObject.Attributes.Contains(GameEnums.eAttributes.FOOD))
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Left empty so the base cooking sizzle never plays; the grill sound comes from
  /// TryPlaySizzleEffect instead.
  /// </summary>
  public override void PlayCookingSizzleEffect(float customHeight = -1)
  {
  }

  public override void StopCookingSizzleEffect()
  {
    AudioManager.Instance.StopLooping3DSFX("SteakGrillSFX", this.gameObject);
  }

  public override void TryStartOvercooking()
  {
    BBQBurnerContainerTransformationComponent container = ContainerTransformationComponent as BBQBurnerContainerTransformationComponent;

    if (container.IsOn)
    {
      base.TryStartOvercooking();
    }
  }

  public override void TryPlaySizzleEffect()
  {
    BBQBurnerContainerTransformationComponent container = ContainerTransformationComponent as BBQBurnerContainerTransformationComponent;

    //BBQStovesController throws exception on start frame
    if (container != null && container.IsOn)
    {
      AudioManager.Instance.TryPlay3DLoopingSFXUnderTransform(this.gameObject, AudioManager.eSfxType.SFX,
                                                              this.transform, "BDH_FI_SteakCook_START", "BDH_FI_SteakCook_LOOP",
                                                              "BDH_FI_SteakCook_END",
                                                              "SteakGrillSFX", null);
    }
  }

  public override void TryBeginProcess()
  {
    List<StackableComponent> stackables = m_StackableComponent.GetAllChildrenStackable(false);
    for (int i = 0; i < stackables.Count; i++)
    {
      if (COOKING_CONTAINER.Contains(stackables[i].InteractiveObject.CachedFormattedName))
      {
        return;
      }
    }

    base.TryBeginProcess();
  }

  protected override void OnStackableStatusChanged()
  {
    base.OnStackableStatusChanged();

    // Fired after the base handling has run; BBQStovesController uses it to rerun its refresh.
    if (m_OnStackableStatusChanged != null)
    {
      m_OnStackableStatusChanged();
    }
  }

  public System.Action m_OnStackableStatusChanged;
}
