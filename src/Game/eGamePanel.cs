namespace Zensator.Game
{
    /// <summary>
    /// Game UI panel shown by the ShowGamePanel event.
    /// </summary>
    public enum eGamePanel
    {
        POST_BOX = 1,
    }
}
