using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// Unity layer indices the avatar physics leaves out, and collision ignoring between pairs of
    /// colliders that can be reverted later. Layers other than Ignore Raycast (always 2) are found
    /// by name once; a name missing from the project's layers gives -1.
    /// </summary>
    public static class JLayerManager
    {
        public static int IgnoreRaycast = 2;
        public static int VisualEffect = LayerMask.NameToLayer("VisualEffect");
        public static int SubCharacter = LayerMask.NameToLayer("SubCharacter");
        public static int Overlay = LayerMask.NameToLayer("Overlay");

        /// <summary>
        /// Colliders each collider currently ignores through IgnoreCollision.
        /// </summary>
        private static Dictionary<Collider, List<Collider>> _ignoredColliders = new Dictionary<Collider, List<Collider>>();

        /// <summary>
        /// Stops collisions between the two colliders until RevertCollision is called for either.
        /// </summary>
        public static void IgnoreCollision(Collider first, Collider second)
        {
            if (first == null || second == null)
                return;
            Physics.IgnoreCollision(first, second, true);
            addIgnored(first, second);
            addIgnored(second, first);
        }

        /// <summary>
        /// Lets the collider collide again with every collider it was told to ignore.
        /// </summary>
        public static void RevertCollision(Collider collider)
        {
            if (collider == null || !_ignoredColliders.TryGetValue(collider, out var others))
                return;
            _ignoredColliders.Remove(collider);
            foreach (var other in others)
            {
                if (other != null)
                {
                    Physics.IgnoreCollision(collider, other, false);
                    if (_ignoredColliders.TryGetValue(other, out var back))
                        back.Remove(collider);
                }
            }
        }

        private static void addIgnored(Collider collider, Collider other)
        {
            if (!_ignoredColliders.TryGetValue(collider, out var list))
            {
                list = new List<Collider>();
                _ignoredColliders[collider] = list;
            }
            if (!list.Contains(other))
                list.Add(other);
        }
    }
}
