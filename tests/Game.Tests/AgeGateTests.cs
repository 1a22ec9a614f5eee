/*
 * Drives the main menu's settings button through the age gate it opens. A wrong answer or a cancel
 * must leave the Settings scene unloaded, while the correct product of the gate's two factors must
 * load it. MainMenu builds the menu with a saved FTUX flag and a recent gift time, filling private
 * fields by reflection. After each tap the test searches for the gate that the tap spawned.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TelraTia.AgeGates;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[Collection("Engine")]
public class AgeGateTests : EngineTest
{
    private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.NonPublic;

    // The main menu as its scene holds it, after its FTUX with no gift due: its camera registered, the daily gift
    // mode handing on to the house's idle mode.
    private static MainMenuView MainMenu()
    {
        Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 10);
        SaveManager.Instance.Save("FTUX_MAIN_MENU_PLAYED", true);
        SaveManager.Instance.Save(DailyGiftManager.SaveManagerKeys.LAST_GIFT_WON_TIME, DateTime.Now.ToString());
        CameraManager.Instance.RegisterCamera("MainMenuCamera", new GameObject("MainMenuCamera").AddComponent<Camera>());
        MainMenuView view = new GameObject("MainMenuView").AddComponent<MainMenuView>();
        Program.Fill(view, view.transform, 0);
        object idleMode = typeof(ShowcaseHouse).GetField("m_IdleMode", Fields).GetValue(view.ShowcaseHouse);
        typeof(ShowcaseDailyGiftMode).GetField("m_NextMode", Fields).SetValue(view.ShowcaseHouse.DailyGiftMode, idleMode);
        view.OnViewLoaded(new Dictionary<string, object>());
        EngineLoop.Run(1f / 30f, 60);
        return view;
    }

    private static AgeGate TapAndFindGate(UIButton button)
    {
        button.OnButtonFire();
        return Object.FindObjectOfType<AgeGate>();
    }

    [Fact]
    public void TheSettingsButtonOpensSettingsAfterTheRightAnswerToTheAgeGateAndNotAfterAWrongOneOrACancel()
    {
        UIButton settings = (UIButton)typeof(MainMenuView).GetField("m_SettingButton", Fields).GetValue(MainMenu());

        AgeGate gate = TapAndFindGate(settings);
        // One more than FirstFactor times SecondFactor is a wrong answer; for factors 3 and 4 it
        // gives 13 instead of 12.
        gate.Answer(gate.FirstFactor * gate.SecondFactor + 1);
        EngineLoop.Step(1f / 30f);
        // A second gate is opened and cancelled, and after both attempts Settings must still be
        // unloaded.
        TapAndFindGate(settings).Cancel();
        EngineLoop.Run(1f / 30f, 5);
        Assert.False(SceneManager.GetSceneByName("Settings").isLoaded);

        gate = TapAndFindGate(settings);
        gate.Answer(gate.FirstFactor * gate.SecondFactor);
        EngineLoop.Run(1f / 30f, 5);
        Assert.True(SceneManager.GetSceneByName("Settings").isLoaded);
        // The FTUX flag saved by MainMenu is removed so that later tests start without it.
        SaveManager.Instance.Remove("FTUX_MAIN_MENU_PLAYED");
    }
}
