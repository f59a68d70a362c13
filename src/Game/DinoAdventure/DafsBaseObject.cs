/*
 * Base object that gives subclasses shortcuts to the server root and its field manager.
 */
using UnityEngine;

namespace Zensator.Game.DinoAdventure
{
    public class DafsBaseObject : JObject
    {
        public DafsServerRoot ServerRoot { get { return DafsServerRoot.Instance; } }
        public DafsFieldManager FieldManager { get { return ServerRoot.FieldManager; } }
    }
}
