/*
 * Checks a Computer whose animator and black-screen object are injected through private fields.
 * After Init the black screens are shown. Each TurnOn shows the screen and plays the next state in
 * its cycle, and TurnoOff brings the black screens back.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ComputerTests : EngineTest
{
    [Fact]
    public void EachTurnOnPlaysTheNextScreenAnimationAndTurningOffShowsTheBlackScreens()
    {
        Computer computer = new GameObject("Computer").AddComponent<Computer>();
        Animator screen = new GameObject("Screen").AddComponent<Animator>();
        GameObject blackScreens = new GameObject("BlackScreens");
        typeof(Computer).GetField("m_Animator", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(computer, screen);
        typeof(Computer).GetField("m_BlackScreens", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(computer, blackScreens);

        computer.Init();
        Assert.True(blackScreens.activeSelf);
        Assert.False(screen.gameObject.activeSelf);

        // Four turns on cover the three states and the wrap from WEB back to JEWEL.
        foreach (string state in new[] { "JEWEL", "RUNNER", "WEB", "JEWEL" })
        {
            computer.TurnOn();
            Assert.True(screen.gameObject.activeSelf);
            Assert.False(blackScreens.activeSelf);
            Assert.True(screen.GetCurrentAnimatorStateInfo(0).IsName(state), state);
            computer.TurnoOff();
        }
        Assert.True(blackScreens.activeSelf);
        Assert.False(screen.gameObject.activeSelf);
    }
}
