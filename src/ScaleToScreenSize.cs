using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Grows listed objects once at startup so they fill a screen larger than the target's scale
/// implies.
/// </summary>
public class ScaleToScreenSize : MonoBehaviour {
	[Serializable]
	public class ResizeObject
	{
		public Transform Object;
		public eAxis Axis;
	}

	public enum eAxis
	{
		X_AND_Y,
		X_ONLY,
		Y_ONLY
	}

	#region Serialized Variables
	[SerializeField] private Transform m_TargetScaleObject; //scale to follow
	[SerializeField] private List<ResizeObject> m_ObjectsToScale;
	#endregion

	#region Component Methods
	void Awake()
	{
		//we will have one target Object that will be set in the inspector
		//then we have our Objects to scale list full of resize Objects with enum specifying which axis to scale on
		//everything else is just math of the ratios to scale according to screen size
		
		//most of these are floats for precision

		Vector3 targetObjectScale = m_TargetScaleObject.localScale;
		// Screen pixels per unit of target scale; for a 1920x1080 screen and scale (2, 1), width
		// gives 960 and height 1080.
		float targetObjectWidth = Screen.width / targetObjectScale.x;
		float targetObjectHeight = Screen.height / targetObjectScale.y;

		// The smaller ratio is used on both axes so X_AND_Y objects keep their proportions.
		float minimumAspectRatio = Mathf.Min (targetObjectWidth, targetObjectHeight);
		for (int i = 0; i < m_ObjectsToScale.Count; i++) 
		{
			ResizeObject r = m_ObjectsToScale[i];
			Vector3 objectScale = r.Object.localScale;

			if (r.Axis == eAxis.X_ONLY || r.Axis == eAxis.X_AND_Y)
			{
				// Clamping to the current scale as the lower bound means objects only grow, never
				// shrink, even if the ratio is below 1.
				float scaleX = Mathf.Clamp(objectScale.x * minimumAspectRatio, objectScale.x, float.MaxValue);
				objectScale.x = scaleX;
			}

			if (r.Axis == eAxis.Y_ONLY || r.Axis == eAxis.X_AND_Y)
			{
				float scaleY = Mathf.Clamp(objectScale.y * minimumAspectRatio, objectScale.y, float.MaxValue);
				objectScale.y = scaleY;
			}

			r.Object.localScale = objectScale;
		}
	}
	#endregion
}
