using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// Layers an avatar treats as solid when it moves or turns: every layer except the ones that
    /// carry no physical body (Ignore Raycast, sub-characters, overlays and visual effects).
    /// </summary>
    public class JAvatarLayer : MonoBehaviour
    {
        public LayerMask SolidObjectLayers = (LayerMask)~(1 << JLayerManager.IgnoreRaycast | 1 << JLayerManager.SubCharacter | 1 << JLayerManager.Overlay | 1 << JLayerManager.VisualEffect);
    }
}
