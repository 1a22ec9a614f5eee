using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Each test begins in an empty world, as after a fresh scene load that keeps nothing: every live object an earlier
/// test left (singletons kept across loads among them) is destroyed, and one empty scene is all that stays loaded.
/// </summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        foreach (GameObject gameObject in Object.FindObjectsOfType<GameObject>())
            Object.DestroyImmediate(gameObject);
        ((System.Collections.IDictionary)typeof(Resources).GetField("cache", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null)).Clear();
        SceneManager.LoadScene("Test");
        EngineLoop.Step(0f);
    }
}
