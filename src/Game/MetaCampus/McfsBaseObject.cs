/*
 * Gives derived objects shortcuts to the server root singleton and its field manager.
 */
using System.Collections.Concurrent;

using LitJson;

namespace Zensator.Game.MetaCampus
{
    public class McfsBaseObject : JObject
    {
        public McfsServerRoot ServerRoot { get => McfsServerRoot.Instance; }
        public McfsFieldManager FieldManager { get => ServerRoot.FieldManager; }
    }
}
