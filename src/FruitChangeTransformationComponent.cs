/*
 * Accepts a transformation with any other object that carries the fruit attribute. When the
 * transformation completes, it lets the base class finish first and then plays the generic
 * transformation effect for the matching transformation data, if any is found.
 */
using UnityEngine;

public class FruitChangeTransformationComponent : TransformationComponent
{

    #region Static Methods
    #endregion

    #region Fields/Properties
    [HeaderAttribute("Fruit Change Properties")]
    [SerializeField]
    protected BaseTapComponent m_LiquidTapBaseComponent = null;
    [SerializeField]
    protected InteractiveObject m_LiquidTapInteractiveComponent = null;
    #endregion

    #region Main Methods
    /// <summary>
    /// Only the other object's attributes decide the result; the action type and the
    /// reflected-check flag do not change it.
    /// </summary>
    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
    {
        //Check if the other component is a fruit.
        if (InteractiveObjectHelper.HasAttribute(otherTransformationComponent.InteractiveObject, GameEnums.eAttributes.FRUIT))
        {
            return true;
        }

        return false;
    }

    protected override void CompleteProcessTransformation(TransformationAnimationData transformationAnimationData, bool isReflectedCall = false)
    {
        base.CompleteProcessTransformation(transformationAnimationData, isReflectedCall);

        TransformationData transformationData = GetTransformationData(transformationAnimationData, false, false);
        // When no transformation data matches, the completion ends after the base step and no
        // effect plays.
        if (transformationData != null)
        {
            TryPlayGenericTransformationEffect(transformationData, null);
        }
    }
    #endregion
}
