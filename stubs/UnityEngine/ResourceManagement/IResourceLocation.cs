// Stand-in for Addressables' IResourceLocation (UnityEngine.ResourceManagement; the package is not
// available here): where the asset of an Addressables key is found.
namespace UnityEngine.ResourceManagement.ResourceLocations
{
    public interface IResourceLocation
    {
        /// <summary>The key the location was looked up by.</summary>
        string PrimaryKey { get; }
    }
}
