/*
 * Abstract base for the skill indicators. It caches its child sprite renderers, keeps their
 * original main colors, and drives their shaders and scale. Setting Progress, Scale or Width calls
 * ChangeValue, which resizes every sprite by the subclass's ScalingType and pushes the fill amount
 * into the shader. LateUpdate aims the object along the shared JSkillIndicator direction.
 * Disabling resets progress to zero. Subclasses override the Show, Hide, SetPoint and SetAngle
 * hooks, which do nothing here.
 */
using DG.Tweening;
using System;
using System.Linq;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// 모든 인디케이터가 상속할 기본 클래스
    /// </summary>
    public abstract class JIndicator_base :  JObject
    {
        public static string _default_path = @"SharedData/GUI/Prefabs/Indicator/";

        [SerializeField]
        protected float _range = 5f;
        [SerializeField]
        protected float _scale = 7f;
        [SerializeField]
        protected float _width;
        /// <summary>
        /// The 0–1 range is enforced only in the inspector; the Progress setter does not clamp.
        /// </summary>
        [SerializeField]
        [Range(0f, 1f)]
        protected float _progress = 0f;
        [SerializeField]
        protected eIndicatorProgressType _progress_type = eIndicatorProgressType.Round;

        [SerializeField]
        protected Color _main_color;
        [SerializeField]
        protected Color _main_progress;

        public float Progress { get => _progress; set { _progress = value; ChangeValue(); } }
        public float Scale { get => _scale; set { _scale = value; ChangeValue(); } }
        public float Width { get => _width; set { _width = value; ChangeValue(); } }
        /// <summary>
        /// Unlike the other setters, Range only stores the value and does not call ChangeValue, so
        /// sprites are not resized.
        /// </summary>
        public float Range { get => _range; set => SetRange(value); }

        public Color MainColor { get => _main_color; set => ChangeMainColor(value); }

        /// <summary>
        /// When null, LateUpdate leaves the rotation alone; subclasses read its Direction and
        /// position.
        /// </summary>
        public JSkillIndicator SkillIndicator { get; set; }
        public SpriteRenderer[] Renderers { get => _sprite_renderers; }
        /// <summary>
        /// Filled once in Awake and index-aligned with _origin_color.
        /// </summary>
        protected SpriteRenderer[] _sprite_renderers;
        protected Color[] _origin_color;

        public abstract eScalingType ScalingType { get; }

        public bool _net_sync = false;

        public int Slot { get; set; }
        public string PrefabName { get; set; }
        protected JSkillMemento _skill_info;

        protected bool _set_csv_data = false;

        public override void Awake()
        {
            base.Awake();
            // Unity's GetComponentsInChildren also includes this object's own SpriteRenderer.
            _sprite_renderers = GetComponentsInChildren<SpriteRenderer>();

            // Reads each material's _MainColor before it is overwritten below, so
            // ActiveColor(true) can restore the original color by index.
            _origin_color = _sprite_renderers?.Select(p => p.material.GetColor("_MainColor")).ToArray();

            var renderer_count = _sprite_renderers?.Count() ?? 0;
            if (_sprite_renderers != null && renderer_count != 0)
            {
                for (var i = 0; i < renderer_count; i++)
                {
                    // Renderer.material gives each renderer its own material instance, so the
                    // color change affects only this indicator.
                    _sprite_renderers[i].material.SetColor("_MainColor", _main_color);
                }
            }
        }

        public virtual void Initialize()
        {
            transform.localPosition = Vector3.zero;
            // Zeroes the local offset under the parent, then sets the world height to 0.1 while
            // keeping X and Z.
            transform.position = new Vector3(transform.position.x, 0.1f, transform.position.z);
        }

        //켜질때 정보 갱신
        public virtual void OnEnable()
        {
            if (SkillIndicator != null)
            {
                var indicator_info = SkillIndicator.OwnerUnit;
            }
            // Applies the current Scale and Width as soon as the object turns on, since setters
            // may have run while it was inactive.
            JTextureScaler.Resize(_sprite_renderers, ScalingType, Scale, Width);
        }

        //꺼질때 초기화
        public override void OnDisable()
        {
            base.OnDisable();
            // Goes through the property, so ChangeValue also runs and clears the shader fill.
            Progress = 0f;
        }

        public virtual void Show()
        {
        }

        public virtual void Hide()
        {
        }

        public virtual void Scaling(float scale)
        {
            // Uses the property setter so the sprites are resized at once.
            Scale = scale;
        }

        public virtual void ChangeMainColor(Color color)
        {
            SetShaderColor("_MainColor", color);
        }

        public virtual void ChangeProgressColor(Color color)
        {
            SetShaderColor("_FillColor", color);
        }

        public virtual void ActiveColor(bool active)
        {
            // True restores each renderer's color captured in Awake; false grays every renderer
            // through ChangeMainColor.
            if (active)
            {
                var renderer_count = _sprite_renderers?.Count() ?? 0;
                if (_sprite_renderers != null && renderer_count != 0)
                {
                    for (var i = 0; i < renderer_count; i++)
                    {
                        _sprite_renderers[i].material.SetColor("_MainColor", _origin_color[i]);
                    }
                }
            }
            else
            {
                ChangeMainColor(Color.gray);
            }
        }


        public virtual void LateUpdate()
        {
            if (SkillIndicator != null)
            {
                // LookAt toward a point one Direction away turns the forward axis along Direction,
                // without moving the object.
                transform.LookAt(transform.position + SkillIndicator.Direction);
            }
        }

        /// <summary>
        /// 인디케이터 종류별로 모양이 변하도록
        /// </summary>
        public virtual void ChangeValue()
        {
            // Resizes first, then applies the stored progress; JIndicator_Status runs these in the
            // opposite order.
            JTextureScaler.Resize(Renderers, ScalingType, _scale, _width);
            UpdateProgress(_progress);
        }

        #region Shader Setting

        /// <summary>
        /// 값 설정
        /// </summary>
        protected void UpdateProgress(float progress)
        {
            // Only one fill property carries the value and the other is zeroed. Any other progress
            // type leaves both unchanged.
            if (_progress_type == eIndicatorProgressType.Round)
            {
                SetShaderFloat("_RoundFill", 0f);
                SetShaderFloat("_Fill", progress);
            }
            else if (_progress_type == eIndicatorProgressType.Center)
            {
                SetShaderFloat("_Fill", 0f);
                SetShaderFloat("_RoundFill", progress);
            }
        }

        /// <summary>
        /// 쉐이더의 Float값 설정
        /// </summary>
        protected void SetShaderFloat(string property, float value)
        {
            // Skips null renderers and materials whose shader lacks the property, so the same call
            // works on mixed sprites.
            Renderers?.ForEach(r => { if (r == null) return; if (r.material.HasProperty(property)) r.material.SetFloat(property, value); });
        }

        /// <summary>
        /// 쉐이더의 Color값 설정
        /// </summary>
        protected void SetShaderColor(string property, Color color)
        {
            // Also skips materials without the property, but does not check for null renderers.
            Renderers?.ForEach(r => { if (r.material.HasProperty(property)) r.material.SetColor(property, color); });
        }

        #endregion

        /// <summary>
        /// 범위 설정
        /// </summary>
        public void SetRange(float range)
        {
            _range = range;
        }

        /// <summary>
        /// 포인트(마우스) 위치 설정
        /// </summary>
        public virtual void SetPoint(Vector3 position)
        { }

        /// <summary>
        /// 원형각도 설정
        /// </summary>
        public virtual void SetAngle(float angle)
        { }

        public virtual void SetTargetingType(float range, float scale, float width, float angle)
        { }
    }
}
