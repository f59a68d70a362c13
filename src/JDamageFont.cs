/*
 * Shows a floating UI text, such as a damage number, that plays an appear effect, then a disappear
 * effect, and then destroys itself. A caller runs InitSetting to find or add the Text, Outline and
 * Shadow components, may adjust them with SetText, SetOutline, SetShadow and VisibleTime, and sets
 * _target, _appear_pos and _option. The caller then calls SetAnimation, which fills the two effect
 * lists, places the object and activates it. Activation fires OnEnable, which plays the appear
 * list at once, the disappear list after VisibleTime, and destroys the object after twice that.
 * PlayAnimation sends each effect kind to a DamageFontAnimationPlay overload, which starts a
 * DOTween tween or a per-frame coroutine.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator
{
    public class JDamageFont : MonoBehaviour
    {
        /// <summary>
        /// InitSetting fills this field, and SetText, AlphaChange and the rest read it, so
        /// InitSetting must run before any of them.
        /// </summary>
        [HideInInspector] public Text _text;

        /// <summary>
        /// Its localPosition is read as a screen point and converted through Camera.main, both for
        /// the spawn spot and for the PathY path.
        /// </summary>
        public Transform _target;
        public eDFAppearPosition _appear_pos;
        public eDFAnimationOption _option;

        /// <summary>
        /// InitSetting finds or creates both effects, and AlphaChange fades their colours together
        /// with the text.
        /// </summary>
        Outline _outline;
        Shadow _shadow;
        /// <summary>
        /// SetAnimation builds these effect entries: the first list plays on enable and the second
        /// after VisibleTime. SetAnimation only appends, so calling it twice plays each effect
        /// twice.
        /// </summary>
        List<DamageFontAnimation> _anim_appear = new();
        List<DamageFontAnimation> _anim_disappear = new();
        /// <summary>
        /// Half-width of the random offset window used by GetAppearPosition.
        /// </summary>
        float _appear_random_range = 0f;
        /// <summary>
        /// Length of each phase in seconds: every tween and fade lasts this long, the disappear
        /// phase starts after it, and the object is destroyed after twice it.
        /// </summary>
        float _visible_time = 0.5f;

        public float VisibleTime { get => _visible_time; set => _visible_time = value; }

        /// <summary>
        /// With the default 0.5 s, the appear effects run from 0 to 0.5 s, the disappear effects
        /// from 0.5 to 1 s, and OnDestory removes the object at 1 s.
        /// </summary>
        void OnEnable()
        {
            PlayAnimation(true);

            StartCoroutine(DelayAnimation(_visible_time));
            Invoke("OnDestory", _visible_time * 2f);
        }

        void OnDisable()
        {
            // Stops the pending DelayAnimation and any running fade or scale coroutines; tweens
            // already started by DOTween are not coroutines, so this leaves them alone.
            StopAllCoroutines();
        }

        void OnDestory()
        {
            Destroy(gameObject);
        }

        public void InitSetting()
        {
            // Reuses an existing Text, otherwise adds one.
            _text = GetComponent<Text>() ? GetComponent<Text>() : gameObject.AddComponent<Text>();

            // In Unity UI, Outline derives from Shadow, so this array holds both kinds. With two
            // or more entries, the first two are taken and sorted by which one is the Outline.
            Shadow[] outlines = GetComponents<Shadow>();
            if (outlines.Length > 1)
            {
                if (outlines[0] is Outline)
                {
                    _outline = outlines[0] as Outline;
                    _shadow = outlines[1];
                }
                else
                {
                    _shadow = outlines[0];
                    _outline = outlines[1] as Outline;
                }
            }
            else
            {
                // With fewer than two entries, this makes sure an Outline exists, then a separate
                // plain Shadow.
                _outline = GetComponent<Outline>() != null ? GetComponent<Outline>() : gameObject.AddComponent<Outline>();
                // GetComponent<Shadow> can return the Outline itself, since an Outline is a
                // Shadow; in that case a new Shadow is added so the two fields end up as different
                // components.
                _shadow = GetComponent<Shadow>() != _outline ? GetComponent<Shadow>() : gameObject.AddComponent<Shadow>();
            }

            Vector4 _black = new(0f, 0f, 0f, 1f);

            // Defaults: size 0 turns on best fit, a null colour and font keep the current ones,
            // and the text is centred; the outline and shadow are black at offset (1, -1).
            SetText(null, 0, null, FontStyle.Normal, TextAnchor.MiddleCenter);
            SetOutline(true, _black, new Vector2(1f, -1f));
            SetShadow(true, _black, new Vector2(1f, -1f));
        }

        /// <summary>
        /// A size of 0 or less switches best fit on, which lets Text choose the size; any positive
        /// size is used as given with best fit off. A null colour or font keeps the current one.
        /// </summary>
        public void SetText(Color? color = null, int size = 0, Font font = null, FontStyle style = FontStyle.Normal, TextAnchor anchor = TextAnchor.MiddleCenter)
        {
            _text.color = (color == null) ? _text.color : (Color)color;
            _text.fontSize = size;
            _text.font = (font == null) ? _text.font : font;
            _text.fontStyle = style;
            _text.alignment = anchor;
            _text.resizeTextForBestFit = (size > 0) ? false : true;
        }

        public void SetOutline(bool IsActive, Color color, Vector2 distance)
        {
            _outline.enabled=IsActive;
            _outline.effectColor=color;
            _outline.effectDistance=distance;
        }

        public void SetShadow(bool IsActive, Color color, Vector2 distance)
        {
            _shadow.enabled = IsActive;
            _shadow.effectColor = color;
            _shadow.effectDistance = distance;
        }

        /// <summary>
        /// Waits the given number of seconds, then plays the disappear list; OnEnable starts it
        /// with VisibleTime.
        /// </summary>
        public IEnumerator DelayAnimation(float time = 0f)
        {
            yield return new WaitForSeconds(time);

            PlayAnimation(false);
        }

        /// <summary>
        /// Builds a random offset from the appear mode, then adds the world point of the target's
        /// localPosition, read as screen coordinates through Camera.main. Modes without a case add
        /// no offset.
        /// </summary>
        public Vector3 GetAppearPosition(Transform target, eDFAppearPosition appear)
        {
            Vector3 result = Vector3.zero;

            switch (appear)
            {
                case eDFAppearPosition.RandomXYZ:
                    result += new Vector3(Random.Range(-_appear_random_range, _appear_random_range),
                                         Random.Range(-_appear_random_range, _appear_random_range),
                                         Random.Range(-_appear_random_range, _appear_random_range));
                break;

                case eDFAppearPosition.RandomY:
                    result += new Vector3(0f, Random.Range(-_appear_random_range, _appear_random_range), 0f);
                break;
                // In XY45 mode, x is a random r in [-R, R] and the base y is R + |r|, since both
                // branches of add_random reduce to that. Extra y is drawn from [0, |r|]. For R =
                // 10 and r = -4, add_random is 14 and add_value falls in [0, 4], so the offset is
                // (-4, 14 to 18, 0).
                case eDFAppearPosition.XY45:
                    float random = Random.Range(-_appear_random_range, _appear_random_range);
                    float add_random = (random < 0f) ? _appear_random_range - random : _appear_random_range + random;
                    float add_value = (add_random > _appear_random_range)
                                       ? Random.Range(0f, add_random - _appear_random_range)
                                       : Random.Range(0f, _appear_random_range - add_random);

                    float correction = 0f;
                    result += new Vector3(random, add_random + add_value - correction, 0f);
                break;
            }

            result += Camera.main.ScreenToWorldPoint(target.localPosition);

            return result;
        }

        /// <summary>
        /// Maps _option to effect entries: appear effects go to the first list and disappear
        /// effects to the second. Options without a disappear effect leave the text in place until
        /// it is destroyed. The object is then positioned and activated, which starts playback
        /// through OnEnable.
        /// </summary>
        public void SetAnimation()
        {
            switch (_option)
            {
                case eDFAnimationOption.Alpha:        _anim_appear.Add(CreateDFAnimation(eDFAnimation.Alpha));
                break;
                case eDFAnimationOption.AlphaToAlpha: _anim_appear.Add(CreateDFAnimation(eDFAnimation.Alpha));
                                                      _anim_disappear.Add(CreateDFAnimation(eDFAnimation.Alpha));
                break;
                case eDFAnimationOption.Scale:        _anim_appear.Add(CreateDFAnimation(eDFAnimation.Scale));
                break;
                case eDFAnimationOption.ScaleToScale: _anim_appear.Add(CreateDFAnimation(eDFAnimation.Scale));
                                                      _anim_disappear.Add(CreateDFAnimation(eDFAnimation.Scale));
                break;          
                case eDFAnimationOption.ScaleToAlpha: _anim_appear.Add(CreateDFAnimation(eDFAnimation.Scale));
                                                      _anim_disappear.Add(CreateDFAnimation(eDFAnimation.Alpha));
                break;
                case eDFAnimationOption.ScaleToAlphaJump:    _anim_appear.Add(CreateDFAnimation(eDFAnimation.Scale));
                                                             // Jump and Top entries built with distance 0 get 100
                                                             // later in DamageFontAnimationPlay; the 1.5 is the
                                                             // jump power factor.
                                                             _anim_disappear.Add(CreateDFAnimation(eDFAnimation.Jump, 0f, 1.5f));
                                                             _anim_disappear.Add(CreateDFAnimation(eDFAnimation.Alpha));
                break;
                case eDFAnimationOption.AlphaToPositionTop:  _anim_appear.Add(CreateDFAnimation(eDFAnimation.Alpha));
                                                             _anim_disappear.Add(CreateDFAnimation(eDFAnimation.Top, 0f, 1.5f));
                break;
                case eDFAnimationOption.Jump:                _anim_appear.Add(CreateDFAnimation(eDFAnimation.Jump, 0f, 1.5f));
                break;
                case eDFAnimationOption.JumpToPositionTop:   _anim_appear.Add(CreateDFAnimation(eDFAnimation.Jump, 0f, 1.5f));
                                                             _anim_disappear.Add(CreateDFAnimation(eDFAnimation.Top, 0f, 1.5f));
                break;
                case eDFAnimationOption.JumpToAlpha:         _anim_appear.Add(CreateDFAnimation(eDFAnimation.Jump, 0f, 1.5f));
                                                             _anim_disappear.Add(CreateDFAnimation(eDFAnimation.Alpha));
                break;
                // Distance is 60 here, so the text rises 60 instead of the default 100.
                case eDFAnimationOption.PositionTopToAlpha:  _anim_appear.Add(CreateDFAnimation(eDFAnimation.Top, 60f, 1.5f));
                                                             _anim_disappear.Add(CreateDFAnimation(eDFAnimation.Alpha));
                break;
                case eDFAnimationOption.PositionTopToScale:  _anim_appear.Add(CreateDFAnimation(eDFAnimation.Top, 0f, 1.5f));
                                                             _anim_disappear.Add(CreateDFAnimation(eDFAnimation.Scale));
                break;

                // In PathY entries, 30 or 60 is the sideways range and 100 or 60 the vertical
                // range; CatmullRom gives a curved path and Linear gives straight segments.
                case eDFAnimationOption.PathY:          _anim_appear.Add(CreateDFAnimation(eDFAnimation.PathY, 30f, 100f, PathType.CatmullRom));
                break;
                case eDFAnimationOption.PathYAlphaFast: _anim_appear.Add(CreateDFAnimation(eDFAnimation.PathY, 60f,  60f , PathType.Linear));
                                                        _anim_disappear.Add(CreateDFAnimation(eDFAnimation.Alpha));
                break;
                case eDFAnimationOption.PathYAlphaSlow: _anim_appear.Add(CreateDFAnimation(eDFAnimation.PathY, 30f, 100f, PathType.CatmullRom));
                                                        _anim_disappear.Add(CreateDFAnimation(eDFAnimation.Alpha));
                break;

                case eDFAnimationOption.RotationZ:      _anim_appear.Add(CreateDFAnimation(eDFAnimation.RotationZ));
                break;
                case eDFAnimationOption.PunchXYZ:       _anim_appear.Add(CreateDFAnimation(eDFAnimation.PunchXYZ));
                break;
                case eDFAnimationOption.Snake:          _anim_appear.Add(CreateDFAnimation(eDFAnimation.Snake));
                break;
            }

            // The object is placed before activation so that OnEnable's move tweens, which read
            // localPosition when they start, begin at the spawn point.
            transform.localPosition = GetAppearPosition(_target, _appear_pos);

            // OnEnable fires only if the object was inactive before this call.
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Starts one coroutine per entry in the chosen list, and all of them run in parallel. Move
        /// kinds pass 1.5 as jump power, which their tween ignores; Jump passes the entry's own
        /// power.
        /// </summary>
        public void PlayAnimation(bool Appear)
        {
            foreach (var animation in (Appear ? _anim_appear : _anim_disappear))
            {
                switch (animation._animation)
                {
                    case eDFAnimation.Alpha: 
                        StartCoroutine(DamageFontAnimationPlay(animation._animation, Appear));
                    break;
                    case eDFAnimation.Scale: 
                        StartCoroutine(DamageFontAnimationPlay(animation._animation, Appear));
                    break;
                    case eDFAnimation.Left:     
                        StartCoroutine(DamageFontAnimationPlay(animation._animation, animation._move_distance, 1.5f));
                    break;
                    case eDFAnimation.Right:    
                        StartCoroutine(DamageFontAnimationPlay(animation._animation, animation._move_distance, 1.5f));
                    break;
                    case eDFAnimation.Top:      
                        StartCoroutine(DamageFontAnimationPlay(animation._animation, animation._move_distance, 1.5f));
                    break;
                    case eDFAnimation.Bottom:   
                        StartCoroutine(DamageFontAnimationPlay(animation._animation, animation._move_distance, 1.5f));
                    break;
                    case eDFAnimation.Jump:    
                        StartCoroutine(DamageFontAnimationPlay(animation._animation, animation._move_distance, animation._jump_power));
                    break;
                    case eDFAnimation.PathY:    
                        // Uses the range overload, which anchors the path to _target rather than
                        // to the current position.
                        StartCoroutine(DamageFontAnimationPlay(animation._animation, animation._range_x, animation._range_y, animation._type));
                    break;
                    case eDFAnimation.RotationZ:
                        StartCoroutine(DamageFontAnimationPlay(animation._animation));
                    break;
                    case eDFAnimation.PunchXYZ:
                        StartCoroutine(DamageFontAnimationPlay(animation._animation));
                    break;  
                    case eDFAnimation.Snake:
                        StartCoroutine(DamageFontAnimationPlay(animation._animation));
                    break;     
                }
            }
        }

        /// <summary>
        /// Parameters for one effect; which fields matter depends on _animation. Moves and Jump use
        /// _move_distance and _jump_power, PathY uses the ranges and _type, and the rest use only
        /// the kind.
        /// </summary>
        public struct DamageFontAnimation
        {
            public eDFAnimation _animation;

            public float _move_distance;
            public float _jump_power;
            public float _range_x;
            public float _range_y;
            public PathType _type;
        }

        /// <summary>
        /// Overload for move and jump effects. A three-argument call with a float as the third
        /// argument resolves here rather than to the PathType overload.
        /// </summary>
        public DamageFontAnimation CreateDFAnimation(eDFAnimation anim, float Distance, float JumpPower = 1.5f)
        {
            return new DamageFontAnimation { _animation = anim, _move_distance = Distance, _jump_power = JumpPower };
        }

        public DamageFontAnimation CreateDFAnimation(eDFAnimation anim, float RangeX, float RangeY, PathType PathType)
        {
            return new DamageFontAnimation { _animation = anim, _range_x = RangeX, _range_y = RangeY, _type = PathType };
        }

        /// <summary>
        /// Entry with only a kind; all numeric fields stay 0.
        /// </summary>
        public DamageFontAnimation CreateDFAnimation(eDFAnimation anim = eDFAnimation.None)
        {
            return new DamageFontAnimation { _animation = anim };
        }

        /// <summary>
        /// Alpha and Scale run as nested per-frame coroutines; this wrapper only starts them and
        /// finishes after one frame.
        /// </summary>
        public IEnumerator DamageFontAnimationPlay(eDFAnimation dir, bool IsAppear = false)
        {
            switch (dir)
            {
                case eDFAnimation.Alpha: StartCoroutine(AlphaChange(IsAppear));
                break;
                case eDFAnimation.Scale: StartCoroutine(ScaleChange(IsAppear));
                break;
            }

            yield return null;
        }

        /// <summary>
        /// Starts a DOTween move over VisibleTime from the current local position and returns; the
        /// tween keeps running on its own.
        /// </summary>
        public IEnumerator DamageFontAnimationPlay(eDFAnimation dir, float Distance, float JumpPower = 1.5f)
        {
            Vector3 cur_pos = transform.localPosition;
            // A distance of 0 means 100. For example, Top with 0 rises 100 units, and Top with 60
            // rises 60.
            float result = Distance == 0f ? 100f : Distance;

            switch (dir)
            {
                case eDFAnimation.Top:  transform.DOLocalMove(cur_pos + new Vector3( 0f  , result,  0f), _visible_time); break;
                case eDFAnimation.Bottom: transform.DOLocalMove(cur_pos + new Vector3( 0f, -result,  0f), _visible_time); break;
                case eDFAnimation.Right:  transform.DOLocalMove(cur_pos + new Vector3(result,  0f,  0f), _visible_time); break;
                case eDFAnimation.Left: transform.DOLocalMove(cur_pos + new Vector3(-result,  0f,  0f), _visible_time); break;
                // The jump ends offset from cur_pos, like the moves above. The jump power is
                // distance x JumpPower, e.g. 100 x 1.5 = 150.
                case eDFAnimation.Jump: transform.DOLocalJump(cur_pos + new Vector3(0f, result*JumpPower, 0f), (result * JumpPower), 1, _visible_time); break;
            }

            yield return null;
        }

        /// <summary>
        /// Builds a three-point path for PathY; other kinds do nothing.
        /// </summary>
        public IEnumerator DamageFontAnimationPlay(eDFAnimation dir, float RangeX, float RangeY, PathType PathType)
        {
            // The path is anchored to the target's converted screen point, not to the spawn offset
            // from GetAppearPosition.
            Vector3 cur_pos = Camera.main.ScreenToWorldPoint(_target.localPosition);
            float result_x = RangeX == 0f ? 0f : RangeX;
            float result_y = RangeY == 0f ? 0f : RangeY;

            PathType type = PathType;

            if (dir == eDFAnimation.PathY)
            {
                // Shifts the object down 100 before the tween; DOLocalPath then travels from there
                // through the path points.
                transform.localPosition -= new Vector3(0f , 100, 0f);

                Vector3[] path = new Vector3[3];

                // Random.Range on ints excludes the maximum, so this picks 0 or 1, and the path
                // bends left or right with equal odds.
                float add_x = (Random.Range(0, 2) == 0) ? -result_x : result_x;

                // With ranges 30 and 100 and a right bend, the points sit at (0, -100), (30, -50)
                // and (45, -60) from cur_pos, so the text moves up and out, then dips slightly.
                path[0] = new Vector3(cur_pos.x          , cur_pos.y - result_y, cur_pos.z);
                path[1] = new Vector3(cur_pos.x + add_x  , cur_pos.y - result_y * 0.5f, cur_pos.z);
                path[2] = new Vector3(cur_pos.x + add_x * 1.5f, cur_pos.y - result_y * 0.6f, cur_pos.z);
                transform.DOLocalPath(path, _visible_time, type);
            }

            yield return null;
        }

        public IEnumerator DamageFontAnimationPlay(eDFAnimation dir)
        {
            switch (dir)
            {
                // FastBeyond360 makes the 360 degree target a full spin rather than no change.
                case eDFAnimation.RotationZ: transform.DOLocalRotate(new Vector3(0, 0, 360), _visible_time, RotateMode.FastBeyond360); break;

                // A punch of 10 units on each axis that returns to the start.
                case eDFAnimation.PunchXYZ: transform.DOPunchPosition(new Vector3(10f, 10f, 10f), _visible_time); break;

                // A shake of strength 50 lasting VisibleTime.
                case eDFAnimation.Snake: transform.DOShakePosition(_visible_time, 50); break;
            }

            yield return null;
        }

        /// <summary>
        /// Alpha changes by deltaTime / VisibleTime each frame; at 60 fps with 0.5 s that is about
        /// 0.033 per frame, or about 30 frames in all.
        /// </summary>
        public IEnumerator AlphaChange(bool IsOpacity)
        {
            float alpha = (IsOpacity) ? 0f : 1f;

            while (true)
            {
                Color c = _text.color;
                // Fading in starts from 0 and fading out starts from 1, whatever the current alpha
                // is; a full fade takes VisibleTime.
                float rate = Time.deltaTime / _visible_time;
                alpha = Mathf.Clamp01(alpha + ((IsOpacity) ? rate : -rate));

                _text.color = new Color(c.r, c.g, c.b, alpha);
                // The outline and shadow alphas follow the text, so the effects do not stay
                // visible around a faded text.
                _shadow.effectColor = new Color(_shadow.effectColor.r, _shadow.effectColor.g, _shadow.effectColor.b, alpha);
                _outline.effectColor = new Color(_outline.effectColor.r, _outline.effectColor.g, _outline.effectColor.b, alpha);

                // The loop ends once alpha reaches 1 or 0.
                if (alpha >= 1f || alpha <= 0f)
                    break;

                yield return null;
            }
        }

        /// <summary>
        /// Growing starts from zero whatever the current scale and caps the shown scale at 1;
        /// shrinking starts from the current localScale.
        /// </summary>
        public IEnumerator ScaleChange(bool IsPlus)
        {
            Vector3 minus_scale = transform.localScale;
            Vector3 plus_scale = Vector3.zero;

            while (true)
            {
                // Growing from 0 to 1 (or shrinking by 1) takes VisibleTime.
                float rate = Time.deltaTime / _visible_time;
                if (IsPlus)
                {
                    plus_scale += new Vector3(rate, rate, rate);
                    transform.localScale = (plus_scale.x > 1f) ? Vector3.one : plus_scale;
                }
                else
                {
                    minus_scale -= new Vector3(rate, rate, rate);
                    transform.localScale = minus_scale;
                }

                // Growing stops once plus_scale reaches the scale held at the start. Shrinking,
                // where plus_scale stays 0, stops once the x scale reaches 0 or below. For
                // example, shrinking from 1 with 0.5 s at 50 fps takes 25 steps of 0.04.
                if (plus_scale.x >= minus_scale.x || minus_scale.x <= Vector3.zero.x) break;

                 yield return null;
            }
        }
    }
}
