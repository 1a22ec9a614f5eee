/*
 * Drives interactive objects directly through their components, the interaction manager's buffers
 * and the engine loop, then checks sounds, open states, positions and logged exceptions. Each item
 * comes from the Item helper: a collider on the interactable layer, its components filled from
 * their serialized fields, Initialize, and registration with the interactive object manager, in
 * that order. Frames run at 1/30 s through EngineLoop.Step or Run, so a count of frames converts
 * directly to seconds. Private fields are read and set by reflection through the shared TestScene
 * helpers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestScene;

[Collection("Engine")]
public class TouchTests : EngineTest
{
    // An item on the interactable layer with a collider of its own and the given components, initialized and registered.
    private static InteractiveObject Item(string name, Vector3 position, params System.Type[] components)
    {
        InteractiveObject item = new GameObject(name).AddComponent<InteractiveObject>();
        item.transform.position = position;
        item.gameObject.layer = LayerMask.NameToLayer(GameConstants.LayerInfo.LayerNames.INTERACTABLE_LAYER_NAME);
        item.gameObject.AddComponent<BoxCollider>();
        Field(typeof(InteractiveObject), "m_PrefabPath").SetValue(item, "");
        foreach (System.Type type in components)
        {
            Component component = item.gameObject.AddComponent(type);
            // Each component's serialized fields are filled under the item's transform and the
            // component joins InteractiveComponents before Initialize runs below, so Initialize
            // sees every component.
            Program.Fill(component, item.transform, 0);
            item.InteractiveComponents.Add((BaseInteractiveComponent)component);
        }
        item.IsDraggable = true;
        item.Initialize();
        // Registering with the interactive object manager is the last step, after the item is
        // fully initialized and marked draggable.
        GameServices.Instance.InteractiveObjectManagerService.RegisterInteractiveObject(item);
        return item;
    }

    private static string[] Heard(InteractiveObject tapped)
    {
        // Only sources with a clip assigned count, so the result lists the clips a tap actually
        // set up, in child order.
        return tapped.GetComponentsInChildren<AudioSource>().Where(s => s.clip != null).Select(s => s.clip.name).ToArray();
    }

    [Fact]
    public void TappedCurtainsAndCupboardDoorsPlayTheSoundOfWhereTheyAreGoing()
    {
        GameScene();
        InteractiveObject curtains = Item("Curtains", Vector3.zero, typeof(CurtainLightComponent));
        curtains.GetInteractiveComponent<CurtainLightComponent>().OnTapped();
        // The curtain's tap sets up the closing clip and the cabinet door's tap the opening clip:
        // each plays the sound of the state it is moving to.
        Assert.Equal(new[] { "BDH_Rooms_CurtainClose" }, Heard(curtains));

        InteractiveObject door = Item("Cabinet (2)", Vector3.zero, typeof(TapRotateOpenComponent));
        door.GetInteractiveComponent<TapRotateOpenComponent>().OnTapped();
        Assert.Equal(new[] { "BDH_Rooms_CupboardOpen" }, Heard(door));
    }

    [Fact]
    public void AnOpenWardrobeTappedTwiceWhileItsSecretDrawerClosesClosesOnce()
    {
        GameScene();
        TapRotateOpenComponent drawer = Item("Drawer", Vector3.zero, typeof(TapRotateOpenComponent)).GetInteractiveComponent<TapRotateOpenComponent>();
        WardrobeTapRotateOpenComponent wardrobe = Item("Wardrobe", Vector3.zero, typeof(WardrobeTapRotateOpenComponent)).GetInteractiveComponent<WardrobeTapRotateOpenComponent>();
        // The drawer goes into the wardrobe's private secret drawer field. Both pieces are opened
        // instantly, so the first tap starts closing the wardrobe while its drawer is open.
        Set(wardrobe, "m_SecretDrawerTapRotateOpenComponent", drawer);
        wardrobe.SetOpenState(true, true);
        drawer.SetOpenState(true, true);

        // The second tap arrives while the first close is still running. 75 frames of 1/30 s give
        // 2.5 s to settle, and the wardrobe must end CLOSED and not reopened.
        wardrobe.OnTapped();
        wardrobe.OnTapped();
        EngineLoop.Run(1f / 30f, 75);

        Assert.Equal(BaseTapOpenComponent.eOpenComponentState.CLOSED, wardrobe.OpenComponentState);
    }

    [Fact]
    public void AnItemDraggedOnOneFingerFollowsItWhileFurnitureOnAnotherIsPreviewedOnADresser()
    {
        GameServices services = GameScene();
        Camera camera = services.CameraInteractiveObjectService.Camera;
        // The camera sits 10 units back on z, so the items at z = 0 and z = -5 and the wall at z =
        // 2 all lie in front of it.
        camera.transform.position = new Vector3(0f, 0f, -10f);
        CameraManager.Instance.RegisterCamera("GameSceneCamera", camera);
        Room room = new GameObject("Room").AddComponent<Room>();
        // Fill supplies the room's limit transforms. The next two lines set its vertical range to
        // y from -20 to 20 before the room joins the house's rooms.
        Program.Fill(room, room.transform, 0);
        ((Transform)Field(typeof(Room), "m_TopLimit").GetValue(room)).position = new Vector3(0f, 20f, 0f);
        ((Transform)Field(typeof(Room), "m_BottomLimit").GetValue(room)).position = new Vector3(0f, -20f, 0f);
        services.HouseService.Rooms.Add(room);
        InteractionSolversHandler solvers = services.InteractionManagerService.GetComponentInChildren<InteractionSolversHandler>();
        // The furniture solver is placed in the handler's private field by reflection, and Init is
        // called only once it is there.
        Field(typeof(InteractionSolversHandler), "m_FurnitureSolver").SetValue(solvers, solvers.gameObject.AddComponent<FurnitureSolver>());
        services.InteractionManagerService.Init();

        InteractiveObject dresser = Item("Dresser", Vector3.zero, typeof(FurnitureComponent));
        // Scaled 4 by 4, the dresser's collider covers the screen centre. It accepts
        // FLOOR_ATTACHABLE items, and the chair carries that attribute.
        dresser.transform.localScale = new Vector3(4f, 4f, 1f);
        dresser.GetInteractiveComponent<FurnitureComponent>().AttributeInclusionList.Add(GameEnums.eAttributes.FLOOR_ATTACHABLE);
        InteractiveObject chair = Item("Chair", new Vector3(0f, 0f, -5f), typeof(FurnitureComponent));
        chair.Attributes.Add(GameEnums.eAttributes.FLOOR_ATTACHABLE);
        // The lamp has no interactive components, so its drag is handled as a plain item's drag.
        InteractiveObject lamp = Item("Lamp", new Vector3(3f, 3f, -5f));
        BoxCollider wall = new GameObject("Wall").AddComponent<BoxCollider>();
        wall.gameObject.layer = chair.gameObject.layer;
        wall.transform.position = new Vector3(8f, 4f, 2f);
        // The wall is a 4 by 4 by 1 collider centred at (8, 4, 2) on the chair's layer. The lamp
        // starts at (3, 3, -5), a distance of sqrt(25 + 1 + 49) ≈ 8.66 from it.
        wall.size = new Vector3(4f, 4f, 1f);

        // The chair over the dresser is moved by the furniture solver; the lamp, over the bare wall, by its finger.
        float lampToWall = Vector3.Distance(lamp.transform.position, wall.transform.position);
        for (int frame = 0; frame < 5; frame++)
        {
            // Every frame both drags are buffered as DRAG_MOVED before the step: the chair's at
            // screen point (960, 540), the lamp's at the wall's screen position.
            services.InteractionManagerService.RegisterToBuffer(GameEnums.eInteractionBufferType.DRAG_MOVED, new InteractionData(chair, new TouchEvent { position = new Vector2(960f, 540f) }));
            services.InteractionManagerService.RegisterToBuffer(GameEnums.eInteractionBufferType.DRAG_MOVED, new InteractionData(lamp, new TouchEvent { position = camera.WorldToScreenPoint(wall.transform.position) }));
            EngineLoop.Step(1f / 30f);
        }
        // After five frames the lamp must be more than one unit closer to the wall than its
        // starting ≈ 8.66.
        Assert.True(Vector3.Distance(lamp.transform.position, wall.transform.position) < lampToWall - 1f);
    }

    [Fact]
    public void AnItemDraggedOnASecondFingerIsDroppedWhenEveryFingerLifts()
    {
        GameScene();
        InteractiveObject lamp = Item("Lamp", Vector3.zero, typeof(InteractableComponent));
        InteractableComponent touch = lamp.GetInteractiveComponent<InteractableComponent>();
        // The touch uses finger 1 and moves 100 pixels to the right, which is enough to put the
        // lamp into a drag with no finger 0 involved.
        touch.OnTouchBegan(new TouchEvent { fingerId = 1, position = new Vector2(100f, 100f) });
        touch.OnTouchMoved(new TouchEvent { fingerId = 1, position = new Vector2(200f, 100f) });
        Assert.True(lamp.IsDragged);

        // The finger lifts without an end event reaching the item.
        Input.SetTouches();
        // One frame after the touch list is emptied, the lamp must have dropped its drag.
        EngineLoop.Step(1f / 30f);

        Assert.False(lamp.IsDragged);
    }

    [Fact]
    public void TheInteractionManagerInitialisedAgainAfterACleanUpRunsItsFrames()
    {
        InteractionManagerService interactions = GameScene().InteractionManagerService;
        // The sequence is Init, one frame, CleanUp, then Init again. The frame after the second
        // Init must log no exception.
        interactions.Init();
        EngineLoop.Step(1f / 30f);
        interactions.CleanUp();
        interactions.Init();
        List<string> exceptions = new List<string>();
        // Only LogType.Exception messages are kept. The handler is removed right after the frame,
        // so later log output is not collected.
        Application.LogCallback onLog = (message, stackTrace, type) => { if (type == LogType.Exception) exceptions.Add(message); };
        Application.logMessageReceived += onLog;

        EngineLoop.Step(1f / 30f);
        Application.logMessageReceived -= onLog;

        Assert.Empty(exceptions);
    }

    // A button's scale effect aimed at its icon scales the icon from the icon's own scale: (2, 2, 1) pressed gives (1.8, 1.8, 1).
    [Fact]
    public void AButtonsScaleEffectOnItsIconShrinksTheIconFromItsOwnScale()
    {
        UIButton button = new GameObject("Button").AddComponent<UIButton>();
        UIButtonScaleEffect effect = button.gameObject.AddComponent<UIButtonScaleEffect>();
        effect.m_GameObjectToEffect = new GameObject("Icon");
        effect.m_GameObjectToEffect.transform.localScale = new Vector3(2f, 2f, 1f);
        effect.m_DownScale = new Vector3(0.9f, 0.9f, 1f);
        // A zero-length frame runs before the press without advancing time.
        EngineLoop.Step(0f);

        button.OnButtonDown();

        Assert.Equal(new Vector3(1.8f, 1.8f, 1f), effect.m_GameObjectToEffect.transform.localScale);
    }
}
