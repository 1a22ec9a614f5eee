/*
 * Checks that the dispatcher routes an event by the type argument of DispatchEvent rather than by
 * the event's runtime type, and that a removed handler no longer runs. The assembly attribute
 * turns off test parallelization, so tests sharing static engine state never run at once.
 */
using System.Collections.Generic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameEventDispatcherTests
{
    private class BaseEvent : IGameEvent { public string Key { get; set; } }
    private class DerivedEvent : BaseEvent { }

    [Fact]
    public void HandlersGetEventsOfTheirStaticTypeOnlyUntilRemoved()
    {
        List<string> seen = new List<string>();
        System.Action<BaseEvent> onBase = e => seen.Add("base");
        System.Action<DerivedEvent> onDerived = e => seen.Add("derived");
        GameEventDispatcher.AddEventHandler(onBase);
        GameEventDispatcher.AddEventHandler(onDerived);

        // Dispatched as DerivedEvent, the event reaches only the derived handler.
        GameEventDispatcher.DispatchEvent(new DerivedEvent());
        // The same kind of object dispatched as BaseEvent reaches only the base handler.
        GameEventDispatcher.DispatchEvent<BaseEvent>(new DerivedEvent());
        GameEventDispatcher.RemoveEventHandler(onDerived);
        // After the derived handler's removal this dispatch reaches nothing, because the base
        // handler does not receive DerivedEvent dispatches.
        GameEventDispatcher.DispatchEvent(new DerivedEvent());

        Assert.Equal(new[] { "derived", "base" }, seen);
        GameEventDispatcher.RemoveEventHandler(onBase);
    }
}
