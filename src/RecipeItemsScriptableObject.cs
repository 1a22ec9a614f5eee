/*
 * Keeps four serialized lists of recipe items, one per category, and builds a name-keyed lookup
 * over them on request. AddRecipeItem appends a new item to the list matching its type.
 * GenerateRecipeItemDictionary must run before RecipeItems holds anything.
 * GenerateVisualPrefabPaths turns a food prefab asset path into a path under the tray-item food
 * folder.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecipeItemsScriptableObject : ScriptableObject
{
	[SerializeField]
	protected List<RecipeItem> m_Ingredients = new List<RecipeItem>();
	[SerializeField]
	protected List<RecipeItem> m_Containers = new List<RecipeItem>();
	[SerializeField]
	protected List<RecipeItem> m_HeatSources = new List<RecipeItem>();
	[SerializeField]
	protected List<RecipeItem> m_Tools = new List<RecipeItem>();
	
	/// <summary>
	/// Has no SerializeField and is filled only by GenerateRecipeItemDictionary, so it stays empty
	/// until that method runs.
	/// </summary>
	protected Dictionary<string, RecipeItem> m_RecipeItems = new Dictionary<string, RecipeItem>();
	
	public List<RecipeItem> Ingredients
	{
		get
        {
            return m_Ingredients;
        }
	}

	public List<RecipeItem> Tools
	{
		get
		{
			return m_Tools;
		}
	}

	public List<RecipeItem> Containers
	{
		get
        {
            return m_Containers;
        }
	}
	
	public List<RecipeItem> HeatSources
	{
		get
        {
            return m_HeatSources;
        }
	}

	public Dictionary<string, RecipeItem> RecipeItems
	{
		get
        {
            return m_RecipeItems;
        }
	}

	public const string FOLDER_PREFIX = "Assets/Resources/";
	public const string RESOURCE_PATH = "Recipe/RecipeItems";
	/// <summary>
	/// Concatenates to "Assets/Resources/Recipe/RecipeItems.asset".
	/// </summary>
	protected const string RECIPE_ITEMS_COLLECTION_PATH = FOLDER_PREFIX + RESOURCE_PATH + ".asset";

	protected const string AUTOLOADER_KEY = "_AutoLoader";

	protected static readonly List<string> s_IngredientFolderPaths = new List<string>()
	{
		"Assets/Resources/Prefabs/Gameplay/Kitchen/Food"
	};
	protected const string VISUAL_PATH = "Prefabs/Gameplay/TrayItems/Food/";

	public void AddRecipeItem(string itemName, RecipeItem.eType type)
	{
		List<RecipeItem> itemsList = null;
		// A type with no case leaves itemsList null, so nothing is added. Names are not checked
		// for duplicates.
		switch (type)
		{
			case RecipeItem.eType.Ingredient:
				itemsList = m_Ingredients;
				break;
			case RecipeItem.eType.Container:
				itemsList = m_Containers;
				break;
			case RecipeItem.eType.HeatSource:
				itemsList = m_HeatSources;
				break;
			case RecipeItem.eType.Tool:
				itemsList = m_Tools;
				break;
		}

		if (itemsList != null)
		{
			RecipeItem item = new RecipeItem();
			item.ItemName = itemName;
			item.Type = type;
			// Clears the same flag that ExposeAllDataInEditor clears on every item.
			item.m_OnlyExposeNameInEditor = false;
			itemsList.Add(item);
		}
	}

	public Dictionary<string, RecipeItem> GenerateRecipeItemDictionary()
	{
		// Clearing first drops entries whose items were renamed or removed since the last build.
		m_RecipeItems.Clear();

		RecipeItem currentItem;
		// Lists are merged in the order ingredients, containers, heat sources, tools, so a later
		// item with the same name overwrites an earlier one. A null ItemName makes the Dictionary
		// indexer throw.
		for (int i = 0; i < m_Ingredients.Count; i++)
		{
			currentItem = m_Ingredients[i];
			m_RecipeItems[currentItem.ItemName] = currentItem;
		}

		for (int i = 0; i < m_Containers.Count; i++)
		{
			currentItem = m_Containers[i];
			m_RecipeItems[currentItem.ItemName] = currentItem;
		}

		for (int i = 0; i < m_HeatSources.Count; i++)
		{
			currentItem = m_HeatSources[i];
			m_RecipeItems[currentItem.ItemName] = currentItem;
		}

		for (int i = 0; i < m_Tools.Count; i++)
		{
			currentItem = m_Tools[i];
			m_RecipeItems[currentItem.ItemName] = currentItem;
		}

		return m_RecipeItems;
	}

	/// <summary>
	/// Example: "Assets/Resources/Prefabs/Gameplay/Kitchen/Food/Tomato.prefab" becomes
	/// "Tomato.prefab" after the folder is stripped, then "Tomato", and the method returns
	/// "Prefabs/Gameplay/TrayItems/Food/Tomato". If no folder matches, it logs an error and returns
	/// VISUAL_PATH alone. If several folders match, the last one wins.
	/// </summary>
	public string GenerateVisualPrefabPaths(string path)
	{
		string visualPath = string.Empty;
		for (int i = 0; i < s_IngredientFolderPaths.Count; i++)
		{
			if (path.Contains(s_IngredientFolderPaths[i]))
			{
				visualPath = GetPathDifference(path, s_IngredientFolderPaths[i]).Replace(".prefab", string.Empty);
			}
		}

		if (string.IsNullOrEmpty(visualPath))
		{
			Debug.LogErrorFormat("Could not generate the visual path for object {0}. You may need to set it yourself!", path);
		}
		return VISUAL_PATH + visualPath;
	}

	public void ExposeAllDataInEditor()
	{
		foreach (RecipeItem currentItem in m_Ingredients)
		{
			currentItem.m_OnlyExposeNameInEditor = false;
		}

		foreach (RecipeItem currentItem in m_Containers)
		{
			currentItem.m_OnlyExposeNameInEditor = false;
		}

		foreach (RecipeItem currentItem in m_HeatSources)
		{
			currentItem.m_OnlyExposeNameInEditor = false;
		}

		foreach (RecipeItem currentItem in m_Tools)
		{
			currentItem.m_OnlyExposeNameInEditor = false;
		}
	}

	private string GetPathDifference(string fullPath, string subString)
	{
		// Replace removes every occurrence of subString, not just a leading one. TrimStart then
		// drops the slash left between the folder and the file.
		string difference = fullPath.Replace(subString, string.Empty);
		difference = difference.TrimStart('/');
		return difference;
	}
}
