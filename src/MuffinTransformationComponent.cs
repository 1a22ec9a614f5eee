/*
 * Lets a muffin take a topping from an icing bag. It accepts a dragged object whose transformation
 * component allows DRAG_OVER or DROPPED_ON here. When an icing bag transforms it, the muffin plays
 * the bag's animation, copies the bag's outgoing parameters onto itself and plays an effect at its
 * visual container. All of this happens only if the muffin has a WhippedCreamColorComponent.
 */
using UnityEngine;

public class MuffinTransformationComponent : TransformationComponent
{
    #region Private Variables
    private WhippedCreamColorComponent m_WhippedCreamColourComponent;
    private const string ICING_BAG = "IcingBag";
    #endregion

    #region Initialization
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        // Looked up once; without this component no topping is ever applied.
        if (m_InteractiveObject != null)
        {
            m_WhippedCreamColourComponent = m_InteractiveObject.GetInteractiveComponent<WhippedCreamColorComponent>();
        }
    }
    #endregion

    /** Operations
     */
    public override bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject, bool ignoreReceivingItemStatus = false)
    {
        TransformationComponent targetTransformationComponent = interactiveObject.GetInteractiveComponent<TransformationComponent>();
        if (targetTransformationComponent != null)
        {
            // DRAG_OVER is tried before DROPPED_ON, and either one is enough.
            if (IsTransformationPossible(targetTransformationComponent, GameEnums.eActionType.DRAG_OVER) == true)
            {
                return true;
            }
            if (IsTransformationPossible(targetTransformationComponent, GameEnums.eActionType.DROPPED_ON) == true)
            {
                return true;
            }
        }
        return false;
    }

    public override void ProcessTransformation(TransformationComponent otherTransformationComponent,
                                                GameEnums.eActionType actionType,
                                                Transform outputAnchor = null)
    {

        // Before the hint has finished, a NONE action is not applied; it is stored in the
        // inherited cached fields and the call returns.
        if ((m_HintDone == false) && (actionType == GameEnums.eActionType.NONE))
        {
            m_CachedOtherTransformationComponent = otherTransformationComponent;
            m_CachedActionType = actionType;
            m_CachedOutputAnchor = outputAnchor;
            return;
        }

        // Any other object, or a muffin without the color component, falls through with no effect.
        if (otherTransformationComponent != null && m_WhippedCreamColourComponent != null && IsToppingWhippedCream(otherTransformationComponent.InteractiveObject))
        {
            otherTransformationComponent.TriggerTransformationAnimation(this, actionType, outputAnchor);
            m_InteractiveObject.SendCustomParameters(otherTransformationComponent.InteractiveObject.GetCustomParametersToPass());

            VisualBehaviourComponent visualBehaviourComponent = m_InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
            if (visualBehaviourComponent != null)
            {
                PlayGenericTransformationEffect(visualBehaviourComponent.VisualContainer);
            }
        }
    }

    private bool IsToppingWhippedCream(InteractiveObject targetObject)
    {
        // Matches on the object's name: any name containing IcingBag counts, compared
        // case-sensitively.
        return targetObject.name.Contains(ICING_BAG);
    }

}
