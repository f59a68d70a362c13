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

    /// <summary>
    /// A material keeps the values set on it. Its shader is a placeholder whose property list is unknown, so every
    /// property counts as present; one never set reads as 0 (or clear for a colour).
    /// </summary>
    public class Material : Object
    {
        Dictionary<string, float> m_floats = new Dictionary<string, float>();
        Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

        public Material(Shader shader) { }

        /// <summary>A copy of the material and its values.</summary>
        internal Material Copy()
        {
            var copy = (Material)CloneShallow();
            copy.name = name + " (Instance)";
            copy.m_floats = new Dictionary<string, float>(m_floats);
            copy.m_colors = new Dictionary<string, Color>(m_colors);
            return copy;
        }

        public bool HasProperty(string name) => true;
        public bool HasColor(string name) => true;

        /// <summary>The main colour (the "_Color" property).</summary>
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetFloat(string name, float value) => m_floats[name] = value;
        public float GetFloat(string name) => m_floats.TryGetValue(name, out var v) ? v : 0f;
        public void SetColor(string name, Color value) => m_colors[name] = value;
        public Color GetColor(string name) => m_colors.TryGetValue(name, out var v) ? v : Color.clear;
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
