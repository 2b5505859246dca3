// Stand-in for the Unity engine: the immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin, GUIContent, Event).
// OnGUI runs once a frame and nothing is drawn: controls keep no state, a button is never pressed, a field returns the
// text it was given. Event.current is that frame's one GUI event: ScrollWheel when the host scrolled, else Repaint.
namespace UnityEngine
{
    public enum EventType { ScrollWheel = 6, Repaint = 7 }

    public sealed class Event
    {
        static Event s_Current;
        static int s_Frame = -1;
        public EventType type { get; private set; }
        public Vector2 delta { get; private set; }
        public bool isScrollWheel => type == EventType.ScrollWheel;

        /// <summary>Built for the frame on first use; the scroll as a GUI delta (y down).</summary>
        public static Event current
        {
            get
            {
                if (s_Frame == Time.frameCount && s_Current != null) return s_Current;
                s_Frame = Time.frameCount;
                var scroll = Input.mouseScrollDelta;
                return s_Current = new Event
                {
                    type = scroll.sqrMagnitude > 0f ? EventType.ScrollWheel : EventType.Repaint,
                    delta = new Vector2(scroll.x, -scroll.y)
                };
            }
        }
    }

    public class GUIContent { }

    public class GUIStyle
    {
        public int fontSize { get; set; }
    }

    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle label { get; } = new GUIStyle();
        public GUIStyle button { get; } = new GUIStyle();
    }

    public sealed class GUILayoutOption { internal GUILayoutOption() { } }

    public class GUI
    {
        static GUISkin s_Skin;
        public static GUISkin skin => s_Skin ?? (s_Skin = ScriptableObject.CreateInstance<GUISkin>());
        public static void Label(Rect position, string text) { }
        public static bool Button(Rect position, string text) => false;
    }

    public class GUILayout
    {
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void Space(float pixels) { }
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static string TextField(string text, params GUILayoutOption[] options) => text;
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => value;
    }
}
