/*
 * Tests the dress-up mirror parts: the drag-driven rotation slider, the pet mirror's cat anchor,
 * the full mirror flow from opening to saving a worn top, and how visual data hands textures to
 * renderer materials. Touches are fed through Input.SetTouches, with one EngineLoop step per
 * touch. The flow test opens the mirror through FlowManager and builds its view in a sceneLoaded
 * handler. A finally block undoes that test's changes to the shared pack, the handler and the
 * loaded asset.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using TelraTia.PackDefinitionModule;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestScene;

[Collection("Engine")]
public class DressUpMirrorTests : EngineTest
{
    /// <summary>
    /// Sends one horizontal touch at screen height 540, advances a single 30 fps frame and returns
    /// the anchor's y angle afterwards; deltaX is the move the handler sees since the previous
    /// touch.
    /// </summary>
    private static float DragTo(TouchPhase phase, float x, float deltaX, Transform anchor)
    {
        Input.SetTouches(new Touch { phase = phase, position = new Vector2(x, 540f), deltaPosition = new Vector2(deltaX, 0f) });
        EngineLoop.Step(1f / 30f);
        return anchor.localEulerAngles.y;
    }

    [Fact]
    public void DraggingAcrossTheMirrorTurnsTheCharacterAgainstTheDragOncePastTheThresholdAndWrapsAtAFullTurn()
    {
        // The slider runs from 360 down to 0 and sits on its own collider, away from the screen point dragged.
        RalvovikUISlider slider = new GameObject("RotationSlider").AddComponent<RalvovikUISlider>();
        slider.transform.position = new Vector3(0f, -500f, 10f);
        slider.gameObject.AddComponent<BoxCollider>();
        Transform min = new GameObject("Min").transform, max = new GameObject("Max").transform;
        min.SetParent(slider.transform, false);
        max.SetParent(slider.transform, false);
        max.localPosition = new Vector3(10f, 0f, 0f);
        slider.m_MinValue = 360f;
        slider.m_MaxValue = 0f;
        SetDeclared(slider, "m_MinBound", min);
        SetDeclared(slider, "m_MaxBound", max);
        // With values running from 360 down to 0, the middle ratio starts the slider at 360 + 0.5
        // × (0 − 360) = 180, which the anchor is expected to show after Initialize.
        SetDeclared(slider, "m_InitialRatio", 0.5f);
        SetDeclared(slider, "m_Camera", new GameObject("GUICamera").AddComponent<Camera>());
        Transform anchor = new GameObject("CharacterAnchor").transform;
        VirtualMirrorRotationSlider rotation = new GameObject("VirtualMirrorRotationSlider").AddComponent<VirtualMirrorRotationSlider>();
        SetDeclared(rotation, "m_CharacterRotationSlider", slider);
        SetDeclared(rotation, "m_CharacterRotationTouchHandler", rotation.gameObject.AddComponent<UITouchHandler>());
        SetDeclared(rotation, "m_RotationAnchor", anchor);

        rotation.Initialize();
        Assert.Equal(180f, anchor.localEulerAngles.y, 2);

        // 60 pixels stay under the drag threshold (5% of a 1920 wide screen); the next 60 pass it and turn the other way.
        DragTo(TouchPhase.Began, 900f, 0f, anchor);
        // 60 pixels is below the 96 pixel threshold, so the angle stays at 180.
        Assert.Equal(180f, DragTo(TouchPhase.Moved, 960f, 60f, anchor), 2);
        // 120 pixels in total passes the threshold, and the angle moves against the drag by one
        // degree per pixel of this move: 180 − 60 = 120.
        Assert.Equal(120f, DragTo(TouchPhase.Moved, 1020f, 60f, anchor), 2);
        // A move of −300 turns the other way, 120 + 300 = 420, which wraps at a full turn to 60;
        // the slider's own value follows to 60.
        Assert.Equal(60f, DragTo(TouchPhase.Moved, 720f, -300f, anchor), 2);
        Assert.Equal(60f, slider.CurrentValue, 2);
        DragTo(TouchPhase.Ended, 720f, 0f, anchor);
        // Clears the touch list so no touch lingers into later frames or tests.
        Input.SetTouches();
    }
    [Fact]
    public void ACatOnThePetMirrorSitsOnItsAnchorMovedByTheCatOffset()
    {
        PetVirtualMirrorCharacterController controller = new GameObject("PetVirtualMirror").AddComponent<PetVirtualMirrorCharacterController>();
        Transform anchor = new GameObject("PetCharacterAnchor").transform;
        anchor.position = new Vector3(5f, 1f, 0f);
        SetDeclared(controller, "m_PetCharacterAnchor", anchor);
        InteractiveObject cat = new GameObject("Blissa").AddComponent<InteractiveObject>();
        cat.transform.position = new Vector3(-3f, 2f, 7f);
        cat.Attributes.Add(GameEnums.eAttributes.CAT);
        AnimalCharacterComponent character = cat.gameObject.AddComponent<AnimalCharacterComponent>();
        SetDeclared(character, "m_WishReceiver", cat.gameObject.AddComponent<WishReceiver>());
        cat.InteractiveComponents.Add(character);
        SetDeclared(controller, "m_Character", cat);

        // The private anchor setup is called directly by reflection, without the rest of the
        // controller's start-up.
        typeof(PetVirtualMirrorCharacterController).GetMethod("InitializeCharacterAnchor", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(controller, null);

        Assert.Same(anchor, cat.transform.parent);
        // The expected local position is the cat offset alone; neither the cat's earlier world
        // position (−3, 2, 7) nor the anchor's (5, 1, 0) shows in it once the cat is parented.
        Assert.True(Vector3.Distance(new Vector3(0.02f, 0.02f, -0.21f), cat.transform.localPosition) < 1e-4f);
    }

    [Fact]
    public void AMirrorOpenedOnACharacterShowsHerTopsTrayPutsOnATappedTopAndKeepsItInHerSave()
    {
        LaunchScene();
        CharacterComponent character = Ralvovik();
        // The characters service's private data entry for this character is pointed at the test's
        // character component, so the mirror dresses this component.
        SetDeclared(((IDictionary)GetDeclared(ApplicationServices.Instance.CharactersService, "m_CharactersData"))[GameEnums.eCharacters.RALVOVIK], "m_CharacterComponent", character);
        string topName = VirtualMirrorTopsList.WinnableObjects[0].WinnableObjectName;
        InteractiveObject top = Top(topName);
        List<PackItem> freeItems = PackDefinition.Instance.GetPack("DefaultPack").Items;
        // Adding the top to the default pack's items makes it one of the free items; the finally
        // block removes this last entry again.
        freeItems.Add(new PackItem { Name = topName });
        // The mirror's scene holds its view.
        System.Action<Scene, LoadSceneMode> onLoaded = (scene, mode) =>
        {
            GameObject root = new GameObject(scene.name);
            // The scene property is set by reflection so the new root counts as part of the scene
            // just loaded.
            typeof(GameObject).GetProperty("scene").SetValue(root, scene);
            Fill(root.AddComponent<VirtualMirrorView>());
        };
        SceneManager.sceneLoaded += onLoaded;
        try
        {
            FlowManager.Instance.TriggerAction("GO_TO_VIRTUAL_MIRROR", new Dictionary<string, object> { { "CHARACTER_KEY", GameEnums.eCharacters.RALVOVIK } });
            // Two seconds at 30 fps give the scene time to load and the mirror view time to open
            // before its tray is read.
            EngineLoop.Run(1f / 30f, 60);
            Tray tops = (Tray)GetDeclared(FlowManager.Instance.CurrentView.GetComponentInChildren<VirtualMirrorTrayHandler>(), "m_TopsTray");
            Assert.False(tops.IsHidden);

            HouseDraggableItemContainer topItem = tops.BDHScrollItemController.ItemContainers.ConvertAll(c => c.GetComponent<HouseDraggableItemContainer>()).Find(c => c.m_ItemId == topName);
            // A touch that begins and ends on the item with no move in between acts as a tap that
            // puts the top on.
            topItem.OnTouchBegan(new TouchEvent());
            topItem.OnTouchEnded(new TouchEvent());
            Assert.True(character.CharacterCustomizations.IsWearingCustomization(topName));
            ((VirtualMirrorView)FlowManager.Instance.CurrentView).OnCloseButtonFired();
            // The top's name must appear in the JSON of the character data loaded back from the
            // save once the view is closed.
            Assert.Contains(topName, Newtonsoft.Json.JsonConvert.SerializeObject(ApplicationServices.Instance.SaveManagerService.LoadCharacterData()["RALVOVIK"]));
        }
        finally
        {
            SceneManager.sceneLoaded -= onLoaded;
            freeItems.RemoveAt(freeItems.Count - 1);
            // The top asset loaded by Top is released so later tests do not share it.
            Resources.UnloadAsset(top);
        }
    }

    [Fact]
    public void ATextureGivenToInitialisedVisualsKeepsEachRenderersOwnMaterialInEverySlot()
    {
        MeshRenderer bare = new GameObject("Bare").AddComponent<MeshRenderer>();
        MeshRenderer top = new GameObject("Top").AddComponent<MeshRenderer>();
        MeshRenderer hair = new GameObject("Hair").AddComponent<MeshRenderer>();
        // The hair renderer's first slot shares the top's material, and its second slot has a
        // material of its own; both start with no texture.
        top.sharedMaterial = new Material(Shader.Find("Standard")) { mainTexture = null };
        hair.sharedMaterials = new[] { top.sharedMaterial, new Material(Shader.Find("Standard")) { mainTexture = null } };
        VisualBehaviourData clothes = new VisualBehaviourData { m_Renderers = { bare, top } };
        VisualBehaviourData onCharacter = new VisualBehaviourData { m_Renderers = { hair }, m_VisualComponentShape = GameEnums.eVisualComponentShape.ON_CHARACTER };
        Texture ramp = new Texture2D(1, 1, TextureFormat.RGBA32, false);
        foreach (VisualBehaviourData visual in new[] { clothes, onCharacter })
        {
            visual.Initialize();
            visual.SetTexture(ramp);
        }

        // The bare renderer had no material and is still left without one after the texture is
        // given.
        Assert.Null(bare.sharedMaterial);
        Assert.Same(ramp, top.sharedMaterial.mainTexture);
        // The hair keeps both of its slots, and the material in its second slot shows the ramp.
        Assert.Equal(2, hair.sharedMaterials.Length);
        Assert.Same(ramp, hair.sharedMaterials[1].mainTexture);
    }

    [Fact]
    public void ASkinTextureGivenToATopBeforeItsVisualIsInitialisedShowsOnItsRenderer()
    {
        MeshRenderer top = new GameObject("Top").AddComponent<MeshRenderer>();
        VisualBehaviourData visual = new VisualBehaviourData { m_Renderers = { top } };
        // The first of the data's own skin shaders, with a main texture slot.
        top.sharedMaterial = new Material(Shader.Find(((List<string>)GetDeclared(visual, "CHARACTER_SHADERS_WITH_SKIN"))[0])) { mainTexture = null };
        Texture skin = new Texture2D(1, 1, TextureFormat.RGBA32, false);

        // The texture is given before Initialize is ever called and still reaches the renderer's
        // material.
        visual.SetCharacterSkinTexture(skin);
        Assert.Same(skin, top.sharedMaterial.mainTexture);
    }
}
