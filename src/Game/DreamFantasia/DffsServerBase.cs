/*
 * Holds one process-wide flag, ServerReady, which starts false.
 */
namespace Zensator.Game.DreamFantasia
{
    public class DffsServerBase
    {
        public static bool ServerReady = false;
    }
}
