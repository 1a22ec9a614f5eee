/*
 * Stops the whole event as soon as the base class finishes ending a conversation round.
 */
using UnityEngine;

public class NonCyclicGroupConversationBEI : GroupConversationEventInteraction {
	
	protected override void EndCurrentConversationRound(float betweenRoundsWaitTime = 15.0f)
	{
		base.EndCurrentConversationRound(betweenRoundsWaitTime);
		StopEvent();
	}
	
}
