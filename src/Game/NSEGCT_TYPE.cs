namespace Zensator.Game
{
    /// <summary>
    /// Game-client message types of the ProcessClientType event.
    /// </summary>
    public enum NSEGCT_TYPE
    {
        NSEGCT_SHOW_NPC_MENU = 1,
    }
}
