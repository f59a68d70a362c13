/*
 * Holds a static ServerReady flag starting false and an empty JfsUser_Temp class.
 */
namespace Zensator.Game
{
    public class JServerBase
    {
        public static bool  ServerReady = false;
    }

    public class JfsUser_Temp {}
}
