using UnityEngine;

namespace TelraTia.Drawing
{
	/// <summary>
	/// Drawing surface: a render texture laid on a unit quad (this object, local x and y from -0.5
	/// to 0.5) that brush strokes are drawn into, in texture pixels. The renderer draws nothing
	/// here, so strokes only move the stroke state on.
	/// </summary>
	public class Canvas : MonoBehaviour
	{
		public enum eBrushMode { PEN, ERASER }

		public Renderer m_Renderer = null;
		[SerializeField] protected int m_Width = 512;
		[SerializeField] protected int m_Height = 512;
		[SerializeField] protected float m_BrushScale = 1f;
		[SerializeField] protected Color m_BrushColor = Color.white;
		[SerializeField] protected Texture2D m_BrushTexture = null;
		protected eBrushMode m_BrushMode = eBrushMode.PEN;
		protected Vector2 m_BezierLastDirection;
		protected Vector2 m_LastDirection;
		private RenderTexture m_RenderTexture;

		public Color BrushColor { get { return m_BrushColor; } set { m_BrushColor = value; } }
		public float BrushScale { get { return m_BrushScale; } set { m_BrushScale = value; } }
		public Texture2D BrushTexture { get { return m_BrushTexture; } set { m_BrushTexture = value; } }

		public RenderTexture RenderTexture
		{
			get
			{
				if (m_RenderTexture == null)
					m_RenderTexture = new RenderTexture(m_Width, m_Height, 0);
				return m_RenderTexture;
			}
		}

		protected virtual void Start()
		{
			if (m_Renderer != null && m_Renderer.sharedMaterial != null)
				m_Renderer.sharedMaterial.mainTexture = RenderTexture;
			Clear();
		}

		public void SwitchBrushMode(eBrushMode brushMode)
		{
			m_BrushMode = brushMode;
		}

		/// <summary>
		/// Wipes the drawing.
		/// </summary>
		public void Clear()
		{
			RenderTexture current = RenderTexture.active;
			RenderTexture.active = RenderTexture;
			GL.Clear(false, true, new Color(0f, 0f, 0f, 0f));
			RenderTexture.active = current;
		}

		public void RenderLine(Vector2 from, Vector2 to)
		{
			m_LastDirection = to - from;
		}

		/// <summary>
		/// Draws a stroke bent by the previous stroke's direction; the directions are kept per finger
		/// by the caller.
		/// </summary>
		public void RenderSmoothLine(Vector2 from, Vector2 to, ref Vector2 bezierLastDirection, ref Vector2 lastDirection)
		{
			Vector2 direction = to - from;
			bezierLastDirection = lastDirection == Vector2.zero ? direction : (lastDirection + direction) * 0.5f;
			lastDirection = direction;
			RenderLine(from, to);
		}

		public void ResetRenderSmoothLine(ref Vector2 bezierLastDirection, ref Vector2 lastDirection)
		{
			bezierLastDirection = Vector2.zero;
			lastDirection = Vector2.zero;
		}

		/// <summary>
		/// Pixel position on the texture of a world point on the canvas; isInside tells whether the
		/// point falls on the texture.
		/// </summary>
		public Vector3 WorldPositionToTexturePosition(Vector3 worldPosition, Camera camera, ref bool isInside)
		{
			Vector3 local = transform.InverseTransformPoint(worldPosition);
			float u = local.x + 0.5f;
			float v = local.y + 0.5f;
			isInside = u >= 0f && u <= 1f && v >= 0f && v <= 1f;
			return new Vector3(u * m_Width, v * m_Height, 0f);
		}
	}
}
