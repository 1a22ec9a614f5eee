/*
 * Leaves stains where an object has rested. It spawns a surface stain prefab when the object is
 * picked up from or dropped onto a STAINABLE surface, or adds stains to a stain group on the
 * stackable it sat on. The move callbacks record the last surface or stackable touched and clear
 * the other, and OnDragBegin stains that record when stain-on-drag is set. m_IsEnabled acts as a
 * one-shot latch for surface stains: creating one clears it, and only OnDragEnd on an active
 * component sets it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class StainComponent : BaseInteractiveComponent
{
  protected const string SURFACE_STAIN_PREFAB_PATH = "Prefabs/Gameplay/Kitchen/Stains/";
  protected const float MINIMUM_SCALE_MULTIPLIER = 1.0f; // this is to make actual model bounds not exceed the surface bounds

  [SerializeField]
  [Header("StainComponent - Parameters")]
  protected Color32 m_Color;

  [SerializeField]
  protected bool m_CreateStainsOnSurface = true;

  [SerializeField]
  protected bool m_CreateStainsOnStainGroupStackables = true;

  [SerializeField]
  protected bool m_CreateStainsOnDrag = true;

  [SerializeField]
  protected bool m_CreateStainsOnDrop;

  /// <summary>
  /// m_IsActive switches all staining on or off; m_IsEnabled limits surface stains to one per drag.
  /// </summary>
  protected bool m_IsEnabled = true;
  protected bool m_IsActive = true;

  protected SurfaceComponent m_LastTouchedSurfaceComponent;
  protected StackableComponent m_LastTouchedStackableComponent;

  public bool IsEnabled
  {
    get { return m_IsEnabled; }
  }

  public bool IsActive
  {
    get { return m_IsActive; }
  }

  public override void OnDragEnd()
  {
    base.OnDragEnd();

    if (m_IsActive)
    {
      m_IsEnabled = true;
    }
  }

  public override void OnDragBegin()
  {
    if (m_IsActive && m_CreateStainsOnDrag)
    {
      if (m_LastTouchedSurfaceComponent != null && m_CreateStainsOnSurface)
      {
        CreateStainOnSurface(m_LastTouchedSurfaceComponent.transform, m_LastTouchedSurfaceComponent.InteractiveObject.Attributes);
        // Cleared so a later drag does not stain the same surface again without a new move onto
        // it.
        m_LastTouchedSurfaceComponent = null;
      }
      else if (m_LastTouchedStackableComponent != null && m_CreateStainsOnStainGroupStackables)
      {
        CreateStainOnAnchor(m_LastTouchedStackableComponent);
      }
    }

    base.OnDragBegin();
  }

  public override void OnMovedToSurface(SurfaceComponent surfaceComponent)
  {
    base.OnMovedToSurface(surfaceComponent);

    m_LastTouchedSurfaceComponent = surfaceComponent;
    m_LastTouchedStackableComponent = null;

    if (m_IsActive && m_CreateStainsOnDrop && m_LastTouchedSurfaceComponent != null && m_CreateStainsOnSurface)
    {
      CreateStainOnSurface(m_LastTouchedSurfaceComponent.transform, m_LastTouchedSurfaceComponent.InteractiveObject.Attributes);
    }
  }

  public override void MovedToStackableAnchor(StackableComponent stackableComponent)
  {
    base.MovedToStackableAnchor(stackableComponent);

    m_LastTouchedSurfaceComponent = null;
    m_LastTouchedStackableComponent = stackableComponent;

    if (m_IsActive && m_CreateStainsOnDrop && m_LastTouchedStackableComponent != null && m_CreateStainsOnStainGroupStackables)
    {
      CreateStainOnAnchor(m_LastTouchedStackableComponent);
    }
  }

  public virtual void SetActive(bool isActive)
  {
    m_IsActive = isActive;
  }

  protected virtual InteractiveObject CreateStainOnSurface(Transform anchorTransform, List<GameEnums.eAttributes> surfaceAttributes)
  {
    if (m_IsEnabled && surfaceAttributes.Contains(GameEnums.eAttributes.STAINABLE))
    {
      List<string> validStainList = GetValidStainList();
      // Random.Range with int bounds excludes the maximum, so any index from 0 to Count - 1 can be
      // chosen.
      string selectedStainName = validStainList[Random.Range(0, validStainList.Count)];

      InteractiveObject stain = HouseItemLoader.LoadInteractiveObject(selectedStainName, SURFACE_STAIN_PREFAB_PATH, false);

      SetStainParent(anchorTransform, stain);

      stain.Initialize();

      // paint the stain, coloration by renderer
      VisualBehaviourComponent stainVisualBehaviourComponent = stain.GetInteractiveComponent<VisualBehaviourComponent>();
      ApplicationServices.Instance.ColorationService.SetColor(stainVisualBehaviourComponent.MeshFilters, m_Color, false);

      // Clears the latch, so further surface stains wait for OnDragEnd.
      m_IsEnabled = false;

      return stain;
    }

    return null;
  }

  protected void CreateStainOnAnchor(StackableComponent stackableComponent)
  {
    if (stackableComponent != null)
    {
      StainGroupComponent stainGroupComponent = stackableComponent.InteractiveObject.GetInteractiveComponent<StainGroupComponent>();
      StackableComponent stainStackableComponent = InteractiveObject.GetInteractiveComponent<StackableComponent>();

      // Stains the group only when this object has a StackableComponent with no parent stackable.
      // The touched stackable is cleared only after a stain is added, so a failed attempt can be
      // retried on the next drag.
      bool isStainingObjectOnStainingGroupObject = stainStackableComponent != null && stainStackableComponent.ParentStackableComponent == null;

      if (stainGroupComponent != null && isStainingObjectOnStainingGroupObject)
      {
        stainGroupComponent.AddStains(m_Color);
        m_LastTouchedStackableComponent = null;
      }
    }
  }

  protected virtual void SetStainParent(Transform anchorTransform, InteractiveObject interactiveObject)
  {
    interactiveObject.transform.parent = anchorTransform;
    // Keeps this object's x and z and takes the anchor's height, so the stain lies under the
    // object at surface level.
    interactiveObject.transform.position = new Vector3(InteractiveObject.transform.position.x, anchorTransform.position.y, InteractiveObject.transform.position.z);

    // scale up the instantiated stain according to ratio between surface and stained object bounds
    interactiveObject.transform.localScale *= CalculateScaleMultiplier(InteractiveObject.Collider.bounds, interactiveObject.Collider.bounds);
  }

  protected virtual List<string> GetValidStainList()
  {
    return new List<string>()
    {
      "SurfaceStain1",
      "SurfaceStain2",
      "SurfaceStain3",
      "SurfaceStain4"
    };
  }

  protected float CalculateScaleMultiplier(Bounds stainingObjectBounds, Bounds stainBounds)
  {
    // Example: a 2 by 2 staining object and a 1 by 0.5 stain give ratios 0.5 and 0.25. The smaller
    // ratio, 0.25, yields a multiplier of 4, so the stain's narrower axis grows to the object's
    // width. A stain already larger than the object gives a ratio above 1, and the floor of 1
    // keeps it from shrinking.
    float xRatio = stainBounds.size.x / stainingObjectBounds.size.x;
    float zRatio = stainBounds.size.z / stainingObjectBounds.size.z;

    float ratio = xRatio < zRatio ? xRatio : zRatio;

    return Mathf.Max(1.0f / ratio, MINIMUM_SCALE_MULTIPLIER);
  }
}
