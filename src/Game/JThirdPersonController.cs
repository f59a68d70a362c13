/*
 * Declares an entity subclass that adds no members of its own.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JThirdPersonController : JEntity
    {

    }
}
