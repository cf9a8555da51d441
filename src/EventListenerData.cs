/*
 * Holds one listener registration: the callback, its dispatcher and the event type name.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.QuestCore
{
    public class EventListenerData
    {
        public EventListenerDelegate _callback;
        public IEventDisptacher _parent;
        public string _event_type;
    }
}
