/*
 * Pairs an effect handle with a float lifetime and holds data only.
 */
namespace Zensator.Game
{
    public class C9BrokenShotEffect
    {
        public JEffect m_dwEffectId;
        public float m_fLifeTime;
    }
}
