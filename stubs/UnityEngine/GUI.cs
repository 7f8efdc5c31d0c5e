// Stand-ins for Unity's immediate-mode GUI and gizmos: they draw, and nothing is drawn here.
namespace UnityEngine
{
    public class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }

    public class GUIStyle
    {
        public Font font { get; set; }
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    /// <summary>
    /// Only LowerLeft is defined here, with Unity's value 6; Unity's TextAnchor has nine anchors.
    /// </summary>
    public enum TextAnchor { LowerLeft = 6 }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }
}
