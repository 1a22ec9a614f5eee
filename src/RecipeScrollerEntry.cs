using System.Collections.Generic;
using UnityEngine;

public class RecipeScrollerEntry : ScrollerEntry
{
	public const string RECIPE_STEP_PREFAB_PATH = "Prefabs/Cookbook/FoldoutScroller/RecipeStep";       // Path to RecipeStep prefab. 
	public const string TIER_STAR_ON = "Cookbook_Star_On";                                              // Sprite name of an enabled tier star. 
	private const string BOTTOM_LIMIT = "_PositionBottomVertical";                                      // Variable for clipping location on RecipeEntry and RecipeStep. 
	private const string TOP_LIMIT = "_PositionTopVertical";                                            // Variable for clipping location on RecipeEntry and RecipeStep. 
	private const string ICON_CHECKMARK = "Icon_CheckMark";                                             // Path to the 'CheckMark' image for completed 'Huge Hits'.
	private const float BOTTOM_LINE_OFFSET = 10f;                                                       // Value to be added to the 'Y' value of BottomBoundLineRenderer for only Multistep recipes.
	private const float MULTI_STEP_BUFFER = 20f;                                                        // Value to be added that will determine the buffer between the steps. 

	public readonly Vector3 MAX_ITEMS_OFFSET = new Vector3(-43f, 0f, 0f);                               // Offset when there are max number of items required in a recipe.
	public readonly Vector3 MAX_ITEMS_SCALE = new Vector3(0.9f, 0.9f, 1);                               // Scale when there are max number of items required.
	public const int MAX_ITEMS_COUNT = 6;                                                               // Max number of items per GiftRecipe.

	[Header("RecipeScrollerEntry Parameters")]
	[SerializeField]
	protected BoundedText m_RecipeName = null;																// TextMesh displaying the name of recipe. 
	[SerializeField]	
	protected BoxCollider m_FinalResultBounds = null;														// Box bounds for the final result of the recipe positioning.
	[SerializeField]
	protected Transform m_TierAnchor = null;																// Tier Stars parent anchor. 
	[SerializeField]
	protected Transform m_RecipeStepsAnchor = null;                                                         // Recipe steps parent anchor. 
	[SerializeField]
	protected UIButton m_RecipeScrollerEntryButton = null;                                                  // Button of the entire RecipeStep.
	[SerializeField]
	protected UIButton m_RewardButton = null;																// Button for Reward.
	[SerializeField]
	protected AlriLix m_RewardVisual = null;															// 'CheckMark' image displayed if 'Huge Hit' is completed.

	[Header("Renderers")]
	[SerializeField]
	protected List<UnityEngine.Renderer> m_Renderers = new List<UnityEngine.Renderer>();                    // List of MeshRenderer components. 
	[SerializeField]
	protected List<AlriLix> m_TierStars = new List<AlriLix>();                                      // List of sprites for star visuals. 
	[SerializeField]
	protected Transform m_NewTag = null;																	// An indicator that the Recipe is new.
	[SerializeField]
	protected Transform m_VIPTag = null;																	// An indicator that the Recipe is VIP type.
	[SerializeField]
	protected Shader m_IconOutlineShader = null;															// Icon Outline shader. 

	[Header("LineRenderers")]
	[SerializeField]
	protected LineRenderer m_TopBoundLineRenderer = null;                                                   // 'Top' LineRenderer of the 'ScrollerEntry'.
	[SerializeField]
	protected LineRenderer m_BottomBoundLineRenderer = null;                                                // 'Bottom' LineRenderer of the 'ScrollerEntry'.
	[SerializeField]
	protected Transform m_LeftAnchor = null;																// Anchor for the left of the LineRenderers and entire ScrollerEntry border. 
	[SerializeField]
	protected Transform m_RightAnchor = null;																// Anchor for the right of the LineRenderers and entire ScrollerEntry border. 

	[Header("Arrow Button")]
	[SerializeField]
	protected CookbookArrowUIButton m_ArrowButton = null;                                                   // Arrow Button. 
	[SerializeField]
	protected Transform m_ArrowButtonBottomAnchor = null;                                                   // The anchor at the bottom of the ArrowButton.
	[SerializeField]
	protected Transform m_ArrowButtonMiddleAnchor = null;                                                   // The anchor at the middle of the ArrowButton.
	[SerializeField]
	protected Transform m_ArrowButtonArrowAnchor = null;                                                    // Arrow anchor . 
	[SerializeField]
	protected BoxCollider m_ArrowButtonMiddleBoxCollider = null;                                            // Box collider at the middle of the ArrowButton.
	[SerializeField]
	protected BoxCollider m_ArrowButtonBoxCollider = null;                                                  // Box collider at the bottom of the ArrowButton.

	protected Recipe m_Recipe;                                                                  // Recipe information.

	protected Vector3 m_CollapsedExtent = Vector3.zero;                                         // Extent when this is completely collapsed.
	protected List<Material> m_ClipHeightMaterials;                                             // A collection of materials that have "clipHeight" properties values.
	protected List<RecipeStep> m_RecipeSteps;                                                   // List of Recipe steps; should have at least 1.
	protected List<Renderer> m_TextRenderers = new List<Renderer>();                                        // List of renderer for texts.
	protected Dictionary<string, Material> m_InstancedMaterials;                                // Keeps a track of instanced materials via string key to match the orignal material.
	protected float m_MaxHeight;                                                                // Max height of this entry once fully expanded.
	protected float m_MaxExtent;                                                                // Max extent of this entry once fully expanded.
	private float m_CurrentExpandedHeight;                                                      // Height of this entry once fully expanded.
	private float m_InitialArrowButtonBottomAnchorHeight;                                       // Initial height of the bottom anchor local position.
	private float m_InitialArrowButtonArrowAnchorHeight;                                        // Initial height of the arrow anchor local position.
	private bool m_ContainsMaxRecipeItems;                                                      // Is true if a recipe step requires the max number of items.

	/*******************************************************************
	**** Protected functions and methods
	*******************************************************************/

	protected void OnDestroy()
	{
		m_RecipeScrollerEntryButton.ButtonFiredResponse -= m_ArrowButton.OnButtonFire;
		// Since this lambda is a new delegate, it does not match the one added in Initialize, so
		// this removal has no effect on it.
		m_RecipeScrollerEntryButton.ButtonDownResponse  -= () => { m_ArrowButton.OnButtonDown(); };
		m_RecipeScrollerEntryButton.ButtonFiredResponse -= OnEntryButtonTapped;
		m_OnCollapseComplete							-= OnCollapseComplete;
		m_RewardButton.ButtonFiredResponse				-= OnRewardTapped;
	}

	/// <summary>
	/// Initializes the RecipeScrollerEntry with its collection of recipeSteps.
	/// </summary>
	/// <param name="recipe">Recipe to display.</param>
	public void Initialize(Recipe recipe)
	{
		m_Recipe = recipe;
		m_RecipeSteps = new List<RecipeStep>();
		m_ClipHeightMaterials = new List<Material>();
		m_InstancedMaterials = new Dictionary<string, Material>();
		// Subscribed first, so the arrow button reacts before OnEntryButtonTapped toggles expand
		// or collapse.
		m_RecipeScrollerEntryButton.ButtonFiredResponse += m_ArrowButton.OnButtonFire; // This button has priority since its the visual arrow button.
		m_RecipeScrollerEntryButton.ButtonDownResponse  += () => { m_ArrowButton.OnButtonDown(); };
		m_RecipeScrollerEntryButton.ButtonFiredResponse += OnEntryButtonTapped;
		// VIP recipes never expand, so their arrow is both disabled and hidden.
		m_ArrowButton.enabled = !recipe.IsVIP;
		m_ArrowButton.SetActive(!recipe.IsVIP);

		m_RewardButton.ButtonFiredResponse += OnRewardTapped;

		// Steps must be loaded before the material loop, because LoadRecipeStep appends the step
		// renderers to m_Renderers and m_TextRenderers.
		LoadRecipeEntry(recipe);

		for (int i = 0; i < m_Renderers.Count; i++)
		{
			Material originalMaterial = m_Renderers[i].sharedMaterial;
			string key = originalMaterial.name;
			Material instanceMat;

			// Renderers that share a material name share one instance, so each clip limit is set
			// once per material, not once per renderer.
			if (!m_InstancedMaterials.ContainsKey(key))
			{
				// Reading .material makes a per-renderer copy, so clip limits set here do not
				// touch the shared asset.
				instanceMat = m_Renderers[i].material; // Take an instance of the material (assuming the instanced mesh material is the same type.)
				m_InstancedMaterials.Add(key, instanceMat);
				m_ClipHeightMaterials.Add(instanceMat);
			}
			else
			{
				m_Renderers[i].sharedMaterial = m_InstancedMaterials[key];
				instanceMat = m_Renderers[i].sharedMaterial;
			}

			instanceMat.SetFloat(BOTTOM_LIMIT, m_ScrollerEntryLimitsData.BottomAnchor.position.y);
			instanceMat.SetFloat(TOP_LIMIT, m_ScrollerEntryLimitsData.TopAnchor.position.y);
		}

		for (int i = 0; i < m_TextRenderers.Count; ++i)
		{
			// Each text renderer gets its own instance, and these are not shared through
			// m_InstancedMaterials.
			Material instanceMat = m_TextRenderers[i].material;
			instanceMat.SetFloat(BOTTOM_LIMIT, m_ScrollerEntryLimitsData.BottomAnchor.position.y);
			instanceMat.SetFloat(TOP_LIMIT, m_ScrollerEntryLimitsData.TopAnchor.position.y);
			m_ClipHeightMaterials.Add(instanceMat);
		}


		// Initialize arrow button values.
		m_InitialArrowButtonBottomAnchorHeight = Mathf.Abs(m_ScrollerEntryLimitsData.BottomAnchor.localPosition.y - m_ArrowButtonBottomAnchor.localPosition.y);
		m_InitialArrowButtonArrowAnchorHeight = Mathf.Abs(m_ScrollerEntryLimitsData.BottomAnchor.localPosition.y - m_ArrowButtonArrowAnchor.localPosition.y);
		UpdateArrowButton(m_ScrollerEntryLimitsData.BottomAnchor.localPosition);

		// Line Renderers
		m_TopBoundLineRenderer.SetPosition(0, new Vector3(m_LeftAnchor.localPosition.x, 0f, 0f));
		m_TopBoundLineRenderer.SetPosition(1, new Vector3(m_RightAnchor.localPosition.x, 0f, 0f));
		m_BottomBoundLineRenderer.SetPosition(0, new Vector3(m_LeftAnchor.localPosition.x, 0f, BOTTOM_LINE_OFFSET));
		m_BottomBoundLineRenderer.SetPosition(1, new Vector3(m_RightAnchor.localPosition.x, 0f, BOTTOM_LINE_OFFSET));

		// This is the collapsed bottom position that OnEntryButtonTapped collapses back to.
		m_InitialBottomAnchorLocalPosition = m_ScrollerEntryLimitsData.BottomAnchor.localPosition;

		m_OnCollapseComplete += OnCollapseComplete;

		m_NewTag.gameObject.SetActive(!RecipeService.IsRecipeViewed(m_Recipe));
		m_VIPTag.gameObject.SetActive(recipe.IsVIP);
	}

	/*******************************************************************
	**** Public functions and methods
	*******************************************************************/

	public override void RefreshVisuals()
	{
		for (int i = 0; i < m_ClipHeightMaterials.Count; ++i)
		{
			if (m_ClipHeightMaterials[i] != null)
			{
				// We still want to update clip height while animating "expansion".
				m_ClipHeightMaterials[i].SetFloat(BOTTOM_LIMIT, m_ScrollerEntryLimitsData.BottomAnchor.position.y);
				m_ClipHeightMaterials[i].SetFloat(TOP_LIMIT, m_ScrollerEntryLimitsData.TopAnchor.position.y);
			}
		}
	}

	/// <summary>
	/// Loads recipe information onto the scroller entry.
	/// </summary>
	/// <param name="recipe">Recipe to load onto scroller entry.</param>
	public void LoadRecipeEntry(Recipe recipe)
	{
		if (m_RecipeName != null)
		{
			m_RecipeName.UpdateText(recipe.FinalProduct.ItemName);
		}

		if(m_FinalResultBounds != null)
		{
			ItemDataHolder itemDataHolder = Resources.Load<ItemDataHolder>(recipe.FinalProduct.VisualPath);

			if(itemDataHolder != null)
			{
				itemDataHolder = Instantiate(itemDataHolder);
				itemDataHolder.GiftVisual.MeshRenderer.enabled = false;
				itemDataHolder.NumberedSprite.MeshRenderer.enabled = false;

				itemDataHolder.transform.parent = transform; // Make Item Visual `ScrollerEntry`'s child.

				Vector3 visualSize = itemDataHolder.BoxCollider.size;
				Vector3 boundSize = m_FinalResultBounds.size;

				// Get the center point of the bounds. 
				float minX = m_FinalResultBounds.bounds.min.x;
				float maxX = m_FinalResultBounds.bounds.max.x;
				float positionX = (minX + maxX) * 0.5f;

				float minY = m_FinalResultBounds.bounds.min.y;
				float maxY = m_FinalResultBounds.bounds.max.y;
				float positionY = (minY + maxY) * 0.5f;

				float minZ = m_FinalResultBounds.bounds.min.z;
				float maxZ = m_FinalResultBounds.bounds.max.z;
				float positionZ = (minZ + maxZ) * 0.5f;

				// Get the max size value of the item visual.
				float itemVisualMaxSize = Mathf.Max(new float[] { visualSize.x, visualSize.y, visualSize.z });
				float boundSizeMaxValue = Mathf.Max(new float[] { boundSize.x, boundSize.y, boundSize.z });
				// The item is scaled uniformly so its largest side matches the largest side of the
				// bounds. A 4-unit visual in a 2-unit box gets scale 0.5.
				float newScale = boundSizeMaxValue / itemVisualMaxSize;

				itemDataHolder.transform.localScale = new Vector3(newScale, newScale, newScale);
				itemDataHolder.transform.position = new Vector3(positionX, positionY, positionZ - 2f); //Come forward from the image a little bit.
			}
			else
			{
				Debug.LogWarning(recipe.FinalProduct.VisualPath + " does not exist");
			}
		}

		// Tier Visuals.
		for (int i = 0; i < recipe.Tier; ++i)
		{
			// Stars are only switched on and never reset, so a tier above m_TierStars.Count
			// throws, and a reused entry keeps earlier stars.
			m_TierStars[i].SwitchSprite(TIER_STAR_ON);
		}

		if (m_RewardVisual != null)
		{
			if (RecipeService.IsRecipeDiscovered(recipe) && RecipeService.IsRecipeRewarded(recipe))
			{
				m_RewardVisual.SwitchSprite(ICON_CHECKMARK);
			}
		}

		// Reset before the steps load, because LoadRecipeStep only ever sets this flag to true.
		m_ContainsMaxRecipeItems = false;

		LoadRecipeSteps(recipe, ApplicationServices.Instance.RecipeService.GetAllRecipeSteps(recipe));
	}

	/// <summary>
	/// Loads recipe steps into the recipe.
	/// </summary>
	/// <param name="finalProduct">Final recipe that the Recipe steps will provide the items to complete.</param>
	/// <param name="recipeSteps">Recipe steps.</param>
	public void LoadRecipeSteps(Recipe finalProduct, List<Recipe> recipeSteps)
	{
		m_CurrentExpandedHeight = 0f;

		int count = 0;
		bool isMultistep = false;
		float bufferHeight = 0f;

		for (int i = 0; i < recipeSteps.Count; ++i)
		{
			if (finalProduct.ShouldDisplayRecipeStep(recipeSteps[i].FinalProduct.ItemName))
			{
				count += 1;
				// Any shown sub-step makes the recipe multistep. The final product then takes the
				// next number, and a buffer is added to the expanded height.
				isMultistep = true;
				m_CurrentExpandedHeight += LoadRecipeStep(recipeSteps[i], count);
			}
		}

		if (isMultistep)
		{
			count++;
			bufferHeight = MULTI_STEP_BUFFER;
		}

		// The final product is always loaded as the last step, so every entry has at least one
		// step.
		m_CurrentExpandedHeight += LoadRecipeStep(finalProduct, count);

		if (m_ContainsMaxRecipeItems)
		{
			// Add an offset to the entry and scale it down.
			for (int i = 0; i < m_RecipeSteps.Count; ++i)
			{
				// Once any step needs the maximum number of items, every step is shifted and
				// shrunk so all of them keep the same layout.
				m_RecipeSteps[i].transform.position       += MAX_ITEMS_OFFSET;
				m_RecipeSteps[i].transform.localScale      = MAX_ITEMS_SCALE;
			}
		}

		m_CurrentExpandedHeight += bufferHeight;
		// The expanded size is the collapsed size plus the summed step heights and the multistep
		// buffer.
		m_MaxHeight = Height + m_CurrentExpandedHeight;
		m_MaxExtent = HeightExtent + m_CurrentExpandedHeight;
	}

	/// <summary>
	/// Override function for ScrollerEntry's 'Expand' to show RecipeStep gameobjects.
	/// </summary>
	public override void Expand()
	{
		for (int i = 0; i < m_RecipeSteps.Count; i++)
		{
			m_RecipeSteps[i].gameObject.SetActive(true);
		}

		// The value is negative because expanding moves the bottom anchor down.
		ExpandToValue(-m_MaxExtent);
	}

	public override void CancelTouches()
	{
		base.CancelTouches();
		m_ArrowButton.CancelButton();
		m_RecipeScrollerEntryButton.CancelButton();
	}

	/// <summary>
	/// Implementation of ScrollerEntry's OnUpdate funtion.
	/// </summary>
	/// <remarks>Called during ScrollerEntry's Update.</remarks>
	protected override void OnUpdate()
	{
		Vector3 entryBottomAnchorPos = m_ScrollerEntryLimitsData.BottomAnchor.position;

		for (int i = 0; i < m_ClipHeightMaterials.Count; ++i)
		{
			if (m_ClipHeightMaterials[i] != null)
			{
				// We still want to update clip height while animating "expansion".
				m_ClipHeightMaterials[i].SetFloat(BOTTOM_LIMIT, entryBottomAnchorPos.y);
			}
		}

		UpdateArrowButton(m_ScrollerEntryLimitsData.BottomAnchor.localPosition);
	}

	/// <summary>
	/// Loads a new GameObject recipe step and loads a recipe onto the RecipeStep. Also makes it a child of this GO. 
	/// </summary>
	/// <returns>The recipe step.</returns>
	/// <param name="recipe">Recipe to load onto RecipeSteep.</param>
	/// <param name="recipeStepCount">Number of this current recipeStep.</param>
	private float LoadRecipeStep(Recipe recipe, int recipeStepCount)
	{
		float newYOffset = 0f;

		RecipeStep recipeStepPrefab = Resources.Load<RecipeStep>(RECIPE_STEP_PREFAB_PATH);
		RecipeStep recipeStep = Instantiate(recipeStepPrefab);

		recipeStep.LoadRecipeStep(recipe, recipeStepCount, recipe.FinalProduct.ItemName);
		m_Renderers.AddRange(recipeStep.Renderers);
		m_TextRenderers.AddRange(recipeStep.TextRenderers);
		m_RecipeSteps.Add(recipeStep);

		float stepHeight = recipeStep.StepHeight;
		// Steps are stacked downward: each centre sits half a step below the height already
		// stacked under the entry's bottom anchor. Because an absolute value is taken, this
		// assumes that anchor is at or below zero.
		newYOffset = Mathf.Abs(m_ScrollerEntryLimitsData.BottomAnchor.position.y) + m_CurrentExpandedHeight + stepHeight * 0.5f; // Offset of the top bounds of this entry relative to current height.

		recipeStep.transform.parent = m_RecipeStepsAnchor;
		recipeStep.transform.position = new Vector3(m_RecipeStepsAnchor.transform.position.x, -newYOffset, recipeStep.transform.parent.position.z);

		// Only an exact match with MAX_ITEMS_COUNT triggers the scaled-down layout.
		if (recipe.RecipeItemsRequired == MAX_ITEMS_COUNT)
		{
			m_ContainsMaxRecipeItems = true;
		}

		// Steps start hidden. Expand shows them, and OnCollapseComplete hides them again.
		recipeStep.gameObject.SetActive(false);
		return stepHeight;
	}

	/// <summary>
	/// Function that occurs when this entry is tapped.
	/// </summary>
	private void OnEntryButtonTapped()
	{
		if(!m_Recipe.IsVIP)
		{
			if(m_IsCollapsed)
			{
				Expand();
			}
			else
			{
				// Collapsing returns to the bottom position recorded at the end of Initialize.
				CollapseToValue(m_InitialBottomAnchorLocalPosition.y);
			}
		}
		else
		{
			//open store
			ApplicationServices.Instance.RecipeService.OpenStoreFromCookbook();
		}
	}

	/// <summary>
	/// Updates the arrow button positions on animation.
	/// </summary>
	/// <param name="entryBottomAnchor">Bottom anchor of the ScrollerEntry.</param>
	private void UpdateArrowButton(Vector3 entryBottomAnchor)
	{
		// Setup for ScrollerEntry.
		float newBottomAnchorHeight = entryBottomAnchor.y + m_InitialArrowButtonBottomAnchorHeight;

		// Setup for arrow sprite.
		float newArrowAnchorHeight = entryBottomAnchor.y + m_InitialArrowButtonArrowAnchorHeight;

		m_ArrowButtonBottomAnchor.localPosition = new Vector3(m_ArrowButtonBottomAnchor.localPosition.x, newBottomAnchorHeight, m_ArrowButtonBottomAnchor.localPosition.z);
		m_ArrowButtonArrowAnchor.localPosition  = new Vector3(m_ArrowButtonArrowAnchor.localPosition.x, newArrowAnchorHeight, m_ArrowButtonArrowAnchor.localPosition.z);

		float newmiddleButtonToScale = Mathf.Abs(m_ArrowButtonMiddleAnchor.localPosition.y - m_ArrowButtonBottomAnchor.localPosition.y);
		float arrowButtonMiddleSize = m_ArrowButtonMiddleBoxCollider.size.y;
		// The middle piece is stretched to fill the gap between the middle and bottom anchors. A
		// gap of 3 with a collider height of 1.5 gives scale 2.
		float newMiddleScale = newmiddleButtonToScale / arrowButtonMiddleSize;
		m_ArrowButtonMiddleAnchor.localScale = new Vector3(m_ArrowButtonMiddleAnchor.localScale.x, newMiddleScale, m_ArrowButtonMiddleAnchor.localScale.z);

		m_ArrowButtonBoxCollider.size = new Vector3(m_ArrowButtonBoxCollider.size.x, m_ArrowButtonMiddleBoxCollider.size.y * m_ArrowButtonMiddleAnchor.localScale.y, m_ArrowButtonBoxCollider.size.z);
		// The bottom collider follows the stretched middle piece so the tap area grows with the
		// arrow.
		m_ArrowButtonBoxCollider.center = m_ArrowButtonMiddleBoxCollider.bounds.center - m_ArrowButtonBoxCollider.transform.position;
	}

	/// <summary>
	/// Function that occurs when collapse is completed.
	/// </summary>
	private void OnCollapseComplete()
	{
		for (int i = 0; i < m_RecipeSteps.Count; i++)
		{
			m_RecipeSteps[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Function that occurs when the button for reward is tapped.
	/// </summary>
	private void OnRewardTapped()
	{
		// A second tap while the same line is already playing is ignored rather than restarting
		// it.
		if (VOController.CurrentVoiceOver.Equals("COOKBOOK_TAP_REWARD") && VOController.IsPlaying)
			return;

		VOController.StopAllVoiceOvers();
		VOController.PlayVoiceOver("COOKBOOK_TAP_REWARD", null, 2f, string.Empty, null, false);
	}

	protected override void OnExpandComplete()
	{
		base.OnExpandComplete();

		if (!RecipeService.IsRecipeViewed(m_Recipe))
		{
			// The recipe is saved as viewed only after a full expansion, so the new tag stays
			// until the steps have been shown.
			RecipeService.SaveRecipeViewed(m_Recipe, true);
			m_NewTag.gameObject.SetActive(false);
		}
	}
}
