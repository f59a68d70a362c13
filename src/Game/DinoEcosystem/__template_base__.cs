/*
 * Empty JEntity subclass in DinoEcosystem; it declares no members of its own.
 */
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
    public class __template_base__ : JEntity
    {
    }

}
