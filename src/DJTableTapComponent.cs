/*
 * On tap, runs the base tap handling and then, if a DJ table anchor is assigned, asks it to try a
 * solo.
 */
using UnityEngine;

public class DJTableTapComponent : BaseTapComponent
{
	[SerializeField] protected DJTableAnimationAnchorComponent m_DJInstrument;
	
	public override void OnTapped ()
	{
		base.OnTapped();
		if (this.m_DJInstrument != null)
		{
			this.m_DJInstrument.TryPlaySolo();
		}
		
		return;
	}
}
