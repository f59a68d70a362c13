/*
 * Declares JCollisionHelper as a JSingleton of itself, with only a parameterless public
 * constructor.
 */
namespace Zensator.Game
{
    public class JCollisionHelper : JSingleton<JCollisionHelper>
    {

        public JCollisionHelper()
        {
        }
    }
}
