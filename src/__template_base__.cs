/*
 * Minimal JObject subclass holding only an empty public constructor.
 */
using UnityEngine;

namespace Zensator
{
    /// <summary>
    /// Template
    /// </summary>
    public class __template_base__ : JObject//__template_to_impl_base__
    {
        public __template_base__()
        {
        }
    }
}
