/*
 * Singleton through which callers place fire and ice elements at a world position, with spread
 * count, range, rate or duration arguments.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JEnviromentManager : JEntitySingleton<JEnviromentManager>
    {
        public void AddFireElement(Vector3 vecPosition, int nSpreadCount) { }
        public void AddIceElement_Particle(Vector3 vecPosition, float fRate, float fTime) { }
        public void AddIceElement(Vector3 vecPosition, float fRange, float fTime) { }
    }
}
