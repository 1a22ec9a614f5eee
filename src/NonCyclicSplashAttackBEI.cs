/*
 * Stops the event right after the base class ends a splash attack round.
 */
using UnityEngine;

public class NonCyclicSplashAttackBEI : SplashAttackEventInteraction {
	
	protected override void EndCurrentRound()
	{
		base.EndCurrentRound();
		StopEvent();
	}

}
