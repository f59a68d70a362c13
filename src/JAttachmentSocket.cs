/*
 * Marks a child transform as a named attachment point. JPawnAttachmentController indexes these
 * components by SocketName, which is hidden in the inspector.
 */
using UnityEngine;

namespace Zensator
{
        public class JAttachmentSocket : JObject
        {
                [HideInInspector]
                public string SocketName;
        }
}
