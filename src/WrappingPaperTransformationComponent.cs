/*
 * Wraps an acceptable object in wrapping paper and turns it into either a gift box or a bouquet.
 * IsInteractiveObjectAcceptable filters the targets, and ProcessGlobalTransformation then builds
 * the transformation data and calls CompleteGlobalProcessTransformation. That method branches on
 * the BOUQUET_COMPATIBLE attribute. The gift box path copies the target's save data into the box,
 * sizes and paints the box, adjusts its stack anchor, and destroys both the target and the paper.
 * The bouquet path keeps the target and stacks it onto the bouquet. Both paths share
 * m_CurrentSpawnedBoxObject with the visual helpers and the VFX step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class WrappingPaperTransformationComponent : GlobalTransformationComponent
{
    /// <summary>
    /// Box size thresholds in world units. Only the height is compared with TALL_MIN_HEIGHT, while
    /// LARGE and MEDIUM are compared with the largest dimension.
    /// </summary>
    private const float TALL_MIN_HEIGHT = 3f;
    private const float LARGE_MIN_HEIGHT = 2f;
    private const float MEDIUM_MIN_HEIGHT = 1f;

    private const string GIFT_BOX_PATH = "Prefabs/Gameplay/Common/GiftBox";
    private const string BOUQUET_PATH = "Prefabs/Gameplay/Gardening/BouquetVase/Bouquet";

    /// <summary>
    /// A target needs at least one of these size attributes to be accepted.
    /// </summary>
    private static readonly List<GameEnums.eAttributes> ACCEPTED_ATTRIBUTES = new List<GameEnums.eAttributes>()
    {
        GameEnums.eAttributes.VERY_SMALL,
        GameEnums.eAttributes.SMALL,
        GameEnums.eAttributes.MEDIUM,
        GameEnums.eAttributes.LARGE,
        GameEnums.eAttributes.VERY_LARGE
    };

    /// <summary>
    /// Any of these attributes rejects a target, even when it also carries an accepted size.
    /// </summary>
    private static readonly List<GameEnums.eAttributes> EXCLUDED_ATTRIBUTES = new List<GameEnums.eAttributes>()
    {
        GameEnums.eAttributes.GIFT_WRAPPING_PAPER,
        GameEnums.eAttributes.WRAPPING_PAPER_ROLLER,
        GameEnums.eAttributes.GIFT_BOX,
        GameEnums.eAttributes.CHARACTER,
        GameEnums.eAttributes.BUBBLE_MASK,
        GameEnums.eAttributes.CONTAINER_INCOMPATIBLE,
        GameEnums.eAttributes.OVEN,
        GameEnums.eAttributes.FOOD
    };

    private static readonly List<GameEnums.eVisualComponentShape> BOX_SHAPES = new List<GameEnums.eVisualComponentShape>()
    {
        GameEnums.eVisualComponentShape.SMALL_BOX,
        GameEnums.eVisualComponentShape.MEDIUM_BOX,
        GameEnums.eVisualComponentShape.LARGE_BOX,
        GameEnums.eVisualComponentShape.TALL_BOX,
    };

    /// <summary>
    /// Maps each box shape to its stack anchor type. Shapes without an entry leave the box's anchor
    /// unchanged in SetStackAnchor.
    /// </summary>
    private static readonly Dictionary<GameEnums.eVisualComponentShape, GameEnums.eStackableAnchorType> SHAPE_TO_ANCHOR_TYPE = new Dictionary<GameEnums.eVisualComponentShape, GameEnums.eStackableAnchorType>
    {
        { GameEnums.eVisualComponentShape.SMALL_BOX, GameEnums.eStackableAnchorType.SMALL_BOX },
        { GameEnums.eVisualComponentShape.MEDIUM_BOX, GameEnums.eStackableAnchorType.MEDIUM_BOX },
        { GameEnums.eVisualComponentShape.LARGE_BOX, GameEnums.eStackableAnchorType.LARGE_BOX },
        { GameEnums.eVisualComponentShape.TALL_BOX, GameEnums.eStackableAnchorType.TALL_BOX }
    };

    /// <summary>
    /// Targets whose current visual shape is in this list are never wrapped.
    /// </summary>
    private static readonly List<GameEnums.eVisualComponentShape> RESTRICTED_SHAPES = new List<GameEnums.eVisualComponentShape>()
    {
        GameEnums.eVisualComponentShape.HOOKED,
        GameEnums.eVisualComponentShape.CHRISTMAS_TREE,
        GameEnums.eVisualComponentShape.DINING_WINDOW,
        GameEnums.eVisualComponentShape.KITCHEN_WINDOW,
        GameEnums.eVisualComponentShape.LIVING_ROOM_WINDOW
    };

    /// <summary>
    /// Supplies the paper's color and texture, which are copied onto the spawned box or bouquet.
    /// </summary>
    protected PaintableComponent m_PaperPaintableComponent;

    /// <summary>
    /// Set by CreateGiftBox or CreateBouquet and read afterwards by the visual helpers and
    /// PlayTransformationVFX.
    /// </summary>
    private InteractiveObject m_CurrentSpawnedBoxObject;

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        m_PaperPaintableComponent = m_InteractiveObject.GetInteractiveComponent<PaintableComponent>();
    }

    /// <summary>
    /// The checks short-circuit in order: global ignore, burning, inside a closable container, the
    /// structural checks in IsObjectTransformable, and a customization item attached to a
    /// character. Only then are attributes tested.
    /// </summary>
    public override bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject, bool ignoreReceivingItemStatus = false)
    {
        if (m_IsIgnoringAllTransformation)
            return false;

        if (IsBurning(interactiveObject))
            return false;

        if (IsInClosableContainer(interactiveObject))
            return false;

        if (!IsObjectTransformable(interactiveObject))
            return false;

        CharacterCustomizationComponent characterCustomizationComponent = interactiveObject.GetInteractiveComponent<CharacterCustomizationComponent>();
        if (characterCustomizationComponent != null && characterCustomizationComponent.AttachedCharacterComponent != null)
            return false;

        // Exclusions run before acceptance, so an object with both SMALL and FOOD is rejected.
        for (int i = 0; i < EXCLUDED_ATTRIBUTES.Count; i++)
        {
            if (interactiveObject.Attributes.Contains(EXCLUDED_ATTRIBUTES[i]))
                return false;
        }

        for (int i = 0; i < ACCEPTED_ATTRIBUTES.Count; i++)
        {
            if (interactiveObject.Attributes.Contains(ACCEPTED_ATTRIBUTES[i]))
                return true;
        }

        return false;
    }

    public override void ProcessGlobalTransformation(InteractiveObject targetObject, GameEnums.eActionType actionType, Transform outputAnchor = null)
    {
        // Builds the transformation data for this target and completes the transformation in the
        // same call.
        TransformationData transformationData = GetTransformationData(targetObject, actionType, true);
        CompleteGlobalProcessTransformation(targetObject, transformationData);
    }

    public override void OnMovedToSurface(SurfaceComponent surface)
    {
        base.OnMovedToSurface(surface);

        AudioManager.Instance.TryPlay3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, gameObject.transform, "BDH_Xmas_WrappingPaperDown");
    }

    protected override void CompleteGlobalProcessTransformation(InteractiveObject targetObject, TransformationData transformationData)
    {
        // Bouquet-compatible targets become bouquets and keep existing; every other target is
        // wrapped in a gift box and destroyed.
        if (InteractiveObjectHelper.HasAttribute(targetObject, GameEnums.eAttributes.BOUQUET_COMPATIBLE))
            CreateBouquet(targetObject, transformationData);
        else
            CreateGiftBox(targetObject, transformationData);
    }

    protected override void TryDestroyOther(InteractiveObject targetObject, TransformationData data)
    {
        // Marked before the base destruction runs, so the wrapped object is not returned to the
        // winnable pool.
        targetObject.ReturnToWinnable = false;
        base.TryDestroyOther(targetObject, data);
    }

    private void CreateGiftBox(InteractiveObject targetObject, TransformationData transformationData)
    {
        m_CurrentSpawnedBoxObject = InstantiateResultObject(GIFT_BOX_PATH, targetObject.transform);

        m_CurrentSpawnedBoxObject.Initialize();
        // The target's save data is copied into the box before the target is destroyed later in
        // this method.
        SetItemPrefabSaveData(m_CurrentSpawnedBoxObject, targetObject);
        // UpdateBoxVisual sets the box shape, and SetStackAnchor reads that shape, so the two
        // calls must stay in this order.
        UpdateBoxVisual(targetObject);

        SetStackAnchor(m_CurrentSpawnedBoxObject);

        if (m_CurrentSpawnedBoxObject != null)
        {
            TransformationHelper.TryToPlaceCreatedObject(targetObject, m_CurrentSpawnedBoxObject);

            TryDestroyOther(targetObject, transformationData);
            TryDestroyItself(transformationData);

            if (m_OnTransformationComplete != null)
            {
                // The completion callback receives the new box and is cleared afterwards, so it
                // fires at most once per transformation.
                m_OnTransformationComplete(m_CurrentSpawnedBoxObject);
            }
            m_OnTransformationComplete = null;
        }

        PlayTransformationVFX();

        if (AudioManager.IsInstanceNull == false)
            AudioManager.Instance.Play3DSFXUnderTransform(m_CurrentSpawnedBoxObject.gameObject, AudioManager.eSfxType.SFX, m_CurrentSpawnedBoxObject.transform, "BDH_Xmas_GiftWrap");
    }

    private void CreateBouquet(InteractiveObject targetObject, TransformationData transformationData)
    {
        m_CurrentSpawnedBoxObject = InstantiateResultObject(BOUQUET_PATH, targetObject.transform);

        m_CurrentSpawnedBoxObject.Initialize();

        if (m_CurrentSpawnedBoxObject != null)
        {
            TransformationHelper.TryToPlaceCreatedObject(targetObject, m_CurrentSpawnedBoxObject);
            // Unlike the gift box path, only the paper is destroyed here; the target survives and
            // is stacked onto the bouquet.
            TryDestroyItself(transformationData);
            UpdateBouquetVisual(targetObject);
            StackFlowerVisualOnBouquet(targetObject);

            AudioManager.Instance.PlaySFX("BDH_Garden_Bouquet");

            if (m_OnTransformationComplete != null)
            {
                m_OnTransformationComplete(m_CurrentSpawnedBoxObject);
            }
            m_OnTransformationComplete = null;
        }

        PlayTransformationVFX();
    }

    private void UpdateBoxVisual(InteractiveObject targetObject)
    {
        if (m_CurrentSpawnedBoxObject != null)
        {
            ShapedVisualBehaviourComponent shapedVisualBehaviourComponent = m_CurrentSpawnedBoxObject.GetInteractiveComponent<ShapedVisualBehaviourComponent>();
            if (shapedVisualBehaviourComponent != null)
            {
                GameEnums.eVisualComponentShape boxSize = GetCorrectBoxSize(targetObject);
                shapedVisualBehaviourComponent.SetVisualShape(boxSize);
            }

            PaintableComponent paintableComponent = m_CurrentSpawnedBoxObject.GetInteractiveComponent<PaintableComponent>();
            if (paintableComponent != null && m_PaperPaintableComponent != null)
            {
                paintableComponent.SetPaintingElements(m_PaperPaintableComponent.CurrentColor, m_PaperPaintableComponent.CurrentTexture);
            }
        }
    }

    private void UpdateBouquetVisual(InteractiveObject targetObject)
    {
        if (m_CurrentSpawnedBoxObject != null)
        {
            PaintableComponent paintableComponent = m_CurrentSpawnedBoxObject.GetInteractiveComponent<PaintableComponent>();
            if (paintableComponent != null && m_PaperPaintableComponent != null)
            {
                paintableComponent.SetPaintingElements(m_PaperPaintableComponent.CurrentColor, m_PaperPaintableComponent.CurrentTexture);
            }

            ShapedVisualBehaviourComponent shapedVisualBehaviour = targetObject.GetInteractiveComponent<ShapedVisualBehaviourComponent>();
            if (shapedVisualBehaviour != null)
            {
                // The target's shape is switched to DRAGGED before it is stacked onto the bouquet.
                shapedVisualBehaviour.SetVisualShape(GameEnums.eVisualComponentShape.DRAGGED);
            }
        }
    }

    private void StackFlowerVisualOnBouquet(InteractiveObject targetObject)
    {
        if (m_CurrentSpawnedBoxObject != null)
        {
            BaseInterfaceAnchorGroupStackableComponent baseInterfaceAnchorGroupStackableComponent = m_CurrentSpawnedBoxObject.GetInteractiveComponent<BaseInterfaceAnchorGroupStackableComponent>();
            if (baseInterfaceAnchorGroupStackableComponent != null)
            {
                StackableComponent stackableComponent = targetObject.GetInteractiveComponent<StackableComponent>();
                if (stackableComponent != null)
                {
                    // Parents the target's stackable component as a child of the bouquet's
                    // interface anchor group.
                    baseInterfaceAnchorGroupStackableComponent.StackChild(stackableComponent);
                }
            }
        }
    }

    private GameEnums.eVisualComponentShape GetCorrectBoxSize(InteractiveObject targetObject)
    {
        VisualBehaviourComponent visualBehaviourComponent = targetObject.GetInteractiveComponent<VisualBehaviourComponent>();
        // Bounds include the current scale. For example, a size of 1.5 x 3.2 x 0.5 gives TALL_BOX
        // because its height is at least 3.
        Bounds bounds = visualBehaviourComponent.InitialBoundsData.GetBounds(updateScale: true);

        if (bounds.size.y >= TALL_MIN_HEIGHT)
            return GameEnums.eVisualComponentShape.TALL_BOX;

        // For example, 2.5 x 1 x 1 has a maximum of 2.5 and gives LARGE_BOX, 1.2 x 0.8 x 0.4 gives
        // MEDIUM_BOX, and a maximum below 1 gives SMALL_BOX.
        float maxSize = Mathf.Max(bounds.size.x, bounds.size.y, bounds.size.z);
        if (maxSize >= LARGE_MIN_HEIGHT)
            return GameEnums.eVisualComponentShape.LARGE_BOX;

        if (maxSize >= MEDIUM_MIN_HEIGHT)
            return GameEnums.eVisualComponentShape.MEDIUM_BOX;

        return GameEnums.eVisualComponentShape.SMALL_BOX;
    }

    private void SetItemPrefabSaveData(InteractiveObject container, InteractiveObject targetObject)
    {
        ContainerDataComponent containerDataComponent = container.GetInteractiveComponent<ContainerDataComponent>();
        if (containerDataComponent != null)
        {
            // Lets the box's container component take its save data from the target object.
            containerDataComponent.GetSaveDataFromObject(targetObject);
        }
    }

    private void SetStackAnchor(InteractiveObject container)
    {
        AdjustableAnchorStackableComponent adjustableAnchorStackableComponent = container.GetInteractiveComponent<AdjustableAnchorStackableComponent>();
        ShapedVisualBehaviourComponent shapedVisualBehaviourComponent = container.GetInteractiveComponent<ShapedVisualBehaviourComponent>();

        // The anchor is adjusted only when the box has both components and its current shape has
        // an entry in SHAPE_TO_ANCHOR_TYPE.
        if (adjustableAnchorStackableComponent != null && shapedVisualBehaviourComponent != null && SHAPE_TO_ANCHOR_TYPE.ContainsKey(shapedVisualBehaviourComponent.CurrentVisualComponentShape))
        {
            GameEnums.eStackableAnchorType stackableAnchorType = SHAPE_TO_ANCHOR_TYPE[shapedVisualBehaviourComponent.CurrentVisualComponentShape];
            adjustableAnchorStackableComponent.AdjustAnchorForThisVisualShapeType(stackableAnchorType);
        }
    }

    private bool IsStackedObject(InteractiveObject targetObject)
    {
        StackableComponent stackableComponent = targetObject.GetInteractiveComponent<StackableComponent>();
        if (stackableComponent != null)
        {
            // An object that is part of a stack, either as a parent with children or as a child,
            // is not wrapped.
            if (stackableComponent.ChildStackableComponents.Count > 0 || stackableComponent.ParentStackableComponent != null)
            {
                return true;
            }
        }

        return false;
    }

    private bool IsUsedByACharacter(InteractiveObject targetObject)
    {
        CharacterAnimationAnchorComponent characterAnimationAnchorComponent = targetObject.GetInteractiveComponent<CharacterAnimationAnchorComponent>();
        if (characterAnimationAnchorComponent != null && characterAnimationAnchorComponent.Character != null)
        {
            return true;
        }

        return false;
    }

    private bool IsOnWall(InteractiveObject targetObject)
    {
        // True only when the object is anchored to a wall surface.
        bool isOnWall = targetObject.SurfaceAnchor != null && targetObject.SurfaceAnchor is WallSurfaceComponent;
        return isOnWall;
    }

    private bool IsCurrentlyTransforming(InteractiveObject targetObject)
    {
        TransformationComponent transformationComponent = targetObject.GetInteractiveComponent<TransformationComponent>();
        if (transformationComponent != null && transformationComponent.IsCurrentlyTransforming)
        {
            return true;
        }

        return false;
    }

    private bool IsRestrictredShape(InteractiveObject targetObject)
    {
        ShapedVisualBehaviourComponent shapedVisualBehaviourComponent = targetObject.GetInteractiveComponent<ShapedVisualBehaviourComponent>();
        if (shapedVisualBehaviourComponent != null && RESTRICTED_SHAPES.Contains(shapedVisualBehaviourComponent.CurrentVisualComponentShape))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Any single true check blocks wrapping. The checks are stacked, wall-mounted, in use by a
    /// character, already transforming, and a restricted shape.
    /// </summary>
    private bool IsObjectTransformable(InteractiveObject targetObject)
    {
        if (IsStackedObject(targetObject))
            return false;

        if (IsOnWall(targetObject))
            return false;

        if (IsUsedByACharacter(targetObject))
            return false;

        if (IsCurrentlyTransforming(targetObject))
            return false;

        if (IsRestrictredShape(targetObject))
            return false;

        return true;
    }

    private void PlayTransformationVFX()
    {
        if (m_CurrentSpawnedBoxObject != null)
        {
            VisualBehaviourComponent visualBehaviourComponent = m_CurrentSpawnedBoxObject.GetInteractiveComponent<VisualBehaviourComponent>();
            if (visualBehaviourComponent != null)
            {
                // Raises the spawned object by half its scaled height before playing the effect,
                // so a box 1.0 tall moves up 0.5. This moves the object itself, not only the
                // effect.
                Vector3 pivotToBottomVector = new Vector3(0, visualBehaviourComponent.InitialBoundsData.GetBounds(updateScale: true).size.y / 2, 0);
                Transform visualContainer = m_CurrentSpawnedBoxObject.transform;
                visualContainer.position += pivotToBottomVector;

                PlayGenericTransformationEffect(visualContainer);
            }
        }
    }
}
