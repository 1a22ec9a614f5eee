/*
 * Picks the notifier class for an interactive component by testing its runtime type against a
 * fixed sequence of component types. Every notifier created here is handed the factory's
 * m_NotifyCallback, so each notification reaches the same callback whichever notifier class is
 * chosen. A null component gets a NoComponentNotifier. Any other unmatched component gets the
 * default BaseBDHComponentNotifier.
 */
using System;
using UnityEngine;

public class BDHComponentNotifierFactory : BaseComponentNotifierFactory
{
	public override BaseComponentNotifier CreateNotifier(BaseInteractiveComponent interactiveComponent)
	{
		// The checks run top to bottom and the first successful cast returns. A component that
		// matches several of these types gets the notifier of the earliest match, so reordering
		// the blocks can change which notifier a component receives.
		var transComponent = interactiveComponent as TransformationComponent;
		if (transComponent != null) {
			var componentNotifier = new TransformationComponentNotifier(transComponent, m_NotifyCallback);
			return componentNotifier;
		}

		var surfaceComponent = interactiveComponent as SurfaceComponent;
		if (surfaceComponent != null) {
			var componentNotifier = new SurfaceComponentNotifier(surfaceComponent, m_NotifyCallback);
			return componentNotifier;
		}

		var tapComponent = interactiveComponent as BaseTapComponent;
		if (tapComponent != null) {
			var componentNotifier = new TapComponentNotifier(tapComponent, m_NotifyCallback);
			return componentNotifier;
		}

		var animAnchorComponent = interactiveComponent as CharacterAnimationAnchorComponent;
		if (animAnchorComponent != null) {
			var componentNotifier = new AnimationAnchorComponentNotifier(animAnchorComponent, m_NotifyCallback);
			return componentNotifier;
		}

		var charComponent = interactiveComponent as CharacterComponent;
		if (charComponent != null) {
			var componentNotifier = new CharacterComponentNotifier(charComponent, m_NotifyCallback);
			return componentNotifier;
		}

		var furnitureComponent = interactiveComponent as FurnitureComponent;
		if (furnitureComponent != null) {
			var componentNotifier = new FurnitureComponentNotifier(furnitureComponent, m_NotifyCallback);
			return componentNotifier;
		}

		var stackableComponent = interactiveComponent as StackableComponent;
		if (stackableComponent != null) {
			var componentNotifier = new StackableComponentNotifier(stackableComponent, m_NotifyCallback);
			return componentNotifier;
		}

		var burningComponent = interactiveComponent as BurningComponent;
		if (burningComponent != null) {
			var componentNotifier = new BurningComponentNotifier(burningComponent, m_NotifyCallback);
			return componentNotifier;
		}

		var paintableComponent = interactiveComponent as PaintableComponent;
		if (paintableComponent != null) {
			var componentNotifier = new PaintableComponentNotifier(paintableComponent, m_NotifyCallback);
			return componentNotifier;
		}

		// Every `as` cast above yields null for a null argument, so a null component passes
		// through all the type checks and ends up here.
		if (interactiveComponent == null) {
			//Object is gonna be destroyed.  Just return a dummy
			var componentNotifier = new NoComponentNotifier(m_NotifyCallback);
			return componentNotifier;
		}

		//Otherwise, create default type (listed last since all listed above inherit from it
		var defaultNotifier = new BaseBDHComponentNotifier(interactiveComponent, m_NotifyCallback);
		return defaultNotifier;
	}
}
