using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using Object = UnityEngine.Object;

/// <summary>
/// Loads recipe, item and variant data from Resources and turns unordered ingredient sets into
/// lookup keys so it can match them to recipes. It also stores each recipe's discovered, rewarded
/// and viewed flags through SaveManager and owns the cookbook instance from creation to
/// destruction. Init must run before any lookup, because the dictionaries start empty.
/// </summary>
public class RecipeService : MonoBehaviour
{
    /// <summary>
    /// Each of these suffixes is appended to a recipe key to build a SaveManager key; for example
    /// the key "Butter,Egg" gives "Butter,Egg_RECIPE_DISCOVERED".
    /// </summary>
    public const string RECIPE_DISCOVERED_SAVE_KEY = "_RECIPE_DISCOVERED";
    public const string RECIPE_REWARDED_SAVE_KEY = "_RECIPE_REWARDED";
    public const string RECIPE_VIEWED_SAVE_KEY = "_RECIPE_VIEWED";
    /// <summary>
    /// A single space used as a placeholder item name; RecipeItem.IsAssigned treats it the same as
    /// an empty name.
    /// </summary>
    public const string EMPTY_VALUE = " ";
    public const string TRACK_COOKING_PROGRESS_CONFIGURATION_KEY = "Track_Cooking_Progress";
    /// <summary>
    /// Static so that the static Save methods can read it; Init sets it from configuration. While
    /// it is false the Save methods write nothing, but the Is methods still read any values already
    /// saved.
    /// </summary>
    protected static bool s_IsTrackingProgress = false;

    protected RecipeCollectionScriptableObject m_RecipeCollectionSO = null;
    protected RecipeItemsScriptableObject m_RecipeItemsSO = null;
    protected IngredientVariantsScriptableObject m_IngredientVariantsSO = null;

    /// <summary>
    /// Maps every recipe key to its Recipe. A recipe with several keys is stored once per key, so
    /// iterating Values can yield the same recipe more than once.
    /// </summary>
    protected Dictionary<string, Recipe> m_Recipes = new Dictionary<string, Recipe>();
    /// <summary>
    /// Maps item name to RecipeItem; Init replaces the whole dictionary with the one built by the
    /// items asset.
    /// </summary>
    protected Dictionary<string, RecipeItem> m_RecipeItems = new Dictionary<string, RecipeItem>();
    /// <summary>
    /// Maps a variant ingredient name to its base item name, which is then looked up in
    /// m_RecipeItems.
    /// </summary>
    protected Dictionary<string, string> m_IngredientVariants = new Dictionary<string, string>();

    protected CookbookController m_CookBookController = null;
    /// <summary>
    /// Holds the ingredient array whose key was checked by the last IsValidRecipe call, after
    /// variant substitution and any duplicate reduction.
    /// </summary>
    private RecipeItem[] m_SelectedValidRecipe = null;

    /// <summary>
    /// Scratch list of candidate ingredient sets built while resolving duplicates;
    /// HandleDuplicateIngredients clears it at the start of each run.
    /// </summary>
    private List<List<RecipeItem>> m_PossibleRecipes = new List<List<RecipeItem>>();

    public RecipeItem[] SelectedValidRecipe
    {
        get
        {
            return m_SelectedValidRecipe;
        }
    }
    public Dictionary<string, Recipe> Recipes
    {
        get
        {
            return m_Recipes;
        }
    }
    public CookbookController CookbookController
    {
        get
        {
            return m_CookBookController;
        }
    }
    public Dictionary<string, RecipeItem> RecipeItems
    {
        get
        {
            return m_RecipeItems;
        }
    }
    public IngredientVariantsScriptableObject IngredientVariantsSO
    {
        get
        {
            return m_IngredientVariantsSO;
        }
    }
    public Dictionary<string, string> IngredientVariants
    {
        get
        {
            return m_IngredientVariants;
        }
    }
    public static bool IsTrackingProgress
    {
        get
        {
            return s_IsTrackingProgress;
        }
    }
    public RecipeCollectionScriptableObject RecipeCollectionSO
    {
        get
        {
            return m_RecipeCollectionSO;
        }
    }

    /// <summary>
    /// Clears the page change save data through the type, not through m_CookBookController, so it
    /// runs even when no cookbook exists.
    /// </summary>
    private void OnDestroy()
    {
        CookbookController.PageChangeRequestData.ClearSaveData();
    }

    /// <summary>
    /// Reduces the items to their names and delegates, so two item sets with the same names give
    /// the same key whichever instances they hold.
    /// </summary>
    public static string GenerateRecipeKey(params RecipeItem[] recipeItems)
    {
        string[] items = new string[recipeItems.Length];
        for(int i = 0; i < items.Length; ++i)
        {
            items[i] = recipeItems[i].ItemName;
        }

        return GenerateRecipeKey(items);
    }
    /// <summary>
    /// Sorting makes the key independent of ingredient order: ("Egg","Butter") and ("Butter","Egg")
    /// both give "Butter,Egg". Array.Sort works in place, so an array a caller passes directly is
    /// reordered.
    /// </summary>
    public static string GenerateRecipeKey(params string[] recipeItems)
    {
        string recipeKey = string.Empty;

        Array.Sort(recipeItems);
        recipeKey = string.Join(",", recipeItems);

        return recipeKey;
    }

    /// <summary>
    /// Reads only the entry for the first key; the Save methods write every key, so one key
    /// represents the recipe. RecipeKeys must be non-empty or the index throws. A missing entry
    /// reads as false.
    /// </summary>
    public static bool IsRecipeDiscovered(Recipe recipe)
    {
        bool discovered = false;
        if(SaveManager.Instance.ContainsKey(recipe.RecipeKeys[0] + RECIPE_DISCOVERED_SAVE_KEY))
        {
            discovered = SaveManager.Instance.Load(recipe.RecipeKeys[0] + RECIPE_DISCOVERED_SAVE_KEY, false);
        }
        return discovered;
    }
    /// <summary>
    /// Writes the flag under every key of the recipe so that it stays consistent whichever key is
    /// read later.
    /// </summary>
    public static void SaveRecipeDiscovered(Recipe recipe, bool discovered)
    {
        if(s_IsTrackingProgress)
        {
            for(int i = 0; i < recipe.RecipeKeys.Count; ++i)
            {
                SaveManager.Instance.Save(recipe.RecipeKeys[i] + RECIPE_DISCOVERED_SAVE_KEY, discovered);
            }
        }
    }

    /// <summary>
    /// Same pattern as IsRecipeDiscovered: first key only, and false when nothing is saved.
    /// </summary>
    public static bool IsRecipeRewarded(Recipe recipe)
    {
        bool rewarded = false;
        if(SaveManager.Instance.ContainsKey(recipe.RecipeKeys[0] + RECIPE_REWARDED_SAVE_KEY))
        {
            rewarded = SaveManager.Instance.Load(recipe.RecipeKeys[0] + RECIPE_REWARDED_SAVE_KEY, false);
        }
        return rewarded;
    }
    /// <summary>
    /// Writes under every key, and only while progress tracking is enabled.
    /// </summary>
    public static void SaveRecipeRewarded(Recipe recipe, bool rewarded)
    {
        if(s_IsTrackingProgress)
        {
            for(int i = 0; i < recipe.RecipeKeys.Count; ++i)
            {
                SaveManager.Instance.Save(recipe.RecipeKeys[i] + RECIPE_REWARDED_SAVE_KEY, rewarded);
            }
        }
    }

    /// <summary>
    /// Same pattern: first key only, and false when nothing is saved.
    /// </summary>
    public static bool IsRecipeViewed(Recipe recipe)
    {
        bool viewed = false;
        if (SaveManager.Instance.ContainsKey(recipe.RecipeKeys[0] + RECIPE_VIEWED_SAVE_KEY))
        {
            viewed = SaveManager.Instance.Load(recipe.RecipeKeys[0] + RECIPE_VIEWED_SAVE_KEY, false);
        }
        return viewed;
    }
    /// <summary>
    /// Writes under every key, and only while progress tracking is enabled.
    /// </summary>
    public static void SaveRecipeViewed(Recipe recipe, bool viewed)
    {
        if(s_IsTrackingProgress)
        {
            for (int i = 0; i < recipe.RecipeKeys.Count; ++i)
            {
                SaveManager.Instance.Save(recipe.RecipeKeys[i] + RECIPE_VIEWED_SAVE_KEY, viewed);
            }
        }
    }

    /// <summary>
    /// Order matters here: the tracking flag has to be read before InitializeRecipeDictionary,
    /// because that step calls SaveRecipeViewed, which checks the flag. If an asset fails to load,
    /// its Initialize step leaves the matching dictionary as it was.
    /// </summary>
    public void Init()
    {
        // Load Scriptable Objects from the Resources folder.
        m_RecipeCollectionSO = Resources.Load<RecipeCollectionScriptableObject>("Recipe/RecipeCollection");
        m_RecipeItemsSO = Resources.Load<RecipeItemsScriptableObject>("Recipe/RecipeItems");
        m_IngredientVariantsSO = Resources.Load<IngredientVariantsScriptableObject>("Recipe/IngredientVariants");

        s_IsTrackingProgress = ConfigurationManager.Instance.GetBoolValue(RecipeService.TRACK_COOKING_PROGRESS_CONFIGURATION_KEY, false);

        InitializeRecipeDictionary();
        InitializeRecipeItemsDictionary();
        InitializeIngredientVariantsDictionary();
    }

    /// <summary>
    /// The key is built from the item names in sorted order, so the order of the arguments does not
    /// matter.
    /// </summary>
    public void AddRecipe(Recipe recipe, params RecipeItem[] recipeItems)
    {
        string recipeKey = GenerateRecipeKey(recipeItems);

        AddRecipe(recipeKey, recipe);
    }
    /// <summary>
    /// The first recipe registered under a key wins. A later recipe with the same key is logged as
    /// an error and not stored.
    /// </summary>
    public void AddRecipe(string key, Recipe recipe)
    {
        if(m_Recipes.ContainsKey(key))
        {
            Debug.LogError("Recipe: " + m_Recipes[key].FinalProduct.ItemName + ", already added to the dictionary. New Recipe " + recipe.FinalProduct.ItemName + " not created");
            return;
        }

        m_Recipes[key] = recipe;
    }

    /// <summary>
    /// Returns null when the key is absent.
    /// </summary>
    public Recipe TryGetRecipeByKey(string key)
    {
        Recipe recipeObj = null;
        if(m_Recipes.ContainsKey(key))
        {
            recipeObj = m_Recipes[key];
        }

        return recipeObj;
    }
    /// <summary>
    /// Linear scan over every stored recipe. It returns the first recipe whose final product name
    /// matches, in dictionary enumeration order, or null when none matches.
    /// </summary>
    public Recipe TryGetRecipeByItemName(string itemName)
    {
        foreach(Recipe recipe in m_Recipes.Values)
        {
            if(itemName == recipe.FinalProduct.ItemName)
            {
                return recipe;
            }
        }

        return null;
    }

    public bool IsValidRecipe(string key)
    {
        return m_Recipes.ContainsKey(key);
    }
    /// <summary>
    /// Each variant is replaced by its base RecipeItem. If duplicates remain, they are resolved to
    /// a candidate set. The chosen array is stored in m_SelectedValidRecipe and its key is looked
    /// up. Elements of the caller's array are replaced in place.
    /// </summary>
    public bool IsValidRecipe(bool skipDuplicateCheck = false, params RecipeItem[] recipeItems)
    {
        // Make sure to validate first if there are variants for ingredients
        for (int i = 0; i < recipeItems.Length; ++i)
        {
            // Swapping variants for the shared base instance before the duplicate check makes two
            // variants of one base count as duplicates, because duplicates are compared with
            // default equality.
            if (m_IngredientVariants.ContainsKey(recipeItems[i].ItemName))
            {
                string baseRecipeItemName = m_IngredientVariants[recipeItems[i].ItemName];
                // The indexer throws KeyNotFoundException if a variant maps to a base name that is
                // missing from m_RecipeItems.
                recipeItems[i] = m_RecipeItems[baseRecipeItemName];
            }
        }

        // Handle duplicate ingredients
        if(!skipDuplicateCheck && 
            HasDuplicateIngredients(recipeItems.ToList()))
        {
            // The result may be a smaller set than the input, with one or more repeated items
            // removed.
            m_SelectedValidRecipe = HandleDuplicateIngredients(recipeItems.ToList());
        }
        else
        {
            m_SelectedValidRecipe = recipeItems;
        }

        // Lets see if theres a pairing for the given ingredients
        string key = GenerateRecipeKey(m_SelectedValidRecipe);
        return IsValidRecipe(key);
    }

    /// <summary>
    /// Iterates m_Recipes.Values, so a recipe with several keys is added once per key.
    /// isUnlockedCheck drops recipes that are not yet discovered. includeVariants compares base
    /// names instead of exact names.
    /// </summary>
    public List<Recipe> GetRecipesContainingIngredient(RecipeItem ingredient, bool isUnlockedCheck = false, bool includeVariants = false)
    {
        List<Recipe> recipes = new List<Recipe>();

        foreach (Recipe recipe in m_Recipes.Values)
        {
            bool containsIngredient = includeVariants ? recipe.ContainsIngredientOrVariant(ingredient) : recipe.ContainsIngredient(ingredient);
            if (containsIngredient)
            {
                bool addRecipe = true;

                if(isUnlockedCheck && !IsRecipeDiscovered(recipe))
                {
                    addRecipe = false;
                }

                if(addRecipe)
                {
                    recipes.Add(recipe);
                }
            }
        }

        return recipes;
    }

    /// <summary>
    /// Loads the prefab from Resources on every call. After Initialize, the new object's
    /// StackableComponent goes to parentAnchorGroup, which also receives itself as the first
    /// argument.
    /// </summary>
    public InteractiveObject InstantiateRecipeResultItem(string prefabPath, CookingAnchorGroupStackableComponent parentAnchorGroup)
    {
        InteractiveObject interactiveObjPrefab = Resources.Load<InteractiveObject>(prefabPath);
        InteractiveObject resultObj = Instantiate(interactiveObjPrefab);

        if (resultObj != null)
        {
            resultObj.Initialize();
            parentAnchorGroup.TransferRecipeResultToTool(parentAnchorGroup, resultObj.GetInteractiveComponent<StackableComponent>());
            return resultObj;
        }
        
        return null;
    }

    /// <summary>
    /// A null anchor is a no-op; otherwise the anchor destroys its own ingredients.
    /// </summary>
    public void DestroyRecipeIngredients(CookingAnchorGroupStackableComponent ingredientAnchor)
    {
        if (ingredientAnchor == null)
        {
            return;
        }

        ingredientAnchor.DestroyIngredientsOnAnchor();
    }

    /// <summary>
    /// Returns null for an unknown name, unlike GetAllRecipesContainingIngredient(string), which
    /// throws.
    /// </summary>
    public RecipeItem GetRecipeItem(string itemName)
    {
        if(m_RecipeItems.ContainsKey(itemName))
        {
            return m_RecipeItems[itemName];
        }
        return null;
    }

    /// <summary>
    /// Collects the sub-recipes depth first. The root itself is not included unless one of its own
    /// sub-steps produces it.
    /// </summary>
    public List<Recipe> GetAllRecipeSteps(Recipe rootRecipe)
    {
        List<Recipe> allRecipeSteps = new List<Recipe>();
        RecursivlyGetRecipeSteps(rootRecipe, allRecipeSteps);

        return allRecipeSteps;
    }
    /// <summary>
    /// Reads the collection asset directly, so each recipe appears once, including any recipe
    /// dropped from m_Recipes because of a duplicate key.
    /// </summary>
    public List<Recipe> GetAllRecipesOfCategory(Recipe.eCategory category)
    {
        List<Recipe> recipesOfCategory = new List<Recipe>();
        for (int i = 0; i < m_RecipeCollectionSO.Data.Recipes.Count; ++i)
        {
            Recipe recipe = m_RecipeCollectionSO.Data.Recipes[i];
            if (recipe.Category == category)
            {
                recipesOfCategory.Add(recipe);
            }
        }
        return recipesOfCategory;
    }
    /// <summary>
    /// Matches on exact ingredient names against the collection asset, with no variant mapping.
    /// </summary>
    public List<Recipe> GetAllRecipesContainingIngredient(RecipeItem ingredient)
    {
        List<Recipe> recipes = new List<Recipe>();
        for(int i = 0; i < m_RecipeCollectionSO.Data.Recipes.Count; i++)
        {
            Recipe recipe = m_RecipeCollectionSO.Data.Recipes[i];
            if(recipe.ContainsIngredient(ingredient))
            {
                recipes.Add(recipe);
            }
        }
        return recipes;
    }
    /// <summary>
    /// The indexer throws KeyNotFoundException when the name is not a known item.
    /// </summary>
    public List<Recipe> GetAllRecipesContainingIngredient(string ingredientName)
    {
        return GetAllRecipesContainingIngredient(m_RecipeItems[ingredientName]);
    }

    /// <summary>
    /// Null or empty input returns early. Recipes already discovered are skipped, and writes happen
    /// only while tracking is on.
    /// </summary>
    public void SaveRecipesDiscoveredForRecipeItem(List<Recipe> recipes)
    {
        if(recipes == null || recipes.Count < 1)
        {
            return;
        }

        for (int i = 0; i < recipes.Count; ++i)
        {
            if(!IsRecipeDiscovered(recipes[i]))
            {
                SaveRecipeDiscovered(recipes[i], true);
            }
        }
    }

    /// <summary>
    /// A second open while an instance exists does nothing, so instances never stack. The cookbook
    /// is parented under this object's transform. Subscribing DestroyCookbook lets the instance be
    /// removed once its closing animation reports that it is hidden.
    /// </summary>
    public void ShowCookBook(bool active, bool loadState = false)
    {
        if(active)
        {
            if (m_CookBookController == null)
            {
                CookbookController cookbookPrefab = Resources.Load<CookbookController>("Prefabs/Cookbook/CookbookController");
                m_CookBookController = Instantiate(cookbookPrefab, transform);
                m_CookBookController.Init(loadState);

                m_CookBookController.ShowCookbook();
                m_CookBookController.OnCookbookAnimationDone += DestroyCookbook;
            }
        }
        else if(m_CookBookController != null)
        {
            // Passes false; OpenStoreFromCookbook passes true to the same close call.
            m_CookBookController.CloseCookbook(false);
        }
    }
    public void OpenStoreFromCookbook()
    {
        if(m_CookBookController != null)
        {
            m_CookBookController.CloseCookbook(true);
        }
    }

    /// <summary>
    /// For each recipe not yet marked viewed, a Known or Hidden initial state marks it viewed (this
    /// is persisted only when tracking). The recipe is then registered under each of its keys.
    /// </summary>
    protected void InitializeRecipeDictionary()
    {
        if(m_RecipeCollectionSO != null)
        {
            // Generate book recipes
            for(int i = 0; i < m_RecipeCollectionSO.Data.Recipes.Count; ++i)
            {
                Recipe recipe = m_RecipeCollectionSO.Data.Recipes[i];

                // Handle initially open recipes
                if(!IsRecipeViewed(recipe))
                {
                    // Recipes whose initial state is Unknown are left unviewed here.
                    if(recipe.InitialDiscoveryState == Recipe.eDiscoveryState.Known || recipe.InitialDiscoveryState == Recipe.eDiscoveryState.Hidden)
                    {
                        SaveRecipeViewed(recipe, true);
                    }
                }

                for(int j = 0; j < recipe.RecipeKeys.Count; ++j)
                {
                    string recipeKey = recipe.RecipeKeys[j];
                    // A key already taken by an earlier recipe is logged, and the earlier recipe
                    // keeps the key.
                    AddRecipe(recipeKey, recipe);
                }
            }
        }
    }

    protected void InitializeRecipeItemsDictionary()
    {
        if(m_RecipeItemsSO != null)
        {
            // Replaces the whole dictionary; if the asset did not load, the previous contents
            // stay.
            m_RecipeItems = m_RecipeItemsSO.GenerateRecipeItemDictionary();
        }
    }

    protected void InitializeIngredientVariantsDictionary()
    {
        if(m_IngredientVariantsSO != null)
        {
            // Replaces the whole dictionary; if the asset did not load, the previous contents
            // stay.
            m_IngredientVariants = m_IngredientVariantsSO.GenerateIngredientVariantsDictionary();
        }
    }

    /// <summary>
    /// For each ingredient that another recipe produces, adds that recipe and descends into it.
    /// Example: the root needs Dough, and Dough needs Flour made by a third recipe, giving [Dough
    /// recipe, Flour recipe]. The Contains check skips repeats and stops cyclic chains from
    /// recursing forever.
    /// </summary>
    protected void RecursivlyGetRecipeSteps(Recipe recipe, List<Recipe> list)
    {
        for (int i = 0; i < recipe.Ingredients.Count; ++i)
        {
            Recipe subRecipe = TryGetRecipeByItemName(recipe.Ingredients[i].ItemName);
            if(subRecipe != null && !list.Contains(subRecipe))
            {
                list.Add(subRecipe);
                RecursivlyGetRecipeSteps(subRecipe, list);
            }
        }
    }

    /// <summary>
    /// Handler for the animation done event, and it acts only when isHidden is true. It
    /// unsubscribes before destroying, and nulling the field lets the next ShowCookBook create a
    /// fresh instance.
    /// </summary>
    protected void DestroyCookbook(bool isHidden)
    {
        if(m_CookBookController != null && isHidden)
        {
            m_CookBookController.OnCookbookAnimationDone -= DestroyCookbook;
            GameObject.Destroy(m_CookBookController.gameObject);
            m_CookBookController = null;
        }
    }

    /// <summary>
    /// Compares with default equality, so [A, A, B] gives 3 against 2 distinct and returns true.
    /// </summary>
    private bool HasDuplicateIngredients(List<RecipeItem> recipeItems)
    {
        return (recipeItems.Count != recipeItems.Distinct().Count());
    }
    /// <summary>
    /// Candidates are tried in order: the original set first, then the reduced sets. The first set
    /// whose key exists wins, so the fullest matching set is preferred; if none matches, the
    /// original input is returned. The nested call passes skipDuplicateCheck true so it cannot come
    /// back here, and it overwrites m_SelectedValidRecipe, which the outer caller then sets to this
    /// return value.
    /// </summary>
    private RecipeItem[] HandleDuplicateIngredients(List<RecipeItem> recipeItems)
    {
        m_SelectedValidRecipe = null;
        m_PossibleRecipes.Clear();
        m_PossibleRecipes.Add(recipeItems);

        GenerateRecipeFromDict(recipeItems);

        for (int i = 0; i < m_PossibleRecipes.Count; ++i)
        {
            if(IsValidRecipe(true, m_PossibleRecipes[i].ToArray()))
            {
                return m_PossibleRecipes[i].ToArray();
            }
        }

        return recipeItems.ToArray();
    }
    /// <summary>
    /// Counts each item, then adds one reduced list for each extra copy. Example: [A, A, A, B]
    /// gives counts A:3 and B:1, which adds [A, A, B] and then [A, B]; B adds nothing because its
    /// count is 1.
    /// </summary>
    private void GenerateRecipeFromDict(List<RecipeItem> recipeItems)
    {
        Dictionary<RecipeItem, int> recipeItemsDict = new Dictionary<RecipeItem, int>();

        for (int i = 0; i < recipeItems.Count; ++i)
        {
            if (recipeItemsDict.ContainsKey(recipeItems[i]))
            {
                recipeItemsDict[recipeItems[i]]++;
            }
            else
            {
                recipeItemsDict.Add(recipeItems[i], 1);
            }
        }

        for(int i = 0; i < recipeItemsDict.Count; i++)
        {
            // The loop runs count minus one times, so an item that appears once adds no candidate.
            for(int j = recipeItemsDict.ElementAt(i).Value; j > 1; j--)
            {
                // The chained assignment makes each copy start from the previous reduced list, so
                // removals build up across iterations and items. Example: [A, A, B, B] adds [A, B,
                // B] and then [A, B].
                List<RecipeItem> newList = recipeItems = new List<RecipeItem>(recipeItems);
                // List.Remove drops only the first occurrence, so each candidate is one item
                // shorter than the one before it.
                newList.Remove(recipeItemsDict.ElementAt(i).Key);
                m_PossibleRecipes.Add(newList);
            }
        }
    }
}

/// <summary>
/// Serializable item data for ingredients, containers, heat sources and tools; Newtonsoft writes
/// eType as its name, not as a number.
/// </summary>
[Serializable]
public class RecipeItem
{
    [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum eType
    {
        Ingredient,
        Container,
        HeatSource,
        Tool
    }

    /// <summary>
    /// Shares the service's placeholder so both types agree on what an unset name looks like.
    /// </summary>
    public const string EMPTY_ITEM_NAME = RecipeService.EMPTY_VALUE;

    [SerializeField]
    protected string m_ItemName;
    [SerializeField]
    protected string m_VisualPath;
    [SerializeField]
    protected string m_InteractiveObjectPath;
    [SerializeField]
    protected eType m_Type;
    [SerializeField]
    protected bool m_IsVIP;

    [HideInInspector]
    public bool m_OnlyExposeNameInEditor = true;

    public RecipeItem(string itemName, string visualPath, eType type)
    {
        m_ItemName = itemName;
        m_VisualPath = visualPath;
        m_Type = type;
    }
    public RecipeItem() { }

    public string ItemName
    {
        get
        {
            return m_ItemName;
        }
        set
        {
            m_ItemName = value;
        }
    }
    public eType Type
    {
        get
        {
            return m_Type;
        }
        set
        {
            m_Type = value;
        }
    }
    public string VisualPath
    {
        get
        {
            return m_VisualPath;
        }
        set
        {
            m_VisualPath = value;
        }
    }
    public string InteractiveObjectPath
    {
        get
        {
            return m_InteractiveObjectPath;
        }
        set
        {
            m_InteractiveObjectPath = value;
        }
    }

    /// <summary>
    /// False for an empty name and for the single-space placeholder.
    /// </summary>
    public bool IsAssigned
    {
        get
        {
            return m_ItemName != string.Empty && m_ItemName != EMPTY_ITEM_NAME;
        }
    }

    public bool IsVIP
    {
        get
        {
            return m_IsVIP;
        }
        set
        {
            m_IsVIP = value;
        }
    }

    /// <summary>
    /// Seed data decides first when it has an entry for this item. Otherwise, if this item is
    /// listed as a variant in a mapping, it takes the lock state of the mapped base item. If
    /// neither applies, the item is unlocked.
    /// </summary>
    public bool IsLocked()
    {
        SeedData.SeedTypeToSeedData seedDataForRecipeItem = SeedDataAccesser.GetSeedData().GetDataForRecipeItem(this);
        if(seedDataForRecipeItem != null)
        {
            return seedDataForRecipeItem.IsLocked;
        }

        IngredientVariantsScriptableObject.IngredientVariantData ingredientVariantMapping = ApplicationServices.Instance.RecipeService.IngredientVariantsSO.IngredientVariants.Find(x => x.m_RecipeItems.Contains(this));
        if(ingredientVariantMapping != null)
        {
            return ingredientVariantMapping.m_MappedRecipeItem.IsLocked();
        }

        return false;
    }
}

/// <summary>
/// Serializable recipe definition: ingredients, optional equipment, cookbook category, discovery
/// and visibility settings, and the keys it is registered and saved under.
/// </summary>
[Serializable]
public class Recipe
{
    [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum eCategory
    {
        None,
        Default,
        Pasta,
        Meat,
        Fish,
        Baking,
        Side_Dishes,
        Speciality
    }

    public enum eDiscoveryState
    {
        Known,
        Unknown,
        Hidden
    }

    [SerializeField]
    protected List<RecipeItem> m_Ingredients = new List<RecipeItem>();
    [SerializeField]
    protected string m_LocalizedKey;
    [SerializeField]
    protected RecipeItem m_FinalProduct;

    [SerializeField]
    protected List<RecipeItem> m_ContainerOptions;
    [SerializeField]
    protected List<RecipeItem> m_HeatSourceOptions;
    [SerializeField]
    protected List<RecipeItem> m_ToolOptions;

    [SerializeField]
    protected eCategory m_Category = eCategory.None;

    /// <summary>
    /// Defaults to Hidden; InitializeRecipeDictionary marks both Hidden and Known recipes as
    /// viewed.
    /// </summary>
    [SerializeField]
    protected eDiscoveryState m_InitialDiscoveryState = eDiscoveryState.Hidden;

    [SerializeField]
    protected bool m_VisibleInCookbook = true;

    [SerializeField]
    protected bool m_IsLegacyRecipe = false;

    [ReadOnly]
    [SerializeField]
    protected int m_Tier = 0;

    [SerializeField]
    protected bool m_IsVIP = false;

    [SerializeField]
    protected List<RecipeStepVisibility> m_RecipeStepsVisibility = new List<RecipeStepVisibility>();

    /// <summary>
    /// Per-step visibility entry matched by final product name in ShouldDisplayRecipeStep.
    /// </summary>
    [Serializable]
    public class RecipeStepVisibility
    {
        public string m_FinalProduct = string.Empty;
        public bool m_IsVisible = true;
    }

    /// <summary>
    /// Each key is registered in m_Recipes and used as a save-key prefix; the first key is the one
    /// the Is methods read.
    /// </summary>
    [ReadOnly]
    [SerializeField]
    protected List<string> m_RecipeKeys = new List<string>();

    protected RecipeReward m_RecipeReward = null;

    public RecipeItem FinalProduct
    {
        get
        {
            return m_FinalProduct;
        }
        set
        {
            m_FinalProduct = value;
        }
    }
    public List<RecipeItem> Ingredients
    {
        get
        {
            return m_Ingredients;
        }
    }
    public List<RecipeItem> ContainerOptions
    {
        get
        {
            return m_ContainerOptions;
        }
        set
        {
            m_ContainerOptions = value;
        }
    }
    public List<RecipeItem> HeatSourceOptions
    {
        get
        {
            return m_HeatSourceOptions;
        }
        set
        {
            m_HeatSourceOptions = value;
        }
    }
    public List<RecipeItem> ToolOptions
    {
        get
        {
            return m_ToolOptions;
        }
        set
        {
            m_ToolOptions = value;
        }
    }
    public List<string> RecipeKeys
    {
        get
        {
            return m_RecipeKeys;
        }
    }
    public eCategory Category
    {
        get
        {
            return m_Category;
        }
        set
        {
            m_Category = value;
        }
    }
    public int Tier
    {
        get
        {
            return m_Tier;
        }
        set
        {
            m_Tier = value;
        }
    }

    /// <summary>
    /// Every ingredient counts, plus one for each equipment list that is non-empty. Example: 3
    /// ingredients, 2 container options, no heat sources and 1 tool give 3 + 1 + 0 + 1 = 5.
    /// </summary>
    public int RecipeItemsRequired
    {
        get
        {
            int recipeItemsRequired = 0;

            recipeItemsRequired += m_Ingredients.Count;
            recipeItemsRequired += m_ContainerOptions.Count > 0 ? 1 : 0;
            recipeItemsRequired += m_HeatSourceOptions.Count > 0 ? 1 : 0;
            recipeItemsRequired += m_ToolOptions.Count > 0 ? 1 : 0;

            return recipeItemsRequired;
        }
    }

    /// <summary>
    /// Each read replaces m_RecipeReward with a new RecipeReward and returns it, so a value given
    /// to the setter is replaced at the next read.
    /// </summary>
    public RecipeReward RecipeReward
    {
        get
        {
            m_RecipeReward = null;
            m_RecipeReward = new RecipeReward();
            return m_RecipeReward;
        }
        set
        {
            m_RecipeReward = value;
        }
    }
    public eDiscoveryState InitialDiscoveryState
    {
        get
        {
            return m_InitialDiscoveryState;
        }
    }

    public bool IsVIP
    {
        get
        {
            return m_IsVIP;
        }
    }

    /// <summary>
    /// True when any ingredient is locked itself, or when the recipe that produces it is locked,
    /// checked recursively down the chain of sub-recipes.
    /// </summary>
    public bool IsLockedBySeed()
    {
        for(int i = 0; i < m_Ingredients.Count; ++i)
        {
            Recipe subRecipe = ApplicationServices.Instance.RecipeService.TryGetRecipeByItemName(m_Ingredients[i].ItemName);
            if(m_Ingredients[i].IsLocked() || (subRecipe != null && subRecipe.IsLockedBySeed()))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Compares names, not instances, so any RecipeItem with the same name matches.
    /// </summary>
    public bool ContainsIngredient(RecipeItem ingredient)
    {
        for(int i = 0; i < m_Ingredients.Count; ++i)
        {
            if(m_Ingredients[i].ItemName == ingredient.ItemName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Both sides are mapped to their base names before comparing. Example: if V1 and V2 both map
    /// to B, a query for V1 matches a recipe listing B or V2.
    /// </summary>
    public bool ContainsIngredientOrVariant(RecipeItem ingredient)
    {
        Dictionary<string, string> ingredientVariants = ApplicationServices.Instance.RecipeService.IngredientVariants;
        string ingredientName = ingredient.ItemName;
        if (ingredientVariants.ContainsKey(ingredientName))
            ingredientName = ingredientVariants[ingredientName];
        
        for (int i = 0; i < m_Ingredients.Count; ++i)
        {
            string recipeIngredientName = m_Ingredients[i].ItemName;
            if (ingredientVariants.ContainsKey(recipeIngredientName))
            {
                recipeIngredientName = ingredientVariants[recipeIngredientName];
            }

            if (ingredientName == recipeIngredientName)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The first entry with a matching product decides. A product with no entry returns false, so a
    /// step is shown only when an entry marks it visible.
    /// </summary>
    public bool ShouldDisplayRecipeStep(string finalProduct)
    {
        for(int i = 0; i < m_RecipeStepsVisibility.Count; ++i)
        {
            if(m_RecipeStepsVisibility[i].m_FinalProduct == finalProduct)
            {
                return m_RecipeStepsVisibility[i].m_IsVisible;
            }
        }
        return false;
    }
}

/// <summary>
/// Named color ramps, each paired with a vertex color, and a ramp texture loaded on demand.
/// </summary>
public class MultiColorRampData : MonoBehaviour
{
    [ReadOnly]
    [SerializeField]
    protected List<ColorRampData> m_ColorRampDataList = new List<ColorRampData>();

    [ReadOnly]
    [SerializeField]
    protected Texture m_ColorRampTexture = null;

    public List<ColorRampData> Ramps
    {
        get
        {
            return m_ColorRampDataList;
        }
    }
    public Texture ColorRampTexture
    {
        get
        {
            LoadRampTexture();
            return m_ColorRampTexture;
        }
        set
        {
            m_ColorRampTexture = value;
        }
    }
    public int RampCount
    {
        get
        {
            return m_ColorRampDataList.Count;
        }
    }

    public void AddColorRampData(string colorRampName, Color colorRampVertexColor)
    {
        AddColorRampData(new ColorRampData(colorRampName, colorRampVertexColor));
    }
    public void AddColorRampData(ColorRampData colorRampData)
    {
        // Ramp names are kept unique; a repeated name is logged and not added.
        if (!m_ColorRampDataList.Any(x => x.Name == colorRampData.Name))
        {
            m_ColorRampDataList.Add(colorRampData);
        }
        else
        {
            Debug.LogError("Color ramp with name " + colorRampData.Name + " already exists!");
        }
    }

    public void Clear()
    {
        m_ColorRampDataList.Clear();
    }

    /// <summary>
    /// Returns null when no ramp has that name.
    /// </summary>
    public ColorRampData GetColorRampData(string colorRampName)
    {
        return m_ColorRampDataList.Find(x => x.Name == colorRampName);
    }

    /// <summary>
    /// A missing ramp logs an error and falls back to white.
    /// </summary>
    public Color GetVertexColorForColorRamp(string colorRampName)
    {
        ColorRampData colorRampData = GetColorRampData(colorRampName);
        if(colorRampData != null)
        {
            return colorRampData.VertexColor;
        }

        Debug.LogError("Color ramp with name " + colorRampName + " could not be found. Returning white vertex color, which should not apply a color ramp.");
        return Color.white;
    }

    /// <summary>
    /// Loads a Texture2D named after this GameObject. If the load finds nothing, the field stays
    /// null and the load is retried on the next access.
    /// </summary>
    private void LoadRampTexture()
    {
        if (m_ColorRampTexture == null)
        {
            m_ColorRampTexture = Resources.Load<Texture2D>(name);
        }
    }
}

/// <summary>
/// Holds a Bounds value whose height can be animated with DOTween.
/// </summary>
public class BoundsEntry : MonoBehaviour
{
    [SerializeField]
    protected Bounds m_Bounds = new Bounds();

    protected DG.Tweening.Tweener m_ExpandingTweener = null;

    public Bounds Bounds
    {
        get
        {
            return m_Bounds;
        }
    }

    /// <summary>
    /// Killing the tween stops it from calling its setter on this component after destruction.
    /// </summary>
    private void OnDestroy()
    {
        if (m_ExpandingTweener != null)
        {
            m_ExpandingTweener.Kill();
            m_ExpandingTweener = null;
        }
    }

    /// <summary>
    /// Takes effect at once, but a running tween keeps writing the whole size and overrides this.
    /// </summary>
    public void SetBoundsSize(Vector3 size)
    {
        m_Bounds.size = size;
    }

    /// <summary>
    /// Any previous tween is killed first so that two tweens do not write the size at once. The
    /// target keeps x and z as they are at call time and changes only y. Because Bounds is a
    /// struct, the lambdas read and write the field itself and not a copy.
    /// </summary>
    public void ExpandTo(float height, float duration)
    {
        if (m_ExpandingTweener != null)
        {
            m_ExpandingTweener.Kill();
        }

        Vector3 sizeVector = m_Bounds.size;
        sizeVector.y = height;

        m_ExpandingTweener = DG.Tweening.DOTween.To(
            () => m_Bounds.size,
            x => m_Bounds.size = x,
            sizeVector,
            duration
            );
    }
}

/// <summary>
/// Base type for cookbook pages. Save, Load and Init do nothing unless a page overrides them; the
/// open, close, shown and hidden hooks and the listener registration must be implemented.
/// </summary>
public abstract class CookbookPageBase : MonoBehaviour
{
    public virtual void SavePage() { }
    public virtual void LoadPage() { }

    public virtual void Init() { }

    public abstract void OnPageOpen();
    public abstract void OnPageClose();

    public abstract void OnPageShown();
    public abstract void OnPageHidden();

    /// <summary>
    /// Pages report page change requests through this listener, using
    /// CookbookController.PageChangeRequestData.
    /// </summary>
    public abstract void AddPageChangeListener(Action<CookbookController.PageChangeRequestData> listener);
}
