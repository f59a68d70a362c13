namespace Zensator.Game
{
    /// <summary>
    /// Fury points an avatar gains: for being hit, for a monster kill, and extra for an assist.
    /// </summary>
    public enum eAvatarFuryEmotionPoint
    {
        HIT = 100,
        ASSIST = 200,
        KILL_MONSTER = 500,
    }
}
