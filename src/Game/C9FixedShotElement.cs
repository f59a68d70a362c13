/*
 * Pairs an avatar renderer with an effect handle and a float lifetime, and holds data only.
 */
namespace Zensator.Game
{
    public class C9FixedShotElement
    {
        public JAvatarRenderer m_pAvatarScene;
        public JEffect m_dwEffectId;
        public float m_fLifeTime;
    }
}
