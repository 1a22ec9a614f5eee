/*
 * Common base that gives every event here a settable string Key.
 */
using UnityEngine;

public class BaseGameEvent : IGameEvent
{
    public string Key { get; set; }
}
