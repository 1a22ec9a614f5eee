/*
 * Editor-authored asset that groups recipe items as variants of one mapped recipe item. At runtime
 * the groups are flattened into a name-to-name lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class IngredientVariantsScriptableObject : ScriptableObject
{
	public const string RESOURCE_PATH = "Recipe/IngredientVariants";
	/// <summary>
	/// Path of the asset under Assets/Resources, which puts it where Unity's Resources loading can
	/// find it by RESOURCE_PATH.
	/// </summary>
	protected const string INGREDIENT_VARIANTS_PATH = "Assets/Resources/" + RESOURCE_PATH + ".asset";

	[System.Serializable]
	public class IngredientVariantData
	{
		public RecipeItem m_MappedRecipeItem;

		[HideInInspector]
		[SerializeField]
		protected string m_EditorListLabel = "Variant";

		public List<RecipeItem> m_RecipeItems;

		public string EditorListLabel
		{
			get { return m_EditorListLabel; }
			set { m_EditorListLabel = value; }
		}
	}

	[SerializeField]
	protected List<IngredientVariantData> m_IngredientVariants = new List<IngredientVariantData>();

	public List<IngredientVariantData> IngredientVariants
	{
		get { return m_IngredientVariants; }
	}

	/// <summary>
	/// Maps each variant item's ItemName to its group's mapped ItemName; for example, a group
	/// mapping items A and B to M yields A to M and B to M. Assignment through the indexer means a
	/// name listed in two groups keeps the later group's mapping instead of throwing.
	/// </summary>
	public Dictionary<string, string> GenerateIngredientVariantsDictionary()
	{
		Dictionary<string, string> lIngredientVariantsData = new Dictionary<string, string>();

		for ( int i = 0; i < m_IngredientVariants.Count; ++i )
		{
			for ( int j = 0; j < m_IngredientVariants[i].m_RecipeItems.Count; ++j )
			{
				string lIngredientVariantItemName = m_IngredientVariants[i].m_RecipeItems[j].ItemName;
				string lIngredientVariantMappedItemName = m_IngredientVariants[i].m_MappedRecipeItem.ItemName;
				lIngredientVariantsData[lIngredientVariantItemName] = lIngredientVariantMappedItemName;
			}
		}

		return lIngredientVariantsData;
	}
}
