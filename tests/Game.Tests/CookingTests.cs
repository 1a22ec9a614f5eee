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

        Assert.True(service.IsValidRecipe(false, flour, egg, bowl, egg));
        Assert.Same(dough, service.TryGetRecipeByKey(RecipeService.GenerateRecipeKey(service.SelectedValidRecipe)));
        Assert.True(service.IsValidRecipe(false, egg, egg, flour, egg, bowl));
        Assert.Same(dough, service.TryGetRecipeByKey(RecipeService.GenerateRecipeKey(service.SelectedValidRecipe)));
        Assert.False(service.IsValidRecipe(false, flour, bowl));
    }
}
