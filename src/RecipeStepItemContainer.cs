using System.Collections.Generic;
using UnityEngine;

public class RecipeStepItemContainer : MonoBehaviour
{
	private const int VISUAL_Z_OFFSET = 40;

	[SerializeField]
	protected UIButton m_Button;
	[SerializeField]
	protected BoxCollider m_BoxCollider;
	[SerializeField]
	protected Shader m_IconClipShader;
	[SerializeField]
	protected Shader m_IconOutlineClipShader;

	private List<Renderer> m_Renderers = new List<Renderer>();
	public BoxCollider BoxCollider { get { return m_BoxCollider; } }
	public List<Renderer> Renderers { get { return m_Renderers; } }


	protected CookbookController.PageChangeRequestData m_SearchRequest;


	void OnDestroy ()
	{
		if(m_Button != null)
		{
			m_Button.ButtonFiredResponse -= OnRecipeItemPressed;
		}
	}


	//Pass a string to result in loading item prefab visual based on that path string
	public void LoadIcon( string prefabPath, Recipe recipe )
	{
		// Resources.Load returns null when nothing exists at the path, and then only a warning is
		// logged and no renderers are added.
		ItemDataHolder loadedIcon = Resources.Load<ItemDataHolder>( prefabPath );

		if( loadedIcon != null )
		{
			// The loaded prefab asset is cloned, so the changes below affect the new instance and
			// leave the asset untouched.
			loadedIcon = Instantiate( loadedIcon );

			//Set overlay icons to hide
			loadedIcon.GiftVisual.MeshRenderer.enabled = false;
			loadedIcon.NumberedSprite.MeshRenderer.enabled = false;

			// Both branches currently apply the same shader and tray light, so whether the recipe
			// is discovered does not change the result.
			for( int i = 0; i < loadedIcon.Renderers.Count; i++ )
			{
				if (RecipeService.IsRecipeDiscovered(recipe))
				{
					// Accessing .material gives this renderer its own material instance, so the
					// sharedMaterial passed on the next line is that instance and not the project
					// asset.
					loadedIcon.Renderers[i].material.shader = m_IconClipShader;
					GameServices.Instance.HouseLightingService.ApplyTrayLightToMaterial(loadedIcon.Renderers[i].sharedMaterial);
				}
				else
				{
					loadedIcon.Renderers[i].material.shader = m_IconClipShader;
					GameServices.Instance.HouseLightingService.ApplyTrayLightToMaterial(loadedIcon.Renderers[i].sharedMaterial);
				}

				// The list only grows; a second LoadIcon call on the same container adds the new
				// renderers after the old ones.
				m_Renderers.Add(loadedIcon.Renderers[i]);
			}

			loadedIcon.gameObject.transform.parent = this.transform;

			//Resize to fit the box collider
			Vector3 itemSize = loadedIcon.BoxCollider.bounds.size;
			Vector3 containerBoxColliderSize = m_BoxCollider.bounds.size;

			// These are the centre of the container collider on each axis, and
			// the icon is placed there.
			float boundsCenterX = (m_BoxCollider.bounds.min.x + m_BoxCollider.bounds.max.x) * 0.5f;
			float boundsCenterY = (m_BoxCollider.bounds.min.y + m_BoxCollider.bounds.max.y) * 0.5f;
			float boundsCenterZ = (m_BoxCollider.bounds.min.z + m_BoxCollider.bounds.max.z) * 0.5f;

			float itemLongestAxis = Mathf.Max( itemSize.x, itemSize.y, itemSize.z );
			float boundsLongestAxis = Mathf.Max( containerBoxColliderSize.x, containerBoxColliderSize.y, containerBoxColliderSize.z );
			// The scale is uniform, set by the longest axes. For example, a container 8 units at
			// its longest and an icon 2 units gives scale = 4. An icon collider with zero size on
			// every axis would divide by zero.
			float scale = boundsLongestAxis / itemLongestAxis;

			loadedIcon.gameObject.transform.localScale = new Vector3( scale, scale, scale );
			// The icon is pulled 40 units toward negative Z from the container centre, so it sits
			// in front of the container's own visuals.
			loadedIcon.gameObject.transform.position = new Vector3( boundsCenterX, boundsCenterY, boundsCenterZ - VISUAL_Z_OFFSET );
		}
		else
		{
			Debug.LogWarning(prefabPath + " does not exist");
		}
	}

	/// <summary>
	/// Builds the cookbook request that is sent on tap: open the recipe collection filtered by this
	/// ingredient.
	/// </summary>
	public void AssignSearchRequest( RecipeItem ingredient )
	{
		m_SearchRequest = new CookbookController.PageChangeRequestData();
		m_SearchRequest.m_PageType = CookbookController.ePageType.RecipeCollection;
		m_SearchRequest.m_IngredientSearch = ingredient;

		if (m_Button != null)
		{
			// Removing the handler before adding it keeps exactly one subscription, even when the
			// request is assigned more than once.
			m_Button.ButtonFiredResponse -= OnRecipeItemPressed;
			m_Button.ButtonFiredResponse += OnRecipeItemPressed;
		}
	}

	protected void OnRecipeItemPressed ()
	{
		ApplicationServices.Instance.RecipeService.CookbookController.ProcessPageChangeRequest( m_SearchRequest );
	}
}
