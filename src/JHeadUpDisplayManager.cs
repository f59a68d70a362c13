using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Threading.Tasks;

namespace Zensator
{
    /// <summary>
    /// hud 생성 매니저
    /// </summary>
    public class JHeadUpDisplayManager : JEntitySingleton<JHeadUpDisplayManager>
    {
        /// <summary>
        /// hud 캔버스용 설정 값
        /// </summary>
        [System.Serializable]
        public class NSetting
        {
            /// <summary>
            /// When true and no JHeadUpDisplayCanvas child exists, Awake builds one Overlay2D and
            /// one World3D canvas on the parent Canvas.
            /// </summary>
            public bool MakingDefaultCanvas;    //< 기본 캔버스 준비 유/무
            /// <summary>
            /// Looked up by GameObject name; the first prefab whose name matches exactly wins, so
            /// duplicate names shadow later entries.
            /// </summary>
            public GameObject[] HudPrefabs;     //< 생성시 사용할 오브젝트 목록
            /// <summary>
            /// Only when this is true is DamageFontPrefabName loaded in Awake; MakeDamageFont
            /// instantiates that loaded prefab.
            /// </summary>
            public bool UsingDamageFont;        //< 데미지 폰트 출력 유/무. Test 할 때 들어가 있지 않아도 됩니다.
            public string DamageFontPrefabName; //< 출력용 오브젝트(폰트)

            /// <summary>
            /// Returns null when no name matches, which the MakeHud overloads turn into a null
            /// result instead of an exception.
            /// </summary>
            public GameObject FindHudPrefab(string prefabName) { return HudPrefabs.FirstOrDefault((h) => h.name == prefabName); }
        }
        /// <summary>
        /// Read in Awake, so changes made after Awake do not create canvases or load the damage
        /// font prefab.
        /// </summary>
        public NSetting             Setting = new NSetting();
        /// <summary>
        /// Order of registration decides which canvas GetHudCanvas(eHudType) returns, since it
        /// takes the first match.
        /// </summary>
        protected List<JHeadUpDisplayCanvas> _hudCanvas = new List<JHeadUpDisplayCanvas>();
        public List<JHeadUpDisplayCanvas> HudCanvas { get { return _hudCanvas; } }

        /// <summary>
        /// default canvas
        /// </summary>
        protected JHeadUpDisplayCanvas _defaultHudCanvas;
        public JHeadUpDisplayCanvas DefaultHudCanvas { get { return _defaultHudCanvas; } }

        // private canvas
        protected Canvas _defaultCanvas;
        public Canvas DefaultCanvas { get { return _defaultCanvas; } }

        // setting for Damagefont
        protected GameObject _damageFontPrefab;

        /// <summary>
        /// Canvas lookup and registration run here, so any MakeHud call made before this Awake
        /// finds no canvas and returns null.
        /// </summary>
        public override void Awake()
        {
            base.Awake();

            // default
            _defaultCanvas = GetComponentInParent<Canvas>();
            // A child JHeadUpDisplayCanvas found here becomes the Overlay2D default and takes
            // priority over MakingDefaultCanvas.
            _defaultHudCanvas = GetComponentInChildren<JHeadUpDisplayCanvas>();
            if (null != _defaultHudCanvas)
            {
                // An existing child canvas is always treated as Overlay2D, whatever type it was
                // set up with before.
                _defaultHudCanvas.Initialize(eHudType.Overlay2D, _defaultCanvas, Camera.main);
                AddHudCanvas(_defaultHudCanvas);
            }

            // 기본 설정값을 쓰도록 함.
            if (Setting.MakingDefaultCanvas)
            {
                // Canvases are only generated when no child canvas was found, so a scene-placed
                // canvas is never paired with a generated World3D canvas.
                if (null == _defaultHudCanvas)
                {
                    // Both generated canvases are added as components to the same GameObject as
                    // the parent Canvas.
                    _defaultHudCanvas = MakeHudCanvas(eHudType.Overlay2D, _defaultCanvas, Camera.main);
                    // The World3D canvas is not kept in a field; it is reached through
                    // GetHudCanvas(eHudType.World3D).
                    MakeHudCanvas(eHudType.World3D, _defaultCanvas, Camera.main);
                }
            }

            // 칸벗 기능용 프리펩 목록 설정
            if (Setting.UsingDamageFont)
            {
                // An empty name leaves _damageFontPrefab null even when UsingDamageFont is true.
                if (!string.IsNullOrEmpty(Setting.DamageFontPrefabName))
                {
                    // The "as" cast yields null when the asset is missing or is not a GameObject.
                    _damageFontPrefab = Resources.Load(Setting.DamageFontPrefabName) as GameObject;
                }
            }
        }


        /// <summary>
        /// 새로운 캔버스를 추가함.
        /// </summary>
        /// <param name="hud_canvas"></param>
        public bool AddHudCanvas( JHeadUpDisplayCanvas hud_canvas )
        {
            // Null is rejected so that the lookups never have to skip null entries; the same
            // canvas can still be added twice.
            if (null == hud_canvas)
            {
                return false;
            }

            _hudCanvas.Add(hud_canvas);
            return true;
        }

        /// <summary>
        /// hud 캔버스의 해제
        /// </summary>
        /// <param name="hudCanvas"></param>
        public void DestroyHudCanvas( JHeadUpDisplayCanvas hudCanvas )
        {
            // Removes only the first matching entry, so a canvas added twice stays in the list
            // after its GameObject is destroyed.
            _hudCanvas.Remove(hudCanvas);
            // When the component sits on a Canvas's GameObject (as MakeHudCanvas sets it up), only
            // the component and its HUDs are destroyed; otherwise the whole GameObject is destroyed.
            if (null != hudCanvas.GetComponent<Canvas>())
            {
                hudCanvas.Clear();
                Destroy(hudCanvas);
            }
            else
            {
                Destroy(hudCanvas.gameObject);
            }
        }

        /// <summary>
        /// 새로운 캔버스를 만들어 달라고 하면.. 만들어 줍니다.
        /// 부모 캔버스를 지정해 줍니다.
        /// </summary>
        /// <param name="hud_type"></param>
        /// <param name="canvas"></param>
        /// <returns></returns>
        public JHeadUpDisplayCanvas MakeHudCanvas(eHudType hud_type, Canvas canvas, Camera camera)
        {
            // Attaches to the given Canvas's own GameObject; calling this twice on one Canvas
            // stacks two JHeadUpDisplayCanvas components there.
            JHeadUpDisplayCanvas new_canvas = canvas.gameObject.AddComponent<JHeadUpDisplayCanvas>();
            new_canvas.Initialize(hud_type, canvas, camera);
            AddHudCanvas(new_canvas);
            return new_canvas;
        }

        /// <summary>
        /// 주어진 인덱스의 캔버스를 얻어옴
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public JHeadUpDisplayCanvas GetHudCanvas(int idx)
        {
            // Only the upper bound is checked; a negative index throws instead of returning null.
            if (_hudCanvas.Count <= idx)
            {
                return null;
            }

            return _hudCanvas[idx];
        }

        /// <summary>
        /// 주어진 타입의 캔버스 찾기.
        /// 제일 먼저 찾은 캔버스를 돌려줍니다.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public JHeadUpDisplayCanvas GetHudCanvas(eHudType type)
        {
            return _hudCanvas.FirstOrDefault( (h) => h.HudType == type);
        }

        /// <summary>
        /// 주어진 캔버스 오브젝트에 HUD를 만듭니다.
        /// </summary>
        /// <param name="hudCanvas"></param>
        /// <param name="hudPrefab"></param>
        /// <param name="targetTM"></param>
        /// <param name="height"></param>
        /// <param name="parentTM"></param>
        /// <returns></returns>
        public JHeadUpDisplay MakeHud(JHeadUpDisplayCanvas hudCanvas, GameObject hudPrefab, Transform targetTM, float height = 0, Transform parentTM = null)
        {
            // Returns null without instantiating anything, so a failed lookup in the wrapper
            // overloads creates no object.
            if (null == hudCanvas
                || null == hudPrefab
                || null == targetTM)
            {
                return null;
            }

            // 캔버스 설정.. 3D인 경우.. 카메라 적용은 해줘야 하낟.
            GameObject go = Object.Instantiate(hudPrefab);
            // A prefab without JHeadUpDisplay returns null, but the instance created just above is
            // left in the scene.
            JHeadUpDisplay head_display = go.GetComponent<JHeadUpDisplay>();
            if (null == head_display)
            {
                return null;
            }

            // Activated in case the prefab is stored inactive, so its components run before
            // Initialize registers it.
            go.SetActive(true);

            // 설정완료.
            head_display.Initialize(hudCanvas, targetTM, height, parentTM);

            // 캔버스에 추가합니다.
            hudCanvas.Add(head_display);

            return head_display;
        }

        /// <summary>
        /// 주어진 HUD 타입에 맞게 캔버스를 찾아서 hud를 만들어줌.
        /// </summary>
        /// <param name="hudType"></param>
        /// <param name="hudPrefab"></param>
        /// <param name="targetTM"></param>
        /// <param name="height"></param>
        /// <param name="parentTM"></param>
        /// <returns></returns>
        public JHeadUpDisplay MakeHud(eHudType hudType, GameObject hudPrefab, Transform targetTM, float height = 0, Transform parentTM = null)
        {
            JHeadUpDisplayCanvas canvas = GetHudCanvas(hudType);
            return MakeHud(canvas, hudPrefab, targetTM, height, parentTM);
        }

        /// <summary>
        /// 주어진 HUD 타입에 맞게 캔버스를 찾아서 hud를 만들어줌.
        /// 프리펩 이름으로 셋팅값들을 찾아서 적영해 줍니다.
        /// </summary>
        /// <param name="hudType"></param>
        /// <param name="prefabName"></param>
        /// <param name="targetTM"></param>
        /// <param name="height"></param>
        /// <param name="parentTM"></param>
        /// <returns></returns>
        public JHeadUpDisplay MakeHud(eHudType hudType, string prefabName, Transform targetTM, float height = 0, Transform parentTM = null)
        {
            // A name that matches no prefab falls through to a null prefab, and the call returns
            // null.
            return MakeHud(hudType, Setting.FindHudPrefab(prefabName), targetTM, height, parentTM);
        }

        /// <summary>
        /// MainCanvas(기본)에 만들어 줍니다.
        /// </summary>
        /// <param name="hudPrefab"></param>
        /// <param name="targetTM"></param>
        /// <param name="height"></param>
        /// <param name="parentTM"></param>
        /// <returns></returns>
        public JHeadUpDisplay MakeHud(GameObject hudPrefab, Transform targetTM, float height = 0, Transform parentTM = null)
        {
            // Goes to the first Overlay2D canvas found, which is the default canvas only when it
            // was registered first.
            return MakeHud(eHudType.Overlay2D, hudPrefab, targetTM, height, parentTM);
        }

        /// <summary>
        /// 셋팅된 이름을 통해 프리펩을 찾아서 출력.
        /// </summary>
        /// <param name="prefabName"></param>
        /// <param name="targetTM"></param>
        /// <param name="height"></param>
        /// <param name="parentTM"></param>
        /// <returns></returns>
        public JHeadUpDisplay MakeHud(string prefabName, Transform targetTM, float height = 0, Transform parentTM = null)
        {
            return MakeHud(eHudType.Overlay2D, Setting.FindHudPrefab(prefabName), targetTM, height, parentTM);
        }

        /// <summary>
        /// 오브젝트를 비동기로 로드해서 헤드업 디스플레이 생성
        /// </summary>
        /// <param name="hudCanvas"></param>
        /// <param name="assetName"></param>
        /// <param name="targetTM"></param>
        /// <param name="height"></param>
        /// <param name="parentTM"></param>
        /// <returns></returns>
        public async Task<JHeadUpDisplay> MakeHudAsync( JHeadUpDisplayCanvas hudCanvas, string assetName, Transform targetTM, float height = 0, Transform parentTM = null )
        {
            // Checked before loading so that an invalid request never starts an asset load.
            if  (null == hudCanvas
                || string.IsNullOrEmpty( assetName )
                || null == targetTM )
            {
                return null;
            }

            // 캔버스 설정.. 3D인 경우.. 카메라 적용은 해줘야 하낟.
            GameObject instance = await JAssetManager.InstantiateAsync( assetName, Vector3.zero, Quaternion.identity );
            // The loaded instance is left in the scene when it has no JHeadUpDisplay component.
            if( null == instance
                || null == instance.GetComponent<JHeadUpDisplay>() )
            {
                return null;
            }

            JHeadUpDisplay head_display = instance.GetComponent<JHeadUpDisplay>();

            // 설정완료.
            head_display.Initialize(hudCanvas, targetTM, height, parentTM);

            // 캔버스에 추가합니다.
            hudCanvas.Add(head_display);

            return head_display;
        }

        /// <summary>
        /// 오브젝트를 비동기로 로드해서 헤드업 디스플레이 생성, 주어진 HUD 타입에 맞게 캔버스를 찾아서 hud를 만들어줌.
        /// </summary>
        /// <param name="hudType"></param>
        /// <param name="assetName"></param>
        /// <param name="targetTM"></param>
        /// <param name="height"></param>
        /// <param name="parentTM"></param>
        /// <returns></returns>
        public async Task<JHeadUpDisplay> MakeHudAsync( eHudType hudType, string assetName, Transform targetTM, float height = 0, Transform parentTM = null )
        {
            // When no canvas of this type exists the inner call returns null before loading
            // anything.
            return await MakeHudAsync( GetHudCanvas(hudType), assetName, targetTM, height, parentTM );
        }

        /// <summary>
        /// 오브젝트를 비동기로 로드해서 헤드업 디스플레이 생성, MainCanvas(기본)에 만들어 줍니다.
        /// </summary>
        /// <param name="assetName"></param>
        /// <param name="targetTM"></param>
        /// <param name="height"></param>
        /// <param name="parentTM"></param>
        /// <returns></returns>
        public async Task<JHeadUpDisplay> MakeHudAsync( string assetName, Transform targetTM, float height = 0, Transform parentTM = null )
        {
            return await MakeHudAsync( eHudType.Overlay2D, assetName, targetTM, height, parentTM );
        }

        //! damage font sample

        // 칸벗에서의 출력용 폰트 만들기.
        public void MakeDamageFont(JHeadUpDisplay target, eDFAppearPosition appearPos, eDFAnimationOption animationOption, string Content)
        {
            if (target == null)
            {
                return;
            }

            // Parented to the HUD itself, so the number is destroyed along with it.
            GameObject HomingNumber = Object.Instantiate(_damageFontPrefab, target.transform);
            JDamageFont homingNum = HomingNumber.GetComponent<JDamageFont>();
            homingNum._target = target.transform;
            homingNum._appear_pos = appearPos;
            homingNum._option = animationOption;
            homingNum.InitSetting();

            homingNum._text.text = Content;

            // Reset after parenting so the font starts at the HUD's local origin rather than at
            // the prefab's stored offset.
            JUtil.ResetTransform(HomingNumber.transform, true);

            // Runs last so the animation starts from the reset transform and the final text
            // settings.
            homingNum.SetAnimation();
        }
        public void MakeDamageFont(JHeadUpDisplay target, eDFAppearPosition appearPos, eDFAnimationOption animationOption, string Content, Color color, int size, float time = 0.5f)
        {
            if (target == null)
            {
                return;
            }

            GameObject HomingNumber = Object.Instantiate(_damageFontPrefab, target.transform);
            JDamageFont homingNum = HomingNumber.GetComponent<JDamageFont>();
            homingNum._target = target.transform;
            homingNum._appear_pos = appearPos;
            homingNum._option = animationOption;
            homingNum.InitSetting();

            homingNum._text.text = Content;
            homingNum._text.color = color;
            // Best fit is turned off; otherwise the explicit fontSize below would be overridden.
            homingNum._text.resizeTextForBestFit = false;
            homingNum._text.fontSize = size;

            // Visible time in seconds, set before SetAnimation so the animation uses it.
            homingNum.VisibleTime = time;

            JUtil.ResetTransform(HomingNumber.transform, true);

            homingNum.SetAnimation();
        }

        /// <summary>
        /// Loops forever, spawning three numbers every second until the coroutine is stopped or the
        /// HUD goes away.
        /// </summary>
        public IEnumerator FontTest(JHeadUpDisplay head_display)
        {
            while (true)
            {
                yield return new WaitForSeconds(1);

                MakeDamageFont(head_display, eDFAppearPosition.None, eDFAnimationOption.PathYAlphaFast, 30.ToString(), new Color(1.0f, 0.58f, 0), 30, 0.35f);
                MakeDamageFont(head_display, eDFAppearPosition.None, eDFAnimationOption.PathYAlphaSlow, 25.ToString(), Color.red, 25, 0.5f);
                MakeDamageFont(head_display, eDFAppearPosition.None, eDFAnimationOption.PositionTopToAlpha, 25.ToString(), Color.green, 25, 0.75f);
            }
        }

        /// <summary>
        /// 데미지폰트 생성 함수.
        /// </summary>
        /// <param name="hud"></param>
        /// <param name="type"></param>
        /// <param name="amount"></param>
        public void Create(JHeadUpDisplay hud, eDamageAmountType type, float amount)
        {
            // Each type uses fixed style values: criticals are size 30 and 0.3 s, normal hits are
            // 25 and 0.5 s, heals are 25 and 0.75 s. Any other type shows nothing.
            switch (type)
            {
                // 기본 공격시 노출
                case eDamageAmountType.Attack:
                {
                    // amount.ToString() uses the current culture and prints fractions as they are,
                    // for example 12.5 shows as "12.5".
                    MakeDamageFont(hud, eDFAppearPosition.None, eDFAnimationOption.PathYAlphaSlow,
                        amount.ToString(), Color.white, 25, 0.5f);
                }
                break;

                // 기본 데미지 처리시 노출
                case eDamageAmountType.Damaged:
                {
                    MakeDamageFont(hud, eDFAppearPosition.None, eDFAnimationOption.PathYAlphaSlow,
                        amount.ToString(), Color.red, 25, 0.5f);
                }
                    break;

                // 크리티컬 공격시 노출
                case eDamageAmountType.CriticalAttack:
                {
                    MakeDamageFont(hud, eDFAppearPosition.None, eDFAnimationOption.PathYAlphaFast,
                        amount.ToString(), new Color(1.0f, 0.58f, 0), 30, 0.3f);
                }
                break;

                // 크리티컬 데미지 처리시 노출
                case eDamageAmountType.CriticalDamaged:
                {
                    MakeDamageFont(hud, eDFAppearPosition.None, eDFAnimationOption.PathYAlphaFast,
                        amount.ToString(), Color.magenta, 30, 0.3f);
                }
                break;

                // 힐시 노출
                case eDamageAmountType.Heal:
                {
                    MakeDamageFont(hud, eDFAppearPosition.None, eDFAnimationOption.PositionTopToAlpha,
                        amount.ToString(), Color.green, 25, 0.75f);
                }
                break;
            }
        }
    }
}
