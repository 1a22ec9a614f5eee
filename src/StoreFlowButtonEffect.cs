/*
 * Sets the flow action to the single-pack store before the base release handling runs.
 */
using TelraTia.LandanoUI;

public class StoreFlowButtonEffect : FlowButtonEffect
{
	protected override void OnButtonReleased(IBUIButton button)
	{
		UpdateFlowAction();
		base.OnButtonReleased(button);
	}

	private void UpdateFlowAction()
	{
		Action = "GO_TO_SINGLE_PACK_STORE";
	}
}
