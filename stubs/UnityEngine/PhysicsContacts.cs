// Stand-in for the contacts that the engine's physics step finds and reports (the engine is not available here). After
// each step (Physics.Simulate) two colliders are in contact while their world bounds meet (as the queries see them;
// colliders within Physics.defaultContactOffset of each other touch); nothing is pushed apart. As in the engine, a pair
// is reported when
// - one of them is a trigger and one of them has a rigidbody: OnTriggerEnter/Stay/Exit(Collider other);
// - neither is a trigger and one of them has a non-kinematic rigidbody, or, as the project's Physics setting
//   ContactPairsMode allows, both are kinematic or one is kinematic and the other static:
//   OnCollisionEnter/Stay/Exit(Collision). Colliders of the same rigidbody and pairs given to IgnoreCollision never touch.
// The messages go to the scripts of each collider's object and of its rigidbody's object; a contact whose collider is
// disabled, deactivated or destroyed ends without a message, as in the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Which pairs without a non-kinematic rigidbody make contacts (the project's Physics setting).</summary>
    public enum ContactPairsMode
    {
        DefaultContactPairs = 0,
        EnableKinematicKinematicPairs = 1,
        EnableKinematicStaticPairs = 2,
        EnableAllContactPairs = 3
    }

    internal static class PhysicsContacts
    {
        // the contacts of the last step: the pair (the first one has a rigidbody) and whether it is a trigger contact
        static Dictionary<(Collider, Collider), bool> s_contacts = new Dictionary<(Collider, Collider), bool>();

        internal static void Reset() => s_contacts.Clear();

        // the rigidbodies that have been in the scene (the destroyed ones are dropped as they are met)
        static readonly HashSet<Rigidbody> s_bodies = new HashSet<Rigidbody>();

        internal static void Track(Rigidbody body)
        {
            if (!body.m_gameObject.m_isAsset) s_bodies.Add(body);
        }

        /// <summary>Moves each awake non-kinematic body by its velocity over the step.</summary>
        internal static void Move(float step)
        {
            foreach (var body in s_bodies)
                if (body.IsAlive && !body.isKinematic && body.gameObject.activeInHierarchy) body.transform.position += body.velocity * step;
        }

        /// <summary>
        /// Finds the contacts now and sends what began, lasted and ended since the last step. Only the pairs of which a
        /// collider's object (or its rigidbody's) has a script with a contact message are looked at: no other pair
        /// would show.
        /// </summary>
        internal static void Step()
        {
            var listeners = new HashSet<GameObject>();
            foreach (var script in EngineLoop.Behaviours)
                if (script.IsAlive && script.messages.TakesContacts && script.gameObject.activeInHierarchy) listeners.Add(script.gameObject);
            s_bodies.RemoveWhere(b => !b.IsAlive);

            // the colliders of the rigidbodies, and the listening ones without a rigidbody (static)
            var bodyOf = new Dictionary<Collider, Rigidbody>();
            var moving = new List<Collider>();
            if (listeners.Count > 0)
                foreach (var body in s_bodies)
                    foreach (var c in body.GetComponentsInChildren<Collider>())
                        if (c.enabled && c.attachedRigidbody == body && bodyOf.TryAdd(c, body)) moving.Add(c);
            var listeningStatic = new List<Collider>();
            foreach (var go in listeners)
                foreach (var c in go.GetComponents<Collider>())
                    if (c.enabled && c.attachedRigidbody == null) listeningStatic.Add(c);

            List<Collider> colliders = null;
            var bounds = new Dictionary<Collider, Bounds>();
            var now = new Dictionary<(Collider, Collider), bool>();
            foreach (var a in moving)
            {
                Rigidbody bodyA = bodyOf[a];
                IEnumerable<Collider> others;
                if (listeners.Contains(a.gameObject) || listeners.Contains(bodyA.gameObject))
                    others = colliders ??= new List<Collider>(System.Linq.Enumerable.Cast<Collider>(Object.FindObjectsOfType(typeof(Collider))));
                else
                    others = ConcatLists(moving, listeningStatic);
                foreach (var b in others)
                {
                    if (!b.enabled) continue;
                    bodyOf.TryGetValue(b, out var bodyB);
                    if (bodyB == bodyA || now.ContainsKey((b, a))) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !CollisionPair(bodyA, bodyB)) continue;
                    if (Physics.IsIgnored(a, b)) continue;
                    if (Meet(BoundsOf(a, bounds), BoundsOf(b, bounds), trigger ? 0f : 2f * Physics.defaultContactOffset)) now[(a, b)] = trigger;
                }
            }

            var last = s_contacts;
            s_contacts = now;
            foreach (var contact in now)
            {
                var (a, b) = contact.Key;
                bool lasting = last.Remove((a, b)) || last.Remove((b, a));
                Send(a, b, contact.Value, lasting ? "Stay" : "Enter");
            }
            foreach (var contact in last)
            {
                var (a, b) = contact.Key;
                if (InScene(a) && InScene(b)) Send(a, b, contact.Value, "Exit");
            }
        }

        static IEnumerable<Collider> ConcatLists(List<Collider> first, List<Collider> second)
        {
            foreach (var c in first) yield return c;
            foreach (var c in second) yield return c;
        }

        static Bounds BoundsOf(Collider c, Dictionary<Collider, Bounds> cache)
        {
            if (!cache.TryGetValue(c, out var b)) cache[c] = b = c.bounds;
            return b;
        }

        /// <summary>Whether a script of the object takes a contact message.</summary>
        static bool Listens(GameObject go)
        {
            foreach (var c in go.m_components)
                if (c is MonoBehaviour script && script.IsAlive && script.messages.TakesContacts) return true;
            return false;
        }

        /// <summary>Whether two non-trigger colliders with these rigidbodies (null: static) make a collision.</summary>
        static bool CollisionPair(Rigidbody a, Rigidbody b)
        {
            if ((a != null && !a.isKinematic) || (b != null && !b.isKinematic)) return true;
            var mode = Physics.contactPairsMode;
            if (mode == ContactPairsMode.EnableAllContactPairs) return true;
            bool bothKinematic = a != null && b != null;
            return bothKinematic ? mode == ContactPairsMode.EnableKinematicKinematicPairs : mode == ContactPairsMode.EnableKinematicStaticPairs;
        }

        static bool Meet(Bounds a, Bounds b, float gap)
        {
            for (int axis = 0; axis < 3; axis++)
                if (a.min[axis] > b.max[axis] + gap || b.min[axis] > a.max[axis] + gap) return false;
            return true;
        }

        static bool InScene(Collider c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        static void Send(Collider a, Collider b, bool trigger, string phase)
        {
            SendTo(a, b, trigger, phase);
            if (InScene(a) && InScene(b)) SendTo(b, a, trigger, phase);
        }

        /// <summary>The message to the scripts of self's object and of its rigidbody's object, about other.</summary>
        static void SendTo(Collider self, Collider other, bool trigger, string phase)
        {
            Rigidbody otherBody = other.attachedRigidbody;
            object about = trigger ? (object)other : new Collision { gameObject = otherBody != null ? otherBody.gameObject : other.gameObject };
            string name = (trigger ? "OnTrigger" : "OnCollision") + phase;
            Rigidbody body = self.attachedRigidbody;
            SendToObject(self.gameObject, name, about);
            if (body != null && body.gameObject != self.gameObject) SendToObject(body.gameObject, name, about);
        }

        static void SendToObject(GameObject go, string name, object about)
        {
            foreach (var c in go.m_components.ToArray())
            {
                if (!(c is MonoBehaviour script) || !script.IsAlive || !script.m_awoken) continue;
                var method = script.messages.Contact(name);
                if (method != null) script.InvokeSafe(method, method.GetParameters().Length == 1 ? new[] { about } : null);
            }
        }
    }
}
