/*
 * Clears the color buffer to black before continuing to the targeted view.
 */
using UnityEngine;

public class CustomOBBDownloaderView : OBBDownloaderView
{
	protected override void ContinueToTargetedView()
	{
		GL.Clear(clearDepth: false, clearColor: true, Color.black);
		base.ContinueToTargetedView();
	}
}
