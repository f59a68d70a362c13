// Stand-in for UnityEngine's WWWForm (the engine is not available here; namespace UnityEngine as in
// the engine): form fields for UnityWebRequest.Post. Text fields alone are sent url-encoded; once a
// binary field is added the whole form is sent as multipart/form-data.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWWForm
    {
        class Field : IMultipartFormSection
        {
            public string sectionName { get; set; }
            public byte[] sectionData { get; set; }
            public string fileName { get; set; }
            public string contentType { get; set; }
        }

        readonly List<Field> _fields = new List<Field>();
        bool _binary;

        public void AddField(string fieldName, string value)
        {
            _fields.Add(new Field { sectionName = fieldName, sectionData = Encoding.UTF8.GetBytes(value ?? "") });
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>A file part, sent as "file.dat" of type application/octet-stream.</summary>
        public void AddBinaryData(string fieldName, byte[] contents)
        {
            _fields.Add(new Field
            {
                sectionName = fieldName,
                sectionData = contents ?? new byte[0],
                fileName = "file.dat",
                contentType = "application/octet-stream",
            });
            _binary = true;
        }

        /// <summary>The encoded body and its Content-Type.</summary>
        internal (byte[] body, string contentType) Encode()
        {
            if (_binary)
                return UnityWebRequest.EncodeMultipart(new List<IMultipartFormSection>(_fields), null);

            var pairs = new List<KeyValuePair<string, string>>();
            foreach (var field in _fields)
                pairs.Add(new KeyValuePair<string, string>(field.sectionName, Encoding.UTF8.GetString(field.sectionData)));
            return UnityWebRequest.EncodeUrlForm(pairs);
        }
    }
}
