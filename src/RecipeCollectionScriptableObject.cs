/*
 * Asset that holds recipe data and a list of mixer ingredient names, with a lazily built set for
 * fast lookup. The recipe data can be written to, or read from, a JSON file under the
 * application's data folder.
 */
using System.Collections.Generic;
using TelraTia.JsonUtilities;
using System.IO;
using UnityEngine;

public class RecipeCollectionScriptableObject: ScriptableObject
{
	public const string RESOURCE_PATH = "Recipe/RecipeCollection";
	public const string RECIPE_COLLECTION_PATH = "Assets/Resources/Recipe/RecipeCollection.asset";

    #region Private variables
    protected const string JSON_PATH = "/Resources/Configs/RecipeCollection.json";

	[SerializeField] protected RecipeData m_Data;

	/// <summary>
	/// Not serialized. Built from m_MixerIngredientsList on first access and never rebuilt, so
	/// later edits to the list are not reflected in the set.
	/// </summary>
	protected HashSet<string> m_MixerIngredientsHashSet;
	[SerializeField] protected List<string> m_MixerIngredientsList = new List<string>();

	#endregion

	#region Public Variables
	public RecipeData Data
	{
		get
		{
			return m_Data;
		}
	}

	public List<string> MixerIngredientsList
	{
		get
		{
			return m_MixerIngredientsList;
		}
	}

	public HashSet<string> MixerIngredientHashSet
	{
		get
		{
			if (m_MixerIngredientsHashSet == null)
			{
				m_MixerIngredientsHashSet = new HashSet<string>();
				for (int i = 0; i < m_MixerIngredientsList.Count; i++)
				{
					m_MixerIngredientsHashSet.Add(m_MixerIngredientsList[i]);
				}
			}

			return m_MixerIngredientsHashSet;
		}
	}
	#endregion

	#region Public Methods
	public void SerializeToJSON()
	{

		// In the editor, Application.dataPath is the project's Assets folder, so the file goes to
		// Assets/Resources/Configs.
		var FilePath = Application.dataPath +  JSON_PATH;
		File.WriteAllText(FilePath, JsonConvert.Serialize(m_Data));
	}

	public void DeserializeFromJSON()
	{
		var FilePath = Application.dataPath + JSON_PATH;
		// Replaces m_Data entirely. The ingredient list and set are left untouched.
		m_Data = JsonConvert.Deserialize<RecipeData>(File.ReadAllText(FilePath));
	}
	#endregion

	#region Classes
	[System.Serializable]
	public class RecipeData
	{
		[SerializeField] protected List<Recipe> m_Recipes = new List<Recipe>();

		public List<Recipe> Recipes
		{
			get
			{
				return m_Recipes;
			}
		}
	}
	#endregion
}
