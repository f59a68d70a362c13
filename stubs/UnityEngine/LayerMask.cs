// Stand-in for UnityEngine's LayerMask (the engine is not available here): a bit mask of layers (bit n = layer n) and
// the layer names. The project's own layer names live in the engine's project settings, which are not in the repo, so
// only the built-in layers have names, and those the host names (SetLayerName) as the settings would.
namespace UnityEngine
{
    public struct LayerMask
    {
        static string[] s_layerNames = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        /// <summary>
        /// Host side: names a user layer (8-31) as the project's settings would, so that a program's own layer names are
        /// known (a scene's objects are put on the layer by its index).
        /// </summary>
        public static void SetLayerName(int layer, string layerName)
        {
            if (layer < 8 || layer > 31) return;
            if (s_layerNames.Length <= layer) System.Array.Resize(ref s_layerNames, layer + 1);
            s_layerNames[layer] = layerName;
        }

        /// <summary>The index of the named layer; -1 for a name the project does not define (the built-in layers and those the host named).</summary>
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
