// Stand-in for Addressables' AsyncOperationStatus (UnityEngine.ResourceManagement; the package is not
// available here): how an Addressables operation ended.
namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus
    {
        None,
        Succeeded,
        Failed,
    }
}
