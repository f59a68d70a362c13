// Stand-in for UnityEngine's Shader, Material, Sprite, Font, TextAsset and the text enums (the engine is not available
// here): render assets are blank placeholders (drawing does nothing); a TextAsset holds the file's bytes and text.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        /// <summary>Whether the GPU can run the shader; there is no GPU here.</summary>
        public bool isSupported => false;
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

        public Material(Shader shader) { }

        public void SetFloat(string name, float value) => m_floats[name] = value;
    }

    public sealed class Sprite : Object { }

    public sealed class Font : Object { }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    public class TextAsset : Object
    {
        readonly byte[] m_bytes;

        internal TextAsset(byte[] bytes) { m_bytes = bytes; }

        public string text => Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF');

        public override string ToString() => text;
    }
}
