// Stand-in for the engine's immediate-mode GUI: OnGUI sees one key event for each key pressed in the
// frame (Event.current), then a repaint event. Labels are kept, not drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum EventType { KeyDown, KeyUp, Repaint, Layout }

    public class Event
    {
        public EventType type;
        public KeyCode keyCode;
        public bool isKey => type == EventType.KeyDown || type == EventType.KeyUp;
        public static Event current { get; internal set; } = new Event { type = EventType.Repaint };
        internal static IEnumerable<Event> Queue() =>
            Input.KeysDownThisFrame.ToList().Select(k => new Event { type = EventType.KeyDown, keyCode = k });
    }

    public static class GUI
    {
        public static string lastLabel;
        public static void Label(Rect position, string text) => lastLabel = text;
    }
}
