using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PulseUIAnimationTests : EngineTest
{
    [Fact]
    public void PlayGrowsAndFadesTheCirclesThenResetsThemOnComplete()
    {
        PulseUIAnimation pulse = new GameObject("Pulse").AddComponent<PulseUIAnimation>();
        MeshRenderer circle = new GameObject("Circle").AddComponent<MeshRenderer>();
        circle.sharedMaterial = new Material((Shader)null) { color = Color.white };
        typeof(PulseUIAnimation).GetField("m_Circles", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(pulse, new List<MeshRenderer> { circle });

        pulse.Play();
        EngineLoop.Run(0.25f, 3);
        Assert.InRange(circle.transform.localScale.x, 1.1f, 2.4f);

        // 1.75 s: past the 1.6 s effect, the circle is at its end size and transparent.
        EngineLoop.Run(0.25f, 4);
        Assert.Equal(new Vector3(2.5f, 0.1f, 2.5f), circle.transform.localScale);
        Assert.Equal(0f, circle.material.color.a, 4);

        // OnComplete's reset sequence snaps it back on the next frame.
        EngineLoop.Step(0.25f);
        Assert.Equal(new Vector3(1f, 0f, 1f), circle.transform.localScale);
        Assert.Equal(1f, circle.material.color.a, 4);
    }
}
