/*
 * Declares an empty type deriving from JEntity, adding no members of its own.
 */
namespace Zensator.Game
{
    public class JGameSystem_Temp : JEntity
    {
    }
}
