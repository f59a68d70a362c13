// Stand-in for UnityEngine's Camera and Screen (the engine is not available here): nothing is rendered; a camera is a
// perspective projection along its transform's forward axis, used for the screen <-> world conversions. The screen
// size is 1920x1080 unless the host calls Screen.SetResolution.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        /// <summary>Half the view's height in world units when the camera draws orthographically.</summary>
        public float orthographicSize { get; set; } = 5f;
        public DepthTextureMode depthTextureMode { get; set; }
        public RenderTexture targetTexture { get; set; }

        /// <summary>The layers the camera would draw (bit n = layer n); all by default.</summary>
        public int cullingMask { get; set; } = -1;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.SceneObjects())
                {
                    if (go.m_destroyed || !go.CompareTag("MainCamera") || !go.activeInHierarchy) continue;
                    var cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        internal float aspect => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;
        internal float nearClipPlane => 0.3f;
        internal float farClipPlane => 1000f;

        float TanHalfFov => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        /// <summary>Pixel coordinates (origin bottom-left) and, in z, the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float z = local.z;
            float d = Math.Abs(z) < 1E-6f ? 1E-6f : z;
            float ndcX = local.x / (d * TanHalfFov * aspect);
            float ndcY = local.y / (d * TanHalfFov);
            return new Vector3((ndcX + 1f) * 0.5f * pixelWidth, (ndcY + 1f) * 0.5f * pixelHeight, z);
        }

        /// <summary>The ray from the near plane through pixel (x, y).</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }

        /// <summary>The world point at pixel (x, y) and distance z in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var t = transform;
            float ndcX = position.x / pixelWidth * 2f - 1f;
            float ndcY = position.y / pixelHeight * 2f - 1f;
            var local = new Vector3(ndcX * position.z * TanHalfFov * aspect, ndcY * position.z * TanHalfFov, position.z);
            return t.position + t.rotation * local;
        }
    }
}
