/*
 * When an object is dragged over the dishwasher, taps both its rotate and slide open components,
 * but only if both exist, the rotating one is closed or closing, and the dishwasher context is not
 * full; cleaning on drop is inherited from TransformationCleaningComponent.
 */
using UnityEngine;

public class DishwasherTransformationComponent : TransformationCleaningComponent
{
    [SerializeField]
    protected DishwasherContainerTransformationProcessorContext m_DishwasherContext;

    public override void PlayDropppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
    {
        TapRotateOpenComponent tapRotateComponent = InteractiveObject.GetInteractiveComponent<TapRotateOpenComponent>();
        TapSlideOpenComponent tapSlideComponent = InteractiveObject.GetInteractiveComponent<TapSlideOpenComponent>();

        if ((tapRotateComponent != null) && (tapSlideComponent != null))
        {
            if (tapRotateComponent.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.CLOSED ||
                tapRotateComponent.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.CLOSING)
            {
                if (m_DishwasherContext.IsFull() == false)
                {
                    tapRotateComponent.OnTapped();
                    tapSlideComponent.OnTapped();
                }
            }
        }
    }
}
