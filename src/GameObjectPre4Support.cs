using UnityEngine;

public static class GameObjectPre4Support
{
	/// <summary>
	/// Sets the object and every object under it active or inactive.
	/// </summary>
	public static void SetActiveRecursivelyPre4(GameObject gameObject, bool isActive)
	{
		foreach (Transform child in gameObject.transform)
			SetActiveRecursivelyPre4(child.gameObject, isActive);
		gameObject.SetActive(isActive);
	}
}
