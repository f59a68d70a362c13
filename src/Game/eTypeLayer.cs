using System;

namespace Zensator.Game
{
    /// <summary>
    /// Which kinds of objects a detector tests; bits combine and map to Unity layers
    /// (JCollisionDetector.LayerToType). All means every layer.
    /// </summary>
    [Flags]
    public enum eTypeLayer
    {
        Character = 1 << 0,
        Object = 1 << 1,
        Item = 1 << 2,
        Building = 1 << 3,
        Background = 1 << 4,
        Environment = 1 << 5,
        All = Character | Object | Item | Building | Background | Environment,
    }
}
