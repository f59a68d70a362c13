/*
 * Declares a subclass of JAnimator that adds no members of its own.
 */
namespace Zensator.Game
{
    public class JAvatarAnimator_old : JAnimator
    {
        
    }
}
