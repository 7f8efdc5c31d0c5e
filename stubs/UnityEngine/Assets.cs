// Stand-ins for Unity's asset types. Art is blank: a sprite has a name and an empty point-filtered
// texture; a clip has a name and a length and is silent; a text asset holds text and bytes.
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public FilterMode filterMode { get { return FilterMode.Point; } }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get { return TextureFormat.ARGB32; } }
    }

    public class Sprite : Object
    {
        static readonly Texture2D blank = new Texture2D();

        public Sprite(string name)
        {
            this.name = name;
        }

        public Texture2D texture { get { return blank; } }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public class AnimationClip : Object
    {
        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public class Material : Object
    {
        public void SetFloat(int nameID, float value)
        {
        }
    }

    public class Shader : Object
    {
        public static int PropertyToID(string name)
        {
            return name.GetHashCode();
        }
    }

    public class Font : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            this.bytes = bytes;
        }

        public byte[] bytes { get; }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }

    public enum FilterMode { Point }

    public enum TextureFormat { ARGB32 = 5 }
}
