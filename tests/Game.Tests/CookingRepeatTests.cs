/*
 * Checks that a pan which has finished cooking starts cooking again when it is lifted off the
 * stove and stacked back on. Item builds each interactive object inactive, fills its private
 * fields by reflection and with the serialized-field loader, and then activates it. The test links
 * the pan to its cooking interface and initialises all four objects. It then stacks the tomato
 * into the pan and the pan onto the heat source.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TestScene;
using static GameEnums;

[Collection("Engine")]
public class CookingRepeatTests : EngineTest
{
    // An interactive object holding one component, its serialized fields filled as the engine's loader does, with the
    // given anchors as children.
    private static T Item<T>(string name, eAttributes[] attributes, params string[] anchors) where T : BaseInteractiveComponent
    {
        GameObject item = new GameObject(name);
        // Unity defers Awake and OnEnable of components added to an inactive object until
        // SetActive(true) at the end, by which point every field is set.
        item.SetActive(false);
        InteractiveObject interactiveObject = item.AddComponent<InteractiveObject>();
        SetDeclared(interactiveObject, "m_Collider", item.AddComponent<BoxCollider>());
        T component = item.AddComponent<T>();
        List<Transform> anchorList = new List<Transform>();
        foreach (string anchor in anchors)
        {
            anchorList.Add(new GameObject(anchor).transform);
            anchorList[anchorList.Count - 1].SetParent(item.transform, false);
        }
        // Only stackable components take the anchor list; other components get their anchors only
        // as child transforms.
        if (component is StackableComponent)
            SetDeclared(component, "m_Anchors", anchorList);
        Program.Fill(component, item.transform, 0);
        Program.Fill(interactiveObject, item.transform, 0);
        interactiveObject.Attributes.AddRange(attributes);
        SetDeclared(interactiveObject, "m_InteractiveComponents", new List<BaseInteractiveComponent> { component });
        item.SetActive(true);
        return component;
    }

    [Fact]
    public void APanPutBackOnTheStoveAfterACookStartsCookingAgain()
    {
        LaunchScene();
        StackableComponent stove = Item<StackableComponent>("StoveTop", new[] { eAttributes.HEAT_SOURCE }, "PanAnchor");
        CookingAnchorGroupStackableComponent pan = Item<CookingAnchorGroupStackableComponent>("CookingPan", new eAttributes[0], "Ingredient0", "Ingredient1", "FinalProduct");
        // Anchors[2] is the FinalProduct child, the third name passed to Item, and the first two
        // anchors get box colliders as the ingredient bounds.
        SetDeclared(pan, "m_FinalProductAnchor", pan.Anchors[2]);
        SetDeclared(pan, "m_IngredientsAnchorBounds", new List<BoxCollider> { pan.Anchors[0].gameObject.AddComponent<BoxCollider>(), pan.Anchors[1].gameObject.AddComponent<BoxCollider>() });
        CookingInterfaceComponent cooking = Item<CookingInterfaceComponent>("CookingInterface_NoUI", new eAttributes[0]);
        // The pan's overlay, joined to it as the pan's interface loader joins it.
        cooking.LinkReferenceCookingTool(pan.GetComponent<InteractiveObject>(), null);
        pan.LinkCookingInterfaceToStackableComponent(cooking);
        StackableComponent tomato = Item<StackableComponent>("Tomato", new[] { eAttributes.FOOD });
        foreach (Component item in new Component[] { stove, pan, cooking, tomato })
            item.GetComponent<InteractiveObject>().Initialize();

        pan.StackChild(tomato, true);
        // Food in the pan alone does not start cooking; the pan must also sit on the object
        // carrying HEAT_SOURCE.
        Assert.False(cooking.CookingProcessStarted);
        stove.StackChild(pan, true);
        Assert.True(cooking.CookingProcessStarted);

        // The cook ends as the pan's cooking transformation ends it; the pan goes off the stove and back.
        cooking.CookingProcessDone = true;
        stove.UnStackChild(pan);
        stove.StackChild(pan, true);
        Assert.True(cooking.CookingProcessStarted);
        // Restacking must clear the done flag set earlier, as well as restarting the process.
        Assert.False(cooking.CookingProcessDone);
    }
}
