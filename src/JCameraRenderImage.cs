/*
 * Redirects the attached camera into an offscreen render texture and shows that texture on an
 * optional RawImage. When set to Depth with a usable shader, each rendered frame passes through a
 * material that receives DepthLevel. Start must run before Update or OnRenderImage use the render
 * target.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator
{
    /// <summary>
    /// 카메라가 착용되어 있으면 카메라의 rendertexture 를 출력할 수 있게 만들어 줌.
    /// </summary>
    [ExecuteInEditMode]
    [RequireComponent(typeof(Camera))]
    public class JCameraRenderImage : MonoBehaviour
    {
        // 이미지의 종류를 지어줍니다.
        public enum eImageType
        {
            /// <summary>
            /// Max matches no case in Update, so the camera's depth texture mode is left as it was
            /// and OnRenderImage does a plain copy.
            /// </summary>
            Color = 0,
            Depth,
            Max,
        }
        public eImageType  ImageType;

        // render target shader
        public Shader      RenderShader;
        
        // render texture UI
        public RawImage    Display;

        // init 
        protected Camera       _camera;
        protected RenderTexture _render_target;

        // success with shader
        private Material _material
        {
            get
            {
                // Returns null when no shader is set or the GPU cannot run it, which makes
                // OnRenderImage fall back to a plain copy.
                if( RenderShader == null
                    || RenderShader.isSupported == false )
                {
                    return null;
                }
                else
                {
                    if( null == _material_internal )
                    {
                        _material_internal = new Material( RenderShader );
                        // HideAndDontSave keeps this runtime material out of the hierarchy and out
                        // of saved scenes.
                        _material_internal.hideFlags = HideFlags.HideAndDontSave;
                    }
                    return _material_internal;
                }
            }
        }
        private Material _material_internal;

        // depth level option
        [Range(0f, 3f)]
        public float DepthLevel = 0.5f;

        public void Start()
        {
            _camera = GetComponent<Camera>();
            // Sized to the screen at Start with a 24-bit depth buffer; assigning it as
            // targetTexture sends the camera's output here instead of to the screen.
            _render_target = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
            _camera.targetTexture = _render_target;
        }

        public void Update()
        {
            // 타입별 처리..
            // 타입별 페스 설정
            switch (ImageType)
            {
                case eImageType.Color:
                {
                    _camera.depthTextureMode = DepthTextureMode.None;
                }
                break;

                case eImageType.Depth:
                {
                    // Makes the camera generate a depth texture that the depth shader can sample.
                    _camera.depthTextureMode = DepthTextureMode.Depth;
                }
                break;
            }

            // show target.
            if(null != Display 
                )
            {
                Display.texture = _render_target;
            }
        }

        // camera 렌더링 완료시 호출
        private void OnRenderImage(RenderTexture src, RenderTexture dest)
        {
            // depth test
            if (ImageType == eImageType.Depth
                && null!= _material
                )
            {
                _material.SetFloat("_DepthLevel", DepthLevel);
                Graphics.Blit(src, dest, _material);
                return;
            }

            // Default
            Graphics.Blit( src, dest );
        }
    }
}
