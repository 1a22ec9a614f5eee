using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs an action later, on the engine's update: after a number of seconds of game time, or on the
/// next frame. Each call gets an id that can cancel it before it runs.
/// </summary>
public static class DelayCall
{
    private class PendingCall
    {
        public int m_ID;
        public float m_DueTime;
        public int m_DueFrame;
        public Action m_Action;
    }

    private static readonly List<PendingCall> s_PendingCalls = new List<PendingCall>();
    private static int s_NextID = 0;
    private static bool s_IsRegistered = false;

    public static int BySeconds(float seconds, Action action, string tag = "")
    {
        return Add(Time.time + seconds, 0, action);
    }

    public static int ByOneFrame(Action action, string tag = "")
    {
        return Add(0f, Time.frameCount + 1, action);
    }

    public static void CancelWithID(int id)
    {
        s_PendingCalls.RemoveAll(call => call.m_ID == id);
    }

    private static int Add(float dueTime, int dueFrame, Action action)
    {
        if (!s_IsRegistered)
        {
            UpdateRunner.UpdateCallback += Update;
            s_IsRegistered = true;
        }

        PendingCall call = new PendingCall { m_ID = s_NextID++, m_DueTime = dueTime, m_DueFrame = dueFrame, m_Action = action };
        s_PendingCalls.Add(call);
        return call.m_ID;
    }

    /// <summary>
    /// Runs every due call once, in the order they were made; calls made meanwhile wait.
    /// </summary>
    private static void Update()
    {
        List<PendingCall> dueCalls = s_PendingCalls.FindAll(call => Time.frameCount >= call.m_DueFrame && Time.time >= call.m_DueTime);
        for (int i = 0; i < dueCalls.Count; i++)
        {
            if (s_PendingCalls.Remove(dueCalls[i]) && dueCalls[i].m_Action != null)
            {
                dueCalls[i].m_Action();
            }
        }
    }
}
