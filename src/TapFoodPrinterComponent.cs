/// <summary>
/// On tap, tells the food printer context to switch to the configured state. It then plays a print
/// sound if that state's id is "BEGIN", or a generic button sound if it is "IDLE"; any other id
/// plays no sound. The notification is always sent before the id is checked.
/// </summary>
public class TapFoodPrinterComponent : BaseTapActivityButtonComponent
{
	#region Fields

	[UnityEngine.Header("Food Printer TC - Components")]
	[UnityEngine.SerializeField]
	protected FoodPrinterContext m_FoodPrinterContext;

	[UnityEngine.SerializeField]
	protected ProcessorBaseState m_ProcessorStateToNotify;

	#endregion

	#region Const

	private readonly string BEGIN_KEY = "BEGIN";
	private readonly string IDLE_KEY = "IDLE";

	#endregion

	#region Inherited

	public override void OnTapped()
	{
		base.OnTapped();
		m_FoodPrinterContext.NotifyState(m_ProcessorStateToNotify);

		if (m_ProcessorStateToNotify.StateId == BEGIN_KEY)
		{
			AudioManager.Instance.TryPlay3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_FI_PrintFood");
		}
		else if (m_ProcessorStateToNotify.StateId == IDLE_KEY)
		{
			AudioManager.Instance.TryPlay3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_UI_GenericButton");
		}
}
	#endregion
}
