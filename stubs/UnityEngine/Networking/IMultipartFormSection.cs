// Stand-in for UnityEngine.Networking.IMultipartFormSection (the engine is not available here): one
// part of a multipart/form-data body, as UnityWebRequest.Post writes it.
namespace UnityEngine.Networking
{
    public interface IMultipartFormSection
    {
        /// <summary>The form field name.</summary>
        string sectionName { get; }

        byte[] sectionData { get; }

        /// <summary>Set for a file part, null for a plain field.</summary>
        string fileName { get; }

        /// <summary>The part's Content-Type; null for none.</summary>
        string contentType { get; }
    }
}
