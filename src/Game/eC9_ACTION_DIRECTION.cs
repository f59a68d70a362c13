namespace Zensator.Game
{
    /// <summary>
    /// Direction of a damage action in a C9 damage message.
    /// </summary>
    public enum eC9_ACTION_DIRECTION
    {
        AD_NONE = 0,
    }
}
