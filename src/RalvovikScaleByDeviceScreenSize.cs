/*
 * Scales and offsets this transform once, from Awake or, when m_ApplyOnAwake is off, from Start.
 * If any aspect-ratio entry equals the current screen ratio exactly, the aspect-ratio table is
 * used. Otherwise the screen-size table is used, with a separate path for very tall screens. The
 * chosen entry multiplies the local scale, either uniformly on x and y or per axis, and adds its
 * offset to the local position, so the result builds on whatever the transform held before.
 */
using UnityEngine;

public class RalvovikScaleByDeviceScreenSize : MonoBehaviour {
	#region Classes
	[System.Serializable]
	protected class RalvovikScaleByDeviceScreenSizeData {
		[Tooltip("The name for this screen size (optional).")]
		public string m_Name;

		[Tooltip("The size is in inches, based on the screen DPI.")]
		public float m_ScreenSizeLowerThan;

		/// <summary>
		/// This uniform ratio is applied to x and y only; z is kept.
		/// </summary>
		[Tooltip("The local scale will be multiplied by this scale.")]
		public float m_ScaleRatio;

		/// <summary>
		/// Selects the per-axis ratio, which also scales z.
		/// </summary>
		[Tooltip("Use vector scale instead of float scale.")]
		public bool m_UseThreeVectorScale;

		[Tooltip("The local scale will be multiplied by this vector.")]
		public Vector3 m_ThreeVectorScaleRatio;

		[Tooltip("The local offset will be moved by this value.")]
		public Vector3 m_LocalOffset;
	}

	[System.Serializable]
	protected class RalvovikScaleByDeviceAspectRatioData {
		[Tooltip("The name for this aspect ratio (optional).")]
		public string m_Name;

		[Tooltip("The aspect ratio.")]
		public GameEnums.eScreenRatio m_AspectRatio;

		[Tooltip("The local scale will be multiplied by this scale.")]
		public float m_ScaleRatio;

		[Tooltip("Use vector scale instead of float scale.")]
		public bool m_UseThreeVectorScale;

		[Tooltip("The local scale will be multiplied by this vector.")]
		public Vector3 m_ThreeVectorScaleRatio;

		[Tooltip("The local offset will be moved by this value.")]
		public Vector3 m_LocalOffset;
	}
	#endregion

	#region Parameters
	[SerializeField]
	protected bool m_ApplyOnAwake = true;

	[SerializeField]
	protected RalvovikScaleByDeviceAspectRatioData[] m_AspectRatioData;

	[SerializeField]
	protected RalvovikScaleByDeviceScreenSizeData[] m_ScreenSizeData;

	private const string IPHONE_X_DATA_NAME = "iPhoneX";
	#endregion

	#region Monobehaviour
	protected void Awake() {
		if (m_ApplyOnAwake) {
			if (AspectRatioExceptionCheck()) {
				UpdateScaleWithAspectRatio();
			} else {
				UpdateScaleWithScreenSize();
			}
		}
	}
	#endregion

	#region Methods
	protected void Start() {
		if (!m_ApplyOnAwake) {
			if (AspectRatioExceptionCheck()) {
				UpdateScaleWithAspectRatio();
			} else {
				UpdateScaleWithScreenSize();
			}
		}
	}

	/// <summary>
	/// Checks the screen size and modify the scale based on settings.
	/// </summary>
	protected virtual void UpdateScaleWithScreenSize() {
		float deviceScreenSize = HardwareManager.Instance.GetDeviceScreenSize();

		if (m_ScreenSizeData.Length > 0) {
			float newScale = 1.0f;
			Vector3 newOffSet = Vector3.zero;

			/// Check for aspect ratio first.
			if (HardwareManager.Instance.ScreenRatio >= 2.1f) {
				for (int i = 0; i < m_ScreenSizeData.Length; i++) {
					if (m_ScreenSizeData[i].m_Name == IPHONE_X_DATA_NAME) {
						if (m_ScreenSizeData[i].m_UseThreeVectorScale) {
							ApplyChanges(m_ScreenSizeData[i].m_ThreeVectorScaleRatio, m_ScreenSizeData[i].m_LocalOffset);
						} else {
							ApplyChanges(m_ScreenSizeData[i].m_ScaleRatio, m_ScreenSizeData[i].m_LocalOffset);
						}

						break;
					}
				}
			} else {
				/// Screen sizes are arranged from smallest to largest.
				for (int i = 0; i < m_ScreenSizeData.Length; i++) {
					// The first entry whose threshold exceeds the device size wins. With
					// thresholds of 5, 7 and 10 inches, a 6.2-inch device uses the 7 entry and a
					// 12-inch device matches none.
					if (deviceScreenSize < m_ScreenSizeData[i].m_ScreenSizeLowerThan) {
						/// Use the apply changes method that this screen uses, otherwise we get NaNs being created as a result
						/// of this function being dependant on local scale to work.
						if (m_ScreenSizeData[i].m_UseThreeVectorScale) {
							ApplyChanges(m_ScreenSizeData[i].m_ThreeVectorScaleRatio, m_ScreenSizeData[i].m_LocalOffset);
						} else {
							ApplyChanges(m_ScreenSizeData[i].m_ScaleRatio, m_ScreenSizeData[i].m_LocalOffset);
						}

						break;
					}
				}
			}

			// A ratio of 1 and a zero offset leave the transform as it is.
			ApplyChanges(newScale, newOffSet);
		}
	}

	/// <summary>
	/// Checks the aspect ratio and modify the scale based on settings.
	/// </summary>
	protected virtual void UpdateScaleWithAspectRatio() {
		GameEnums.eScreenRatio currentAspectRatio = GenericFunctions.ScreenRatio;

		// The remap from ratio_16_9 to iPhone_16_9 happens only in this lookup;
		// AspectRatioExceptionCheck compares the unmapped value.
		if (currentAspectRatio == GameEnums.eScreenRatio.ratio_16_9) {
			currentAspectRatio = GameEnums.eScreenRatio.iPhone_16_9;
		}

		if (m_AspectRatioData.Length > 0) {
			for (int i = 0; i < m_AspectRatioData.Length; i++) {
				if (currentAspectRatio == m_AspectRatioData[i].m_AspectRatio) {
					if (m_AspectRatioData[i].m_UseThreeVectorScale) {
						ApplyChanges(m_AspectRatioData[i].m_ThreeVectorScaleRatio, m_AspectRatioData[i].m_LocalOffset);
					} else {
						ApplyChanges(m_AspectRatioData[i].m_ScaleRatio, m_AspectRatioData[i].m_LocalOffset);
					}

					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns true when an entry names the current ratio exactly; a null or empty table gives
	/// false.
	/// </summary>
	private bool AspectRatioExceptionCheck() {
		if (m_AspectRatioData != null && m_AspectRatioData.Length > 0) {
			for (int i = 0; i < m_AspectRatioData.Length; i++) {
				if (m_AspectRatioData[i].m_AspectRatio == GenericFunctions.ScreenRatio) {
					return true;
				}
			}
		}

		return false;
	}

	private void ApplyChanges(float ratio, Vector3 offset) {
		// For example, scale (2, 2, 1) with ratio 0.5 becomes (1, 1, 1), because z is restored
		// after the multiply.
		float zScale = transform.localScale.z;
		Vector3 transformScale = transform.localScale * ratio;
		transformScale.z = zScale;
		transform.localScale = transformScale;
		transform.localPosition += offset;
	}

	/// <summary>
	/// Every axis, z included, is multiplied by its own component, so a zero component collapses
	/// that axis.
	/// </summary>
	private void ApplyChanges(Vector3 ratio, Vector3 offset) {
		Vector3 localScale = new Vector3(transform.localScale.x * ratio.x, transform.localScale.y * ratio.y, transform.localScale.z * ratio.z);
		transform.localScale = localScale;
		transform.localPosition += offset;
	}
	#endregion
}
