// Stand-in for Addressables' SceneInstance (UnityEngine.ResourceManagement; the package is not
// available here): the scene an Addressables scene load opened.
using UnityEngine.SceneManagement;

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public struct SceneInstance
    {
        internal SceneInstance(Scene scene)
        {
            Scene = scene;
        }

        public Scene Scene { get; }
    }
}
