/*
 * Lays out a background behind recipe step containers in one of two forms. The first is an arrow:
 * a left cap at the first container's left edge, a right cap at the last container's right edge,
 * and a center piece stretched to span between them. The second is a single box centered on one
 * container. Each form turns its own parts on and the other form's parts off, and every reposition
 * keeps each visual's current z.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecipeStepItemContainerBackground : MonoBehaviour
{
		//Left side of arrow
		[Header("Arrow Components")]
		[SerializeField] protected Transform m_LeftBoundsVisual;
		[SerializeField] protected Transform m_RightBoundsVisual;
		[SerializeField] protected Transform m_CenterVisual;
		[SerializeField] protected BoxCollider m_CenterBounds;
		//Spacing between left and right is based on scaling of this middle visual
	
		//Single box components (e.g 1/2 item, 1/3 item background)
		[Header("Single Box Components")]
		[SerializeField] protected Transform m_CenterBoxVisual;
		[SerializeField] protected BoxCollider m_CenterBoxBounds;

		[Header("Renderers")]
		[SerializeField] protected List<Renderer> m_Renderers = new List<Renderer>();
		public List<Renderer> Renderers { get { return m_Renderers; } }

		/// <summary>
		/// Moves both caps before measuring the distance between them, so the center piece is
		/// stretched to the new gap. The center's x is the midpoint from the first container's min
		/// x to the last's max x, and its y is the first container's vertical center.
		/// </summary>
		public void ScaleArrowBackgroundToContainers( BoxCollider startingContainerBounds, BoxCollider lastContainerBounds, int containersCount )
		{
			//Visibility
			m_LeftBoundsVisual.gameObject.SetActive(true);
			m_RightBoundsVisual.gameObject.SetActive(true);
			m_CenterVisual.gameObject.SetActive(true);
			m_CenterBoxVisual.gameObject.SetActive(false);

			//Positions
			Vector3 leftVisualPosition = m_LeftBoundsVisual.position;
			Vector3 rightVisualPosition = m_RightBoundsVisual.position;
			Vector3 centerVisualPosition = m_CenterVisual.position;

			//Bounds Sizes
			float boundsMinX = (startingContainerBounds.bounds.min.x + lastContainerBounds.bounds.max.x) * 0.5f;
			float boundsMinY = (startingContainerBounds.bounds.min.y + startingContainerBounds.bounds.max.y) * 0.5f;

			//Left Position
			m_LeftBoundsVisual.transform.position = new Vector3( startingContainerBounds.bounds.min.x, startingContainerBounds.bounds.center.y, leftVisualPosition.z );

			//Right Position
			m_RightBoundsVisual.transform.position = new Vector3( lastContainerBounds.bounds.max.x, lastContainerBounds.bounds.center.y, rightVisualPosition.z );

			//Center Position - X position in between arrow visuals, Y vertical center
			m_CenterVisual.transform.position = new Vector3( boundsMinX, boundsMinY, centerVisualPosition.z );

			//Center Size - Distance between the left and right arrow positions
			float distance = Mathf.Abs( m_LeftBoundsVisual.position.x - m_RightBoundsVisual.position.x );

			ResizeCenterToFitHorizontalBounds(distance);
		}

		public void SetBoxBackgroundToContainer(BoxCollider containerBounds)
		{
			//Visibility
			m_LeftBoundsVisual.gameObject.SetActive(false);
			m_RightBoundsVisual.gameObject.SetActive(false);
			m_CenterVisual.gameObject.SetActive(false);
			m_CenterBoxVisual.gameObject.SetActive(true);

			//Size to box of container
			float boundsMinX = (containerBounds.bounds.min.x + containerBounds.bounds.max.x) * 0.5f;
			float boundsMinY = (containerBounds.bounds.min.y + containerBounds.bounds.max.y) * 0.5f;

			m_CenterBoxVisual.position = new Vector3( boundsMinX, boundsMinY, m_CenterBoxVisual.position.z);
		}
	
		void ResizeCenterToFitHorizontalBounds( float targetSize )
		{
			// Divides the current x scale by the collider's world-space width to get the scale per
			// world unit, then multiplies by the target. For example, a scale of 2 with a width of
			// 4 gives 0.5, and a target of 10 gives a scale of 5. Only the x scale changes.
			float scale = ((m_CenterVisual.localScale.x / m_CenterVisual.TransformVector(m_CenterBounds.size).x ) * targetSize);
			m_CenterVisual.localScale = new Vector3(scale, m_CenterVisual.localScale.y, m_CenterVisual.localScale.z);
		}
}
