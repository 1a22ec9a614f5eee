using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What the tests share: private fields set and read by reflection, components filled as the engine's loader fills
/// them, and the launch and game scenes.
/// </summary>
public static class TestScene
{
    private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.NonPublic;

    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, Fields).SetValue(target, value);
    }

    public static object Get(object target, string field)
    {
        return target.GetType().GetField(field, Fields).GetValue(target);
    }

    public static FieldInfo Field(System.Type type, string name)
    {
        return type.GetField(name, Fields);
    }

    // The field on the type that declares it, the target's own or a base (a base's private field too).
    public static FieldInfo DeclaredField(object target, string field)
    {
        for (System.Type type = target.GetType(); ; type = type.BaseType)
        {
            FieldInfo info = type.GetField(field, Fields | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (info != null) return info;
        }
    }

    public static void SetDeclared(object target, string field, object value)
    {
        DeclaredField(target, field).SetValue(target, value);
    }

    public static object GetDeclared(object target, string field)
    {
        return DeclaredField(target, field).GetValue(target);
    }

    // Fills a component's serialized fields as the engine's loader does (the launch scene's way).
    public static void Fill(Component component)
    {
        Program.Fill(component, component.transform, 0);
    }

    // The launch scene, built unless it still stands, after its first frames.
    public static void LaunchScene(int frames = 3)
    {
        if (ApplicationServices.IsInstanceNull)
            Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, frames);
    }

    // The game scene's services after the launch scene, found or added, not yet filled.
    public static GameServices Services()
    {
        LaunchScene();
        return GameServices.Instance ?? new GameObject("GameServices").AddComponent<GameServices>();
    }

    // The game scene's services as the engine's loader fills them.
    public static GameServices GameScene()
    {
        GameServices services = Services();
        Fill(services);
        return services;
    }

    // The game scene's services as the engine's loader fills them, ready to initialise: the camera service holds its
    // interactive component, and the stain prefabs (house content) do not ship, so the stain pool stays empty.
    public static GameServices InitialisableGameServices()
    {
        GameServices services = new GameObject("GameServices").AddComponent<GameServices>();
        Program.Fill(services, services.transform, 0);
        CameraInteractiveObjectService cameraService = services.CameraInteractiveObjectService;
        cameraService.InteractiveComponents.Add(cameraService.gameObject.AddComponent<CameraInteractiveComponent>());
        Set(services.StainsProviderService, "m_MaxStains", 0);
        return services;
    }

    // The game scene's view opened on top of the flow, as the flow opens GAME_SCENE.
    public static T OpenGameSceneView<T>() where T : View
    {
        System.Collections.IList openViews = (System.Collections.IList)GetDeclared(FlowManager.Instance, "m_OpenViews");
        object gameScene = System.Activator.CreateInstance(openViews.GetType().GetGenericArguments()[0]);
        T view = new GameObject("GameScene").AddComponent<T>();
        view.Key = "GAME_SCENE";
        SetDeclared(gameScene, "View", view);
        openViews.Add(gameScene);
        return view;
    }

    // Ralvovik as the game scene holds her: a face, no phone, one idle, taking women's clothes.
    public static CharacterComponent Ralvovik()
    {
        InteractiveObject ralvovik = new GameObject("Ralvovik").AddComponent<InteractiveObject>();
        Fill(ralvovik);
        ralvovik.Attributes.Add(GameEnums.eAttributes.HUMAN);
        CharacterComponent character = ralvovik.gameObject.AddComponent<CharacterComponent>();
        Fill(character);
        SetDeclared(character, "m_CharacterName", GameEnums.eCharacters.RALVOVIK);
        ralvovik.InteractiveComponents.Add(character);
        MeshRenderer face = ralvovik.gameObject.AddComponent<MeshRenderer>();
        face.sharedMaterial = new Material(Shader.Find("Standard"));
        ((List<Renderer>)GetDeclared(character.CharacterCustomizations, "m_CharacterFaceRenderers")).Add(face);
        SetDeclared(character.CharacterCustomizations, "m_CellPhone", null);
        ((List<GameEnums.eAttributes>)GetDeclared(character.CharacterCustomizations, "m_AcceptedAttributes")).Add(GameEnums.eAttributes.CLOTHING_FEMALE);
        CharacterAnimShuffleIntBag idles = new CharacterAnimShuffleIntBag();
        SetDeclared(idles, "m_Id", "NormalIdleShuffleBag");
        ((List<int>)GetDeclared(idles, "m_InitialBag")).Add(0);
        ((List<CharacterAnimShuffleIntBag>)GetDeclared(character.CharacterAnimationController, "m_CharacterAnimShuffleIntBags")).Add(idles);
        ralvovik.Initialize();
        return character;
    }

    // A top as its prefab would hold it: a women's top with its visual; unload it when done.
    public static InteractiveObject Top(string topName)
    {
        InteractiveObject top = Resources.Load<InteractiveObject>("Prefabs/Gameplay/Characters/Customizations/" + topName);
        top.Attributes.Add(GameEnums.eAttributes.CLOTHING_FEMALE);
        CharacterCustomizationComponent topPart = top.gameObject.AddComponent<CharacterCustomizationComponent>();
        topPart.BodyParts.Add(GameEnums.eCharacterCustomizationBodyParts.TOP);
        top.InteractiveComponents.Add(topPart);
        top.InteractiveComponents.Add(top.gameObject.AddComponent<ShapedVisualBehaviourComponent>());
        top.InteractiveComponents.ForEach(Fill);
        return top;
    }

    // Puts the validated time's trusted clock on the date, as the time server's answer does.
    public static void MoveClockTo(System.DateTime date)
    {
        Field(typeof(TelraTia.Utilities.ValidatedTime), "m_ServerOffset").SetValue(TelraTia.Utilities.ValidatedTime.Instance, date - System.DateTime.Now);
    }
}
