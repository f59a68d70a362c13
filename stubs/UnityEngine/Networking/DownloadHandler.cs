// Stand-in for UnityEngine.Networking.DownloadHandler (the engine is not available here): the body
// of a UnityWebRequest's response, as bytes and as UTF-8 text.
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        byte[] _data;

        /// <summary>The body bytes; null until the response arrives.</summary>
        public byte[] data => _data;

        /// <summary>The body as UTF-8 text; "" when there is none.</summary>
        public string text => _data == null ? "" : Encoding.UTF8.GetString(_data);

        internal void SetData(byte[] body)
        {
            _data = body;
        }
    }
}
