using UnityEngine;

/// <summary>
/// Attachable to any 2d object whose depth remains constant for the purpose of
/// scaling an object.  The object will be scaled according to the difference between
/// the default resolution (m_DefaultSize) and the screen resolution.
/// </summary>
public class RalvovikScaleToResolution : MonoBehaviour 
{
	public enum AnchorPos
	{
		NONE,
		LEFT,
		RIGHT,
		BOTTOM,
		TOP
	};

	public enum ScaleType
	{
		ALL,
		WIDTH_ONLY,
		HEIGHT_ONLY
	};

	/// <summary>
	/// Where should this object be anchored after scaling occurs?  When anchored to a non-center
	/// position, objects will be pushed to the edge of the screen, in addition to scaling.
	/// </summary>
	public AnchorPos m_Anchor = RalvovikScaleToResolution.AnchorPos.NONE;

	/// <summary>
	/// Which parameters should this object scale across?  Setting this to non-default lets you scale
	/// only in one dimension.
	/// </summary>
	public ScaleType m_ScaleType = RalvovikScaleToResolution.ScaleType.ALL;

	/// <summary>
	/// If the camera we are looking through is orthographic, we can use it to calculate scaling.
	/// </summary>
	public Camera m_CameraToUse = null;

	/// <summary>
	/// The default resolution that this object was designed for
	/// </summary>
	public Vector2 m_DefaultSize = new Vector2(1024, 768);

	float m_ScaleRatio = 1.0f;

	// Use this for initialization
	void Awake () 
	{
		// Example: default 1024x768 on a 1920x1080 screen gives xRatio 0.533 and yRatio 0.711, so
		// m_ScaleRatio is 1.333.
		float xRatio = m_DefaultSize.x / Screen.width;
		float yRatio = m_DefaultSize.y / Screen.height;

		// Larger over smaller keeps m_ScaleRatio at 1 or above, so objects only grow.
		if ( yRatio > xRatio )
			m_ScaleRatio = yRatio / xRatio;
		else
			m_ScaleRatio = xRatio / yRatio;

		float currWidth = Screen.width;
		float currHeight = Screen.height;

		if ( m_Anchor != AnchorPos.NONE )
		{
			// Without an orthographic camera, the push is measured against a size of 1.
			float cameraSize = 1.0f;
			if ( m_CameraToUse != null && m_CameraToUse.orthographic )
				cameraSize = m_CameraToUse.orthographicSize;

			Vector3 pushVector = Vector3.zero;

			switch( m_Anchor )
			{
			case AnchorPos.NONE:
			default:
				break;

			case AnchorPos.LEFT:
				// This reduces to (m_ScaleRatio - 1) * cameraSize; at 1.333 with orthographicSize
				// 5 the push is 1.667 units.
				pushVector.x = ((currWidth*m_ScaleRatio) - currWidth) / currWidth * cameraSize;
				break;
			case AnchorPos.RIGHT:
				pushVector.x = -((currWidth*m_ScaleRatio) - currWidth) / currWidth * cameraSize;
				break;
			case AnchorPos.BOTTOM:
				pushVector.y = ((currHeight*m_ScaleRatio) - currHeight) / currHeight * cameraSize;
				break;
			case AnchorPos.TOP:
				pushVector.y = -((currHeight*m_ScaleRatio) - currHeight) / currHeight * cameraSize;
				break;
			}

			// The push moves localPosition, so it is relative to the parent and accumulates with
			// any existing offset.
			transform.localPosition += pushVector;
		}

		// This runs once in Awake, so a later resolution change is not picked up; z is never
		// scaled.
		switch( m_ScaleType )
		{
		case ScaleType.ALL:
			transform.localScale = new Vector3(transform.localScale.x * m_ScaleRatio,
			                                  transform.localScale.y * m_ScaleRatio,
			                                  transform.localScale.z);
			break;
		case ScaleType.WIDTH_ONLY:
			transform.localScale = new Vector3(transform.localScale.x * m_ScaleRatio,
			                                   transform.localScale.y,
			                                   transform.localScale.z);
			break;
		case ScaleType.HEIGHT_ONLY:
			transform.localScale = new Vector3(transform.localScale.x,
			                                   transform.localScale.y * m_ScaleRatio,
			                                   transform.localScale.z);
			break;
		}
	}
}
