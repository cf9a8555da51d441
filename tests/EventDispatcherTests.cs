/*
 * Unit tests of EventDispatcher on its own, with the test instance as target: listener order and
 * per-listener values, removal, and how a throwing handler surfaces.
 */
using System.Collections;
using System.Collections.Generic;
using Xunit;

public class EventDispatcherTests
{
    [Fact]
    public void ListenersRunInOrderAddedEachWithItsOwnValues()
    {
        var dispatcher = new EventDispatcher(this);
        var heard = new List<string>();
        var first = new Hashtable { ["who"] = "first" };
        var second = new Hashtable { ["who"] = "second" };
        // The third argument is a Hashtable handed back to this listener on each dispatch, while
        // evt.arguments carries the event's own values.
        dispatcher.addEventListener("DONE", (evt, values) => heard.Add(values["who"] + ":" + evt.arguments["n"]), first);
        dispatcher.addEventListener("DONE", (evt, values) => heard.Add(values["who"] + ":" + evt.arguments["n"]), second);
        dispatcher.addEventListener("OTHER", (evt, values) => heard.Add("other"));

        dispatcher.dispatchEvent(new BaseEvent("DONE", new Hashtable { ["n"] = 1 }));

        // Both DONE listeners run in the order added, each with its own values; the OTHER listener
        // is not called.
        Assert.Equal(new[] { "first:1", "second:1" }, heard);
    }

    [Fact]
    public void RemovedListenerIsNoLongerCalledAndLastRemovalClearsTheType()
    {
        var dispatcher = new EventDispatcher(this);
        int calls = 0;
        EventListenerDelegate listener = (evt, values) => calls++;
        dispatcher.addEventListener("DONE", listener);

        dispatcher.removeEventListener("DONE", listener);
        dispatcher.dispatchEvent(new BaseEvent("DONE"));

        Assert.Equal(0, calls);
        // Removing the only listener also clears its event type.
        Assert.False(dispatcher.hasEventListenerAdded("DONE"));
    }

    [Fact]
    public void HandlerFaultIsReportedWithTheEventType()
    {
        var dispatcher = new EventDispatcher(this);
        dispatcher.addEventListener("DONE", (evt, values) => throw new System.InvalidOperationException("boom"));

        // Throws requires the exact type Exception, so the handler's fault is rethrown wrapped,
        // with a message led by the event type.
        var e = Assert.Throws<System.Exception>(() => dispatcher.dispatchEvent(new BaseEvent("DONE")));

        Assert.StartsWith("Error dispatching event DONE: boom", e.Message);
    }
}
