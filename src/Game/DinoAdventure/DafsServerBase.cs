/*
 * Holds one static flag that marks whether the server is ready.
 */
namespace Zensator.Game.DinoAdventure
{
    public class DafsServerBase
    {
        static public bool ServerReady;
    }
}
