/*
 * Builds a GUILayout label showing whether the subscription is active.
 */
using UnityEngine;
using GardeTro;

public class TempStoreButtons : MonoBehaviour {

	private void DrawInfo()
	{
		GUILayout.Label("Subscription Active: " + SubscriptionManager.Instance.IsSubscriptionActive);
	}
}
