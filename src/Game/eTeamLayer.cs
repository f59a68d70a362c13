using System;

namespace Zensator.Game
{
    /// <summary>
    /// Which team relations an attack or detector affects, relative to its caster; bits combine
    /// (JCollisionDetector.CompareTeam). Environment covers targets that are not avatars.
    /// </summary>
    [Flags]
    public enum eTeamLayer
    {
        Self = 1 << 0,
        Alliance = 1 << 1,
        Enemy = 1 << 2,
        Neutrality = 1 << 3,
        Environment = 1 << 4,
        All = Self | Alliance | Enemy | Neutrality | Environment,
    }
}
