/*
 * Adds a CleanUp extension that unregisters a touchable component, but only while a TouchManager
 * instance exists.
 */
using UnityEngine;

public static class TouchableComponentExtensions
{
	public static void CleanUp(this TouchableComponent touchableComponent)
	{
		if (touchableComponent != null && !SingletonComponent<TouchManager>.IsInstanceNull)
		{
			touchableComponent.UnregisterTouchComponent();
			touchableComponent = null;
		}
	}
}
