/*
 * Declares JPhysics as a subclass of UnityEngine.Physics with only a parameterless public
 * constructor.
 */
namespace Zensator.Game
{
    public class JPhysics : UnityEngine.Physics
    {
        
        public JPhysics()
        {
        }
    }
}
