/*
 * A base object that gives subclasses shortcuts to the DffsServerRoot singleton and to its field
 * manager.
 */
using UnityEngine;

namespace Zensator.Game.DreamFantasia
{
    public class DffsBaseObject : JObject
    {
        public DffsServerRoot ServerRoot { get { return DffsServerRoot.Instance; } }
        public DffsFieldManager FieldManager { get { return ServerRoot.FieldManager; } }
    }
}
