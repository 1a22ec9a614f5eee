/*
 * Turns the object every frame to face a camera while keeping it upright, both in play mode and in
 * the editor. Update calls UpdateSprite, which aims the cached transform at the camera and then
 * keeps only its yaw. PaintMeshVertices tints every vertex of the mesh toward an ambient color,
 * based on distance from a focal point.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BillboardSprite : MonoBehaviour
{
	[Header("BillboardSprite - Components")]
	[SerializeField] protected Camera m_Camera;

	[Header("Atmospheric coloring")]
	[SerializeField] protected MeshFilter m_MeshFilter;
	[SerializeField] protected Color m_AmbientColor;
	[SerializeField] protected Transform m_FocalPoint;
	[SerializeField] protected Transform m_MaxDistance;
	protected Transform m_CachedTransform;
	protected const float MIN_DISTANCE_RATIO_FOR_AMBIENT_COLORING = 0.55f;

	[Header("BillboardSprite - Editor Properties")]
	[SerializeField] protected bool m_ExecuteInEditorMode = true;

	#region Lifecycle

	protected void Awake()
	{
		this.m_CachedTransform = this.transform;
	}

	protected void OnDestroy() {}

	protected void Update()
	{
		this.UpdateSprite();
	}


	#endregion

	private void UpdateSprite()
	{
		if (Application.isPlaying)
		{
			// In play mode the serialized camera is used. In the editor, Camera.current is the
			// camera rendering at that moment; when it is null the sprite is not turned that
			// frame.
			this.m_CachedTransform.LookAt(this.m_Camera.transform);
		}
		else
		{
			if (Camera.current != null)
			{
				this.m_CachedTransform.LookAt(Camera.current.transform);
			}
		}

		var angles = this.m_CachedTransform.localEulerAngles;
		// Zeroing pitch and roll leaves only rotation about the local Y axis, so the sprite turns
		// toward the camera without tilting.
		angles.x = 0;
		angles.z = 0;

		this.m_CachedTransform.localEulerAngles = angles;
	}

	private void PaintMeshVertices()
	{
		var dMax = Vector3.Distance(m_FocalPoint.position, m_MaxDistance.position);
		var d = Vector3.Distance(m_FocalPoint.position, m_CachedTransform.position);
		// dr is the distance as a fraction of the focal-to-max span. With a span of 10 and a
		// distance of 7, dr is 0.7 and the tint is 70% of the way to the ambient color; that is
		// above 0.55, so it is painted. A distance of 5 gives 0.5 and leaves the mesh untouched.
		var dr = d / dMax;

		var targetColor = Color.Lerp(Color.white, m_AmbientColor, dr);

		if (m_MeshFilter != null && dr > MIN_DISTANCE_RATIO_FOR_AMBIENT_COLORING)
		{
			Color[] colors = new Color[m_MeshFilter.mesh.vertexCount];
			for (int i = 0; i < colors.Length; i++)
			{
				colors[i] = targetColor;
			}

			m_MeshFilter.mesh.colors = colors;
		}
	}
}
