/*
 * Checks the recipe service's matching. IsValidRecipe must accept ingredients in any order and
 * with an extra copy, and the key generated from SelectedValidRecipe must then look up the matched
 * recipe. The first test builds one recipe by hand. The second loads the shipped collection
 * through Init and checks every recipe with its first container and first heat source. It also
 * checks that a sliced tomato stands for a whole one.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class CookingTests
{
    [Fact]
    public void IngredientsFindTheirRecipeInAnyOrderEvenWithARepeatedIngredientAndAnExtraCopyIsDropped()
    {
        RecipeService service = new GameObject("RecipeService").AddComponent<RecipeService>();
        RecipeItem egg = new RecipeItem("Egg", "", RecipeItem.eType.Ingredient);
        RecipeItem flour = new RecipeItem("Flour", "", RecipeItem.eType.Ingredient);
        RecipeItem bowl = new RecipeItem("Bowl", "", RecipeItem.eType.Container);
        Recipe dough = new Recipe();
        service.AddRecipe(dough, egg, egg, flour, bowl);

        // The order differs from the AddRecipe call, yet two eggs, flour and the bowl still match.
        Assert.True(service.IsValidRecipe(false, flour, egg, bowl, egg));
        Assert.Same(dough, service.TryGetRecipeByKey(RecipeService.GenerateRecipeKey(service.SelectedValidRecipe)));
        // A third egg is an extra copy, and the match still holds and selects the same recipe.
        Assert.True(service.IsValidRecipe(false, egg, egg, flour, egg, bowl));
        Assert.Same(dough, service.TryGetRecipeByKey(RecipeService.GenerateRecipeKey(service.SelectedValidRecipe)));
        // Flour and the bowl without the eggs must not match.
        Assert.False(service.IsValidRecipe(false, flour, bowl));
    }

    [Fact]
    public void EachShippedRecipeGivesItsDishFromItsIngredientsInItsContainerOnItsHeatSourceAndCutProduceCountsAsWhole()
    {
        RecipeService service = new GameObject("RecipeService").AddComponent<RecipeService>();
        service.Init();
        Assert.NotEmpty(service.RecipeCollectionSO.Data.Recipes);
        foreach (Recipe recipe in service.RecipeCollectionSO.Data.Recipes)
        {
            List<RecipeItem> items = new List<RecipeItem>(recipe.Ingredients) { service.GetRecipeItem(recipe.ContainerOptions[0].ItemName), service.GetRecipeItem(recipe.HeatSourceOptions[0].ItemName) };
            Assert.True(service.IsValidRecipe(false, items.ToArray()));
            Assert.Same(recipe, service.TryGetRecipeByKey(RecipeService.GenerateRecipeKey(service.SelectedValidRecipe)));
        }

        Assert.True(service.IsValidRecipe(false, new RecipeItem("SlicedTomato", "", RecipeItem.eType.Ingredient), service.GetRecipeItem("Saucepan"), service.GetRecipeItem("StoveTop")));
        Assert.Equal("TomatoSoup", service.TryGetRecipeByKey(RecipeService.GenerateRecipeKey(service.SelectedValidRecipe)).FinalProduct.ItemName);
        // A whole tomato in a saucepan with no heat source must not match.
        Assert.False(service.IsValidRecipe(false, new RecipeItem("Tomato", "", RecipeItem.eType.Ingredient), service.GetRecipeItem("Saucepan")));
    }
}
