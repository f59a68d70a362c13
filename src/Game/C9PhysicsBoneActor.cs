using UnityEngine;

namespace Zensator.Game
{
    //--------------------------------------------------------------------
    public class C9PhysicsBoneActor
    {
    }
}
