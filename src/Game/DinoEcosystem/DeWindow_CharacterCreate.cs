/*
 * Character creation screen that lets the player pick one of two models and one of four hair
 * colours, rotate the model by dragging, and submit a nickname. OnEnable resets both choices to 0
 * through init. changeModel and changeHairColor keep _characterIndex and _hairColorIndex in step
 * with the shown model, the active hair marker and the hair material. Update applies the drag
 * rotation each frame from InputData, whose drag fields this class does not set. Creation checks
 * the inputs, asks the server to check the nickname, and changes to the world scene when the reply
 * is empty.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem
{
    public class DeWindow_CharacterCreate : JWindow_base
    {
        [Serializable]
        public class NModelInfo
        {
            public GameObject ModelRoot;
            public GameObject CharacterSelectRoot;
            public SkinnedMeshRenderer HairMeshRenderer;
        }

        public class NInputData
        {
            private float _scroll;

            public bool IsDrag;
            public Vector2 StartPoint;
            public Vector2 CurrentPoint;
            public Vector2 PrevPoint;
            public Vector2 TouchPoint1;
            public Vector2 TouchPoint2;

            /// <summary>
            /// The setter clamps values into minFov..maxFov, so the 0 set by Init is stored as 35.
            /// </summary>
            public float Scroll
            {
                get => _scroll;

                set
                {
                    _scroll = value;

                    if (_scroll < minFov)
                    {
                        _scroll = minFov;
                    }
                    else if (maxFov < _scroll)
                    {
                        _scroll = maxFov;
                    }
                }
            }

            public void Init()
            {
                IsDrag = false;
                Scroll = 0f;

                TouchPoint1 = TouchPoint2 = Vector2.zero;
                StartPoint = Vector2.zero;
                PrevPoint = CurrentPoint = Vector2.zero;
            }
        }

        public NInputData InputData = new NInputData();

        public InputField CharacterNickName;

        /// <summary>
        /// Two models with four colours each; HairMaterials holds the materials model by model,
        /// eight in all.
        /// </summary>
        public NModelInfo[] ModelInfos = new NModelInfo[2];
        public GameObject[] HairColorSelectRoot = new GameObject[4];

        public Material[] HairMaterials = new Material[8];

        private int _characterIndex;
        private int _hairColorIndex;

        private const int maxCharacterCnt = 2;
        private const int maxHairColorCnt = 4;

        /// <summary>
        /// The base yaw that the drag offset is measured from. A drag of 100 pixels to the right
        /// gives 180 - 100 × 0.2 = 160 degrees.
        /// </summary>
        private float _startEulerY = 180f;

        private const float scrollSpeed = -7f;

        private const float minFov = 35f;

        private const float maxFov = 75f;

        public void OnEnable()
        {
            init();
        }

        public void Update()
        {
            updateCharacter();
        }

        public void updateCharacter()
        {
            if (InputData.IsDrag)
            {
                var totalDelta = InputData.CurrentPoint - InputData.StartPoint;
                //주어진 각도로 회전 시키기(시계방향)
                var endEulerY = _startEulerY - totalDelta.x * 0.2f;

                var per = InputData.CurrentPoint - InputData.PrevPoint;
                //변경에 걸리는 시간
                var t = 60f < Mathf.Abs(per.x) ? Time.deltaTime * 20f : Time.deltaTime * 7f;
                // Moves of more than 60 pixels since the previous point use a factor of 20 ×
                // deltaTime, slower ones 7 ×, so the model catches up faster after a flick. At 60
                // fps that is about 0.33 or 0.12 of the remaining angle per frame.
                ModelInfos[_characterIndex].ModelRoot.transform.rotation =
                    Quaternion.Slerp(ModelInfos[_characterIndex].ModelRoot.transform.rotation
                        , Quaternion.Euler(0f, endEulerY, 0f), t);
            }
        }

        public bool IsPointerOverUI()
        {
            return false;
        }

        private void init()
        {
            _characterIndex = _hairColorIndex = 0;

            // All models and selection markers are hidden first, because changeModel only turns on
            // the chosen one.
            foreach (NModelInfo modelInfo in ModelInfos)
            {
                modelInfo.ModelRoot.SetActive(false);
                modelInfo.CharacterSelectRoot.SetActive(false);
            }

            // changeModel already applies the hair colour; the later call switches the hair marker
            // back on after the loop below hides it.
            changeModel(_characterIndex);

            foreach (GameObject go in HairColorSelectRoot)
            {
                go.SetActive(false);
            }

            changeHairColor(_hairColorIndex);
        }

        private void changeModel(int index)
        {
            _characterIndex = index;
            ModelInfos[index].CharacterSelectRoot.SetActive(true);
            ModelInfos[index].ModelRoot.SetActive(true);

            //Hair 색상은 재설정
            changeHairColor(_hairColorIndex);
        }

        private void changeHairColor(int index)
        {
            // The material index is model × 4 + colour; for example, model 1 with colour 2 uses
            // HairMaterials[6].
            _hairColorIndex = index;

            //Hair Color GUI 활성화
            HairColorSelectRoot[_hairColorIndex].SetActive(true);

            //머리색상 변경
            ModelInfos[_characterIndex].HairMeshRenderer.material = HairMaterials[(_characterIndex * 4) + _hairColorIndex];
        }

        public void OnClick_Character(int index)
        {
            // Out-of-range indices are ignored. The bound is the constant 2, not
            // ModelInfos.Length.
            if (index < 0 || maxCharacterCnt <= index)
            {
                return;
            }

            //모든 캐릭터 비활성화
            foreach (NModelInfo modelInfo in ModelInfos)
            {
                modelInfo.ModelRoot.SetActive(false);
                modelInfo.CharacterSelectRoot.SetActive(false);
            }

            changeModel(index);
        }

        public void OnClick_HairColor(int index)
        {
            if (index < 0 || maxHairColorCnt <= index)
            {
                return;
            }

            //모든 팁 비활성화
            foreach (GameObject go in HairColorSelectRoot)
            {
                go.SetActive(false);
            }

            changeHairColor(index);
        }

        public async void OnClick_CharacterCreate()
        {
            string nickName = CharacterNickName.text;

            if (true == string.IsNullOrEmpty(nickName))
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK,
                    "Please Enter Your Name.");
                return;
            }

            if (-1 == _characterIndex)
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK,
                    "Please Select Character.");
                return;
            }

            if (-1 == _hairColorIndex)
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK,
                    "Please Select Hair Color.");
                return;
            }

            // An empty string from the nickname check means success. Any other reply shows a
            // generic error and keeps the screen open.
            string ret = await DeNetClient.CharacterNickNameCheckAsync(nickName);

            if ("" == ret)
            {
                await SceneManager.ChangeScene<DeScene_DinoWorld>(null, null, true);
            }
            else
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK,"[ERROR]NickName Check!");
                
            }
        }
    }
}
