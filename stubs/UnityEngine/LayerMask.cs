// Stand-in for UnityEngine's LayerMask (the engine is not available here): a bit mask of layers (bit n = layer n) and
// the layer names. The project's own layer names live in the engine's project settings, which are not in the repo, so
// only the built-in layers have names.
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] s_layerNames = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        /// <summary>The index of the named layer; -1 for a name the project does not define (only the built-in layers here).</summary>
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < s_layerNames.Length; i++)
                if (s_layerNames[i] != null && s_layerNames[i] == layerName) return i;
            return -1;
        }

        /// <summary>The mask of the named layers; unknown names add nothing.</summary>
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
