// The host's part of a stand-in server the program talks to: it stops with the scene.
using UnityEngine;

namespace Start
{
    public class PortalHost : MonoBehaviour
    {
        public SchoolPortal.PortalServer Portal;

        void OnDestroy()
        {
            Portal?.Dispose();
        }
    }
}
