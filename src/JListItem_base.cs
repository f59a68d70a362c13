/*
 * Declares an empty subclass of JObject that adds no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator
{
    public class JListItem_base : JObject
    {
    }
}
