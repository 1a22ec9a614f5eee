/*
 * Exercises kitchen code: stove and sink processors, choice and timing of transformation data,
 * cake toppings and slicing, cookbook scrolling and new-recipe flags, liquid and juicer saves,
 * outline pooling and burning notifications. Item builds an inactive object, adds and fills the
 * requested components in order, records attributes and the component list, then activates it;
 * tests call Initialize themselves afterwards. Dropped builds DROPPED_ON transformation data and
 * Anchors hangs named child transforms under a stackable, so setups are assembled without prefabs.
 * Timed checks advance the engine with EngineLoop.Run or Step in 0.1 s increments, then assert on
 * the state reached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GameEnums;
using static TestScene;

[Collection("Engine")]
public class CookingToolsTests : EngineTest
{
    // An interactive object holding the given components, their serialized fields filled as the engine's loader does.
    private static InteractiveObject Item(string name, eAttributes[] attributes, params Type[] components)
    {
        GameObject item = new GameObject(name);
        // The object stays inactive while components are added and filled and is activated only at
        // the end, so Unity runs Awake and OnEnable on these components with their fields already
        // filled.
        item.SetActive(false);
        InteractiveObject interactiveObject = item.AddComponent<InteractiveObject>();
        List<BaseInteractiveComponent> list = new List<BaseInteractiveComponent>();
        foreach (Type type in components)
        {
            list.Add((BaseInteractiveComponent)item.AddComponent(type));
            Program.Fill(list[list.Count - 1], item.transform, 0);
        }
        Program.Fill(interactiveObject, item.transform, 0);
        interactiveObject.Attributes.AddRange(attributes);
        // The list keeps the order of the types passed, so InteractiveComponents[0] is the first
        // type given, which the cream test relies on.
        Set(interactiveObject, "m_InteractiveComponents", list);
        item.SetActive(true);
        return interactiveObject;
    }

    private static TransformationData Dropped(BaseTransformationAnimationComponent animation = null, eTransformationProcessCondition condition = eTransformationProcessCondition.WAIT_FOR_ME)
    {
        // Builds data fired by DROPPED_ON, with no animation and WAIT_FOR_ME unless others are
        // given; other fields keep their defaults.
        TransformationData data = new TransformationData();
        data.ActionTypes.Add(eActionType.DROPPED_ON);
        Set(data, "m_TransformationAnimationComponent", animation);
        Set(data, "m_ProcessCondition", condition);
        return data;
    }

    [Fact]
    public void AStoveShakesItsFoodASinkHoldsTenDishesAndAShortestWaitKeepsTheOnlyAnimation()
    {
        LaunchScene();
        InteractiveObject pan = Item("Pan", new[] { eAttributes.FOOD }, typeof(StackableComponent));
        GameObject begin = new GameObject("Begin");
        begin.SetActive(false);
        begin.transform.SetParent(pan.transform);
        // A begin state with ID "BEGIN" sits under the pan before the stove processor is added,
        // and SetCurrentState(BEGIN) then selects it.
        begin.AddComponent<StoveTopBeginState>().m_ProcessorStateID = "BEGIN";
        begin.SetActive(true);
        StoveTopProcessorContext stove = pan.gameObject.AddComponent<StoveTopProcessorContext>();
        Set(stove, "m_StackableComponent", pan.GetInteractiveComponent<StackableComponent>());
        pan.Initialize();
        stove.SetCurrentState(eProcessorStateID.BEGIN);
        // After five steps of 0.1 s the pan's scale must have left Vector3.one, showing the begin
        // state shakes the food.
        EngineLoop.Run(0.1f, 5);
        Assert.NotEqual(Vector3.one, pan.transform.localScale);

        InteractiveObject sink = Item("KitchenSink", new eAttributes[0], typeof(KitchenSinkComponent), typeof(VFXComponent));
        KitchenSinkComponent washer = sink.GetInteractiveComponent<KitchenSinkComponent>();
        ((List<TransformationData>)Get(washer, "m_TransformationDatas")).Add(Dropped());
        sink.Initialize();
        // Eleven plates, i from 0 to 10: the first ten are accepted, and at i = 10 the sink
        // already holds ten, so IsTransformationPossible must return false.
        for (int i = 0; i <= 10; i++)
        {
            InteractiveObject plate = Item("Plate", new eAttributes[0], typeof(TransformationComponent));
            plate.Initialize();
            Assert.Equal(i < 10, washer.IsTransformationPossible(plate.GetInteractiveComponent<TransformationComponent>(), eActionType.DROPPED_ON));
            washer.ProcessTransformation(plate.GetInteractiveComponent<TransformationComponent>(), eActionType.DROPPED_ON);
        }

        InteractiveObject dough = Item("Dough", new eAttributes[0], typeof(TransformationComponent));
        TestTransformationAnimationComponent rolling = dough.gameObject.AddComponent<TestTransformationAnimationComponent>();
        Program.Fill(rolling, dough.transform, 0);
        TransformationComponent doughTransformation = dough.GetInteractiveComponent<TransformationComponent>();
        ((List<TransformationData>)Get(doughTransformation, "m_TransformationDatas")).Add(Dropped(rolling, eTransformationProcessCondition.WAIT_FOR_SHORTEST));
        dough.Initialize();
        InteractiveObject bowl = Item("Bowl", new eAttributes[0], typeof(TransformationComponent));
        bowl.Initialize();
        bool completed = false;
        doughTransformation.m_OnTransformationComplete = created => completed = true;
        doughTransformation.ProcessTransformation(bowl.GetInteractiveComponent<TransformationComponent>(), eActionType.DROPPED_ON);
        // Completion is not reported synchronously; it must arrive within eight steps of 0.1 s.
        Assert.False(completed);
        EngineLoop.Run(0.1f, 8);
        Assert.True(completed);
    }

    [Fact]
    public void AMaskNoOneWearsReportsTheEndOfItsAnimation()
    {
        LaunchScene();
        InteractiveObject mask = Item("Mask", new eAttributes[0], typeof(TransformationComponent));
        mask.Initialize();
        TransformationComponent maskTransformation = mask.GetInteractiveComponent<TransformationComponent>();
        MaskTransformationAnimationComponent animation = mask.gameObject.AddComponent<MaskTransformationAnimationComponent>();
        bool completed = false;
        // The callback is set before Play; the assertion right after Play shows completion is
        // reported at once for a mask with no wearer, with no engine step.
        animation.m_OnPlayComplete = (data, reflected) => completed = true;

        animation.Play(new TransformationAnimationData(maskTransformation, maskTransformation, eActionType.DROPPED_ON, Dropped(animation)), maskTransformation);

        Assert.True(completed);
    }

    [Fact]
    public void CandlesKeepTheCakesFruitADragCancelsTheFirstCookbookEntryAndViewedRecipesAreNoLongerNew()
    {
        GameServices services = Services();
        // A fresh VFX service object is written into the services before the cake is built.
        Set(services, "m_GameVFXService", new GameObject("GameVFXService").AddComponent<GameVFXService>());
        // No topping art ships, so the cake is of no level: toppings are recorded but none is drawn.
        InteractiveObject cake = Item("Cake", new eAttributes[0], typeof(CakeVisualBehaviourComponent), typeof(CakeTransformationComponent));
        CakeVisualBehaviourComponent toppings = cake.GetInteractiveComponent<CakeVisualBehaviourComponent>();
        toppings.Load(new Hashtable { { "SavedToppingType", "APPLE" } });
        Set(cake, "m_RegisterObject", false);
        cake.Initialize();
        // Applying CANDLE must not replace the fruit topping loaded earlier, so the save still
        // reports APPLE.
        toppings.ApplyTopping(eToppingsType.CANDLE);
        Assert.Equal("APPLE", toppings.Save()["SavedToppingType"]);

        // A camera tagged MainCamera gives the scene one that Camera.main returns.
        new GameObject("MainCamera") { tag = "MainCamera" }.AddComponent<Camera>();
        BaseEntryScroller scroller = new GameObject("Scroller").AddComponent<BaseEntryScroller>();
        RecipeScrollerEntry entry = new GameObject("Entry").AddComponent<RecipeScrollerEntry>();
        Program.Fill(entry, entry.transform, 0);
        // Anchors one unit above and below give the entry a height of 2 around its centre.
        entry.EntryLimitsData.TopAnchor.localPosition = Vector3.up;
        entry.EntryLimitsData.BottomAnchor.localPosition = Vector3.down;
        ((List<ScrollerEntry>)Get(scroller, "m_BoundsEntries")).Add(entry);
        UIButton entryButton = (UIButton)Get(entry, "m_RecipeScrollerEntryButton");
        bool fired = false;
        entryButton.ButtonFiredResponse += () => fired = true;
        // One touch at screen centre with an upward delta is reused for all four calls below.
        TouchEvent touch = new TouchEvent { position = new Vector2(Screen.width / 2f, Screen.height / 2f), deltaPosition = Vector2.up, phase = TouchPhase.Ended };
        // Order matters: the button sees the touch begin, the scroller sees it move and end, then
        // the button sees it end; the scroller's move makes it a drag, so the button must not
        // fire.
        entryButton.OnTouchBegan(touch);
        scroller.OnTouchMoved(touch);
        scroller.OnTouchEnded(touch);
        entryButton.OnTouchEnded(touch);
        Assert.False(fired);

        // The first recipe's first key is marked discovered but not viewed, which must make the
        // category's navigation button report a new recipe.
        Recipe recipe = ApplicationServices.Instance.RecipeService.RecipeCollectionSO.Data.Recipes[0];
        string key = recipe.RecipeKeys[0];
        SaveManager.Instance.Save(key + RecipeService.RECIPE_DISCOVERED_SAVE_KEY, true);
        SaveManager.Instance.Save(key + RecipeService.RECIPE_VIEWED_SAVE_KEY, false);
        HomePageNavigationButton category = new GameObject("Category").AddComponent<HomePageNavigationButton>();
        Program.Fill(category, category.transform, 0);
        category.Init(new CookbookController.PageChangeRequestData { m_CategorySearch = recipe.Category, m_IngredientSearch = new RecipeItem { ItemName = "" } });
        Assert.True(category.HasNewRecipe);
        // Marking it viewed and refreshing the button must clear the new-recipe flag.
        SaveManager.Instance.Save(key + RecipeService.RECIPE_VIEWED_SAVE_KEY, true);
        category.RefreshVisuals();
        // Both keys are removed so later tests see this recipe undiscovered.
        SaveManager.Instance.Remove(key + RecipeService.RECIPE_DISCOVERED_SAVE_KEY);
        SaveManager.Instance.Remove(key + RecipeService.RECIPE_VIEWED_SAVE_KEY);
        Assert.False(category.HasNewRecipe);
    }

    [Fact]
    public void AScrollerEntryWhoseLeftAnchorIsLeftOfItsRightOneHasAPositiveWidth()
    {
        ScrollerEntry entry = new GameObject("Entry").AddComponent<RecipeScrollerEntry>();
        Program.Fill(entry, entry.transform, 0);
        // Left anchor at x = -1 and right at x = 1: Width is 1 - (-1) = 2 and WidthExtent is half
        // of that, 1.
        entry.EntryLimitsData.LeftAnchor.localPosition = Vector3.left;
        entry.EntryLimitsData.RightAnchor.localPosition = Vector3.right;

        Assert.Equal(2f, entry.Width);
        Assert.Equal(1f, entry.WidthExtent);
    }

    [Fact]
    public void ASaucepanOnTheStoveGetsItsOverlayAndCooksSpaghettiFromNoodlesAndATomato()
    {
        GameScene();
        InteractiveObject stove = Item("StoveTop", new[] { eAttributes.HEAT_SOURCE }, typeof(StackableComponent));
        // The stove's pan anchor is moved to (1, 0, 0); the cooked dish is later expected at
        // exactly this point.
        Anchors(stove.GetInteractiveComponent<StackableComponent>(), "PanAnchor")[0].position = Vector3.right;
        InteractiveObject pan = Item("Saucepan", new eAttributes[0], typeof(CookingAnchorGroupStackableComponent), typeof(CookingInterfaceLoaderComponent), typeof(CookingTransformationComponent), typeof(SaucePanVFXComponent));
        CookingAnchorGroupStackableComponent slots = pan.GetInteractiveComponent<CookingAnchorGroupStackableComponent>();
        // Three ingredient slots plus a final-product anchor; the first three get BoxColliders as
        // ingredient bounds and the fourth becomes m_FinalProductAnchor.
        List<Transform> anchors = Anchors(slots, "Ingredient0", "Ingredient1", "Ingredient2", "FinalProduct");
        SetDeclared(slots, "m_FinalProductAnchor", anchors[3]);
        SetDeclared(slots, "m_IngredientsAnchorBounds", anchors.GetRange(0, 3).ConvertAll(anchor => anchor.gameObject.AddComponent<BoxCollider>()));
        // The transformation component is wired to the pan's own interface loader.
        Set(pan.GetInteractiveComponent<CookingTransformationComponent>(), "m_CookingInterfaceLoaderComponent", pan.GetInteractiveComponent<CookingInterfaceLoaderComponent>());
        stove.Initialize();
        pan.Initialize();
        // Initializing the pan must load its cooking overlay and point it back at the pan.
        CookingInterfaceComponent overlay = pan.GetInteractiveComponent<CookingInterfaceLoaderComponent>().LoadedCookingInterfaceComponent;
        Assert.Same(pan, overlay.ReferenceCookingTool);
        // The dish's prefab is house content; as the house holds it, it stacks.
        InteractiveObject dish = Resources.Load<InteractiveObject>("Prefabs/Gameplay/Kitchen/Food/Spaghetti");
        dish.InteractiveComponents.Add(dish.gameObject.AddComponent<StackableComponent>());
        Fill(dish.InteractiveComponents[0]);

        foreach (string name in new[] { "Noodles", "Tomato" })
        {
            InteractiveObject food = Item(name, new[] { eAttributes.FOOD }, typeof(StackableComponent));
            // Each food gets a collider before Initialize and is then stacked into the pan's
            // slots.
            SetDeclared(food, "m_Collider", food.gameObject.AddComponent<BoxCollider>());
            food.Initialize();
            slots.StackChild(food.GetInteractiveComponent<StackableComponent>(), true);
        }
        // Noodles and tomato are both in before the pan is stacked onto the stove, which carries
        // HEAT_SOURCE.
        stove.GetInteractiveComponent<StackableComponent>().StackChild(slots, true);
        // Thirty steps of 0.1 s give 3 s for the cook; the result is then found by formatted name
        // among all live interactive objects.
        EngineLoop.Run(0.1f, 30);
        InteractiveObject spaghetti = Array.Find(UnityEngine.Object.FindObjectsOfType<InteractiveObject>(), item => item.CachedFormattedName == "Spaghetti");
        Assert.Equal(Vector3.right, spaghetti.transform.position);
    }

    [Fact]
    public void ADropSpawnsTheResultOfTheEntryThatStartedItAndAGlassSavesItsLatestSlicedFruit()
    {
        GameScene().GameVFXService.Init();
        InteractiveObject dough = Item("Dough", new eAttributes[0], typeof(TransformationComponent));
        TransformationComponent doughTransformation = dough.GetInteractiveComponent<TransformationComponent>();
        // A reactor-only entry for the same drop sits before the entry the dough starts with.
        TransformationData reactorOnly = Dropped();
        // Not an initiator entry, so when the dough starts the drop this entry must be passed over
        // even though it comes first.
        Set(reactorOnly, "m_ActivateAsInitiator", false);
        Set(reactorOnly, "m_PrefabToInstantiateOnInteractionSuccess", "Prefabs/Gameplay/Kitchen/Food/PieCrust");
        TransformationData rolled = Dropped();
        Set(rolled, "m_PrefabToInstantiateOnInteractionSuccess", "Prefabs/Gameplay/Kitchen/Food/FlatDough");
        ((List<TransformationData>)Get(doughTransformation, "m_TransformationDatas")).AddRange(new[] { reactorOnly, rolled });
        dough.Initialize();
        InteractiveObject bowl = Item("Bowl", new eAttributes[0], typeof(TransformationComponent));
        bowl.Initialize();
        InteractiveObject created = null;
        doughTransformation.m_OnTransformationComplete = result => created = result;
        doughTransformation.ProcessTransformation(bowl.GetInteractiveComponent<TransformationComponent>(), eActionType.DROPPED_ON);
        // FlatDough, not PieCrust: the spawned result belongs to the entry the dough started with.
        Assert.Equal("FlatDough", created.CachedFormattedName);

        InteractiveObject glass = Item("Glass", new eAttributes[0], typeof(LiquidContainerTransformationComponent), typeof(VisualBehaviourComponent));
        glass.Initialize();
        LiquidContainerTransformationComponent drink = glass.GetInteractiveComponent<LiquidContainerTransformationComponent>();
        foreach (string fruit in new[] { "LemonHalf", "OrangeHalf" })
        {
            // Each slice carries LIQUID_CONTAINER_ATTACHABLE; lemon goes in first, then orange.
            InteractiveObject slice = Item(fruit, new[] { eAttributes.LIQUID_CONTAINER_ATTACHABLE }, typeof(TransformationComponent));
            slice.Initialize();
            drink.ProcessTransformation(slice.GetInteractiveComponent<TransformationComponent>(), eActionType.DROPPED_ON, null);
        }
        // The save keeps only the latest fruit, so OrangeHalf replaces LemonHalf.
        Assert.Equal("OrangeHalf", drink.Save()["HAS_SLICED_FRUIT_SAVE_KEY"]);
    }

    [Fact]
    public void AJuicerNoFruitWasDroppedOnLoadsBackFromItsSave()
    {
        InteractiveObject juicer = Item("Juicer", new eAttributes[0], typeof(JuicerFruitChangeTransformationComponent));
        JuicerFruitChangeTransformationComponent fruit = juicer.GetInteractiveComponent<JuicerFruitChangeTransformationComponent>();

        // A juicer nothing was dropped on is saved and reloaded; its fruit type must come back as
        // NONE.
        fruit.Load(fruit.Save());

        Assert.Equal("NONE", fruit.Save()["CurrentTransformableFruitType"]);
    }

    [Fact]
    public void AGlassDestroyedWhileOutlinedGivesItsOutlineBackToThePool()
    {
        HighlightProviderService highlights = GameScene().HighlightProviderService;
        highlights.Init();
        MeshExtensions.Init();
        List<InteractiveObjectHighlight> pool = (List<InteractiveObjectHighlight>)Get(highlights, "m_InteractiveObjectHighlights");
        // The pool size is noted before the glass takes an outline.
        int pooled = pool.Count;
        InteractiveObject glass = Item("Glass", new eAttributes[0], typeof(VisualBehaviourComponent));
        VisualBehaviourComponent visual = glass.GetInteractiveComponent<VisualBehaviourComponent>();
        // An empty mesh on a filter in the visual container gives the outline a mesh to work on.
        visual.MeshFilters.Add(visual.VisualContainer.gameObject.AddComponent<MeshFilter>());
        visual.MeshFilters[0].sharedMesh = new Mesh();
        glass.Initialize();

        visual.SetHighLightMode(true, eVisualHighlightType.MESH_OUTLINE);
        // Destruction starts while the outline is on; one zero-length step lets it complete, after
        // which the pool must be back at its starting size.
        glass.StartDestruction();
        EngineLoop.Step(0f);
        Assert.Equal(pooled, pool.Count);
    }

    [Fact]
    public void ACutCakesSlicesKeepTheFruitCreamAndCandlesOfTheLayersStackedOnItsPlainBottom()
    {
        GameScene().GameVFXService.Init();
        List<InteractiveObject> layers = new List<InteractiveObject>();
        foreach (string name in new[] { "CakeBottom", "CakeMiddle", "CakeTop" })
        {
            InteractiveObject layer = Item(name, new eAttributes[0], typeof(StackableComponent), typeof(CakeVisualBehaviourComponent), typeof(CakeTransformationComponent));
            Set(layer.GetInteractiveComponent<CakeTransformationComponent>(), "m_CakeType", eCakeType.CHOCOLATE);
            // The bottom layer loads nothing and stays plain, while the middle and top load
            // strawberries, whipped cream and candles; each new layer is stacked onto the one
            // before.
            if (layers.Count > 0)
                layer.GetInteractiveComponent<CakeVisualBehaviourComponent>().Load(new Hashtable { { "SavedToppingType", "STRAWBERRIES" }, { "HasWhippedCream", true }, { "HasCandles", true } });
            Anchors(layer.GetInteractiveComponent<StackableComponent>(), "LayerAnchor");
            Set(layer, "m_RegisterObject", false);
            layer.Initialize();
            if (layers.Count > 0)
                layers[layers.Count - 1].GetInteractiveComponent<StackableComponent>().StackChild(layer.GetInteractiveComponent<StackableComponent>(), true);
            layers.Add(layer);
        }
        InteractiveObject knife = Item("Knife", new[] { eAttributes.CUTTING }, typeof(TransformationComponent));
        Set(knife, "m_RegisterObject", false);
        knife.Initialize();
        InteractiveObject slicePiece = Item("CakeSlice", new eAttributes[0], typeof(CakeVisualBehaviourComponent));
        Set(slicePiece, "m_RegisterObject", false);
        slicePiece.Initialize();
        CakeVisualBehaviourComponent slice = slicePiece.GetInteractiveComponent<CakeVisualBehaviourComponent>();
        // The slice group loader holds its slices as the group's prefab does.
        TransformationComponent.m_OnResultInstantiated = group =>
        {
            // Each instantiated group gets a SliceGroupComponent whose only slice is the prepared
            // slicePiece, so the test can read what the cut passed on.
            SliceGroupComponent slices = group.gameObject.AddComponent<SliceGroupComponent>();
            SetDeclared(slices, "m_InteractiveObject", group);
            slices.InteractiveObjects.Add(slicePiece);
            group.InteractiveComponents.Add(slices);
        };
        CakeTransformationComponent cake = layers[0].GetInteractiveComponent<CakeTransformationComponent>();
        SetDeclared(cake, "m_HintDone", true);

        // The knife carries CUTTING and is dragged over the bottom layer; the static hook is
        // cleared in finally so it never carries into other tests.
        try { cake.ProcessTransformation(knife.GetInteractiveComponent<TransformationComponent>(), eActionType.DRAG_OVER); }
        finally { TransformationComponent.m_OnResultInstantiated = null; }

        // The slice takes the toppings of the layers above the plain bottom.
        Assert.Equal(eToppingsType.STRAWBERRIES, slice.CurrentToppingType);
        Assert.True(slice.HasWhippedCream);
        Assert.True(slice.HasCandles);
    }

    [Fact]
    public void CreamOnACakeOrAMuffinKeepsItsColourWhenItsSaveIsLoaded()
    {
        GameScene().GameVFXService.Init();
        // Runs the same check for a cake's visual component and a standalone whipped-cream colour
        // component.
        foreach (Type type in new[] { typeof(CakeVisualBehaviourComponent), typeof(WhippedCreamColorComponent) })
        {
            BaseInteractiveComponent cream = Item("Cream", new eAttributes[0], type).InteractiveComponents[0];
            // PINK is set as a custom parameter on one instance, whose save is loaded into a
            // second; both saves must then agree on the colour key.
            cream.LoadCustomParameters(new Dictionary<string, object> { { "WhippedCreamColorPass", eWhippedCreamColors.PINK } });
            BaseInteractiveComponent loaded = Item("Cream", new eAttributes[0], type).InteractiveComponents[0];

            loaded.Load(cream.Save());

            Assert.Equal(cream.Save()["WhippedCreamColorKey"], loaded.Save()["WhippedCreamColorKey"]);
        }
    }

    [Fact]
    public void ABurningItemsNotificationCarriesItsBurningComponent()
    {
        BurningComponent burning = new GameObject("Pan").AddComponent<BurningComponent>();
        BDHComponentNotifierFactory factory = new BDHComponentNotifierFactory();
        BaseInteractiveComponent owner = null;
        factory.SetNotifyCallback((notifier, parameters) => owner = notifier.Owner);

        // The notifier created for the burning component must report that component as its owner
        // to the callback.
        factory.CreateNotifier(burning).Notify(new KeyValuePair<string, object>("CharacterReactionData", null));

        Assert.Same(burning, owner);
    }

    private static List<Transform> Anchors(StackableComponent stackable, params string[] names)
    {
        // One new transform per name, parented with worldPositionStays false so each sits at the
        // stackable's local origin until moved; the list, in the order given, becomes m_Anchors
        // and is returned.
        List<Transform> anchors = new List<string>(names).ConvertAll(name => new GameObject(name).transform);
        anchors.ForEach(anchor => anchor.SetParent(stackable.transform, false));
        SetDeclared(stackable, "m_Anchors", anchors);
        return anchors;
    }
}
