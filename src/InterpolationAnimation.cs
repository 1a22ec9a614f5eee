using UnityEngine;

public static class InterpolationAnimation
{
	public enum EaseInOutType { Linear }

	/// <summary>
	/// Value between from and to at progress t (0 to 1, clamped) along the ease.
	/// </summary>
	public static float GetInterpolationRatio(float from, float to, float t, EaseInOutType easeType)
	{
		return Mathf.Lerp(from, to, Mathf.Clamp01(t));
	}
}
