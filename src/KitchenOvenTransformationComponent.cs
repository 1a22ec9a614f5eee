/*
 * Drives the oven's drop hint. While an item is dragged over the oven, an empty closed oven opens
 * itself, and if the item can be cooked here the slide door is highlighted. When the door is still
 * opening, the highlight waits for its m_OnOpened event. m_ShouldPlayHint lets a stop that arrives
 * first cancel that delayed highlight.
 */
using UnityEngine;

public class KitchenOvenTransformationComponent : ContainerTransformationComponent
{
    protected bool m_ShouldPlayHint = false;

    public override void PlayDropppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
    {
        TapRotateOpenComponent rotateToOpen = InteractiveObject.GetInteractiveComponent<TapRotateOpenComponent>();
        TapSlideOpenComponent slideOpen = InteractiveObject.GetInteractiveComponent<TapSlideOpenComponent>();
        StackableComponent stackable = InteractiveObject.GetInteractiveComponent<StackableComponent>();

        // Only an empty oven that has all three components opens itself, and only from CLOSED or
        // CLOSING, so a door that is open or opening is not tapped again.
        if (stackable != null && slideOpen != null && stackable.ChildStackableComponents.Count == 0 && rotateToOpen != null)
        {
            if (rotateToOpen.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.CLOSED || rotateToOpen.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.CLOSING)
            {
                rotateToOpen.OnTapped();
                slideOpen.OnTapped();
            }
        }

        if (slideOpen != null && IsTransformationPossible(draggingTransformationComponent, GameEnums.eActionType.COOKING, false) == true)
        {
            m_ShouldPlayHint = true;
            if (slideOpen.OpenComponentState == BaseTapOpenComponent.eOpenComponentState.OPENED)
            {
                GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(true, slideOpen.InteractiveObject, InteractiveObjectHighlight.eHighlightType.TRANSFORMATION,true);
            }
            else
            {
                // Deferred until the door reports open; OnOvenDoorOpened removes this handler
                // itself.
                slideOpen.m_OnOpened += OnOvenDoorOpened;
            }
        }
    }
    public override void StopDroppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
    {
        // Cleared before the highlight is removed, so a door that opens afterwards does not
        // highlight again.
        m_ShouldPlayHint = false;
        TapSlideOpenComponent slideOpen = InteractiveObject.GetInteractiveComponent<TapSlideOpenComponent>();
        if (slideOpen != null)
        {
            GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(false, slideOpen.InteractiveObject, InteractiveObjectHighlight.eHighlightType.DEFAULT,true);
        }
    }
    protected void OnOvenDoorOpened()
    {
     TapSlideOpenComponent slideOpen = InteractiveObject.GetInteractiveComponent<TapSlideOpenComponent>();
     // Unsubscribes first, so each subscription fires at most once.
     slideOpen.m_OnOpened -= OnOvenDoorOpened;
     if (m_ShouldPlayHint)
     {
         GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(true, slideOpen.InteractiveObject, InteractiveObjectHighlight.eHighlightType.TRANSFORMATION,true);
     }
    }
}
