// Stand-in for a third-party text outline script: the original only draws an outline around a
// TextMesh, so here it does nothing.
public class TextOutline : UnityEngine.MonoBehaviour
{
}
