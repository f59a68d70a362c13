/*
 * Runs the controls tutorial as a chain of steps. Each step shows one popup through
 * ChangePopupType and types its line into DescText with a DOTween typewriter effect. When typing
 * finishes, the step starts a coroutine that waits for a player action and then calls the next
 * step. The order is: start, joystick, moving five units, jump, object intro, opening the
 * inventory, picking an item, pressing select, selecting a quick slot, an interaction event, help,
 * and end. The steps share _currentPopup, DescText and DeRoot.TimeScale, which is set to 1 for the
 * movement check and to 0 from the jump step onward.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Zensator.Game.DinoEcosystem
{
    public class DeWindow_Tutorial : JWindow_base
    {
        /// <summary>
        /// One object per ePopupType value, looked up by the enum's integer value.
        /// </summary>
        [SerializeField] public GameObject[] Popups = new GameObject[(int)ePopupType.Max];
        
        /// <summary>
        /// Starts as YesNo (0). ChangePopupType hides this popup before showing the next one.
        /// </summary>
        private ePopupType _currentPopup;
        
        public enum ePopupType
        {
            YesNo,
            Start,
            JoyStick,
            JoyStickMovement,
            Jump,
            Object,
            Object2,
            Object3,
            Object4,
            Object5,
            Object6,
            Help,
            End,
            Max,
        }
        
        public static DeWindow_Tutorial Instance = null;
        
        public Text DescText;
        /// <summary>
        /// Seconds per character, so typing time grows with line length; a 20-character line takes
        /// 0.6 seconds.
        /// </summary>
        private const float textActingDelay = 0.03f;

        public override void Awake()
        {
            base.Awake();

            Instance = this;
            
        }

        /// <summary>
        /// Hides the text and every popup on each enable, so the first ChangePopupType only has to
        /// show its own popup.
        /// </summary>
        public void OnEnable()
        {
            DescText.gameObject.SetActive(false);
            
            foreach (var popup in Popups)
            {
                popup.SetActive(false);
            }
        }

        public override void OnDisable()
        {
            base.OnDisable();
        }
        
        /// <summary>
        /// Hides the current popup, then shows the requested one, so at most one popup this method
        /// controls is visible.
        /// </summary>
        public void ChangePopupType(ePopupType popupType)
        {
            Popups[(int)_currentPopup].SetActive(false);

            _currentPopup = popupType;
            
            Popups[(int)_currentPopup].SetActive(true);
        }

        /// <summary>
        /// Stops every pending wait coroutine before closing, so no step advances once the window
        /// is closed.
        /// </summary>
        public override void CloseWindow()
        {
            StopAllCoroutines();
            base.CloseWindow( true );
        }
        
        /// <summary>
        /// Starts the chain with the start popup. After the line finishes typing, it waits for a
        /// touch before the joystick step.
        /// </summary>
        public void OnStart_Tutorial()
        {
            ChangePopupType(ePopupType.Start);
            const string desc = "먼저 조작방법을 설명하겠습니다.";
            DescText.text = "";
            DescText.gameObject.SetActive(true);
            // Kills any running typing tween first, so the previous line stops and its completion
            // callback does not start a second wait.
            DescText.DOKill();
            DescText.DOText(desc, desc.Length * textActingDelay, true, ScrambleMode.None, null)
                .onComplete = () =>
                {
                    StartCoroutine(checkTouchInput_Coroutine(CharacterMovementControllDesc));
                };
        }
        
        public void OnSkip_Tutorial()
        {
            DeTutorialManager.Instance.SkipTutorials();
            CloseWindow(true);
        }
        
        /// <summary>
        /// Waits half a second first, so touches in that window after typing ends do not count. It
        /// then polls every frame, and any touch or left or right mouse press runs the action once.
        /// </summary>
        private IEnumerator<object> checkTouchInput_Coroutine(Action action)
        {
            yield return new WaitForSeconds(0.5f);
            
            while (true)
            {
                if (0 < Input.touchCount || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
                {
                    action?.Invoke();
                    
                    yield break;
                }
                yield return null;
            }
        }
        
        /// <summary>
        /// Shows the joystick popup and its line. Once typing ends, the movement check begins.
        /// </summary>
        public void CharacterMovementControllDesc()
        {
            ChangePopupType(ePopupType.JoyStick);
            const string desc = "캐릭터를 움직일 수 있는 조이스틱 입니다.\n" + "키보드가 연결되어 있다면\nW A S D 키로도 움직일 수 있습니다.\n" + "캐릭터를 움직여 보세요!!";
            DescText.text = "";
            DescText.gameObject.SetActive(true);
            DescText.DOKill();
            DescText.DOText(desc, desc.Length * textActingDelay, true, ScrambleMode.None, null)
                .onComplete = () =>
                {
                    StartCoroutine(checkMovement_Coroutine());
                };
            
        }

        private IEnumerator<object> checkMovement_Coroutine()
        {
            // After 1.4 seconds, shows the movement popup, hides the text and sets TimeScale to 1
            // so the avatar can move.
            yield return new WaitForSeconds(1.4f);
            ChangePopupType(ePopupType.JoyStickMovement);
            DescText.gameObject.SetActive(false);
            DeRoot.TimeScale = 1.0f;
            
            DeAvatar mainAvatar = DeClientInstance.MainAvatar;
            // Without a main avatar, the coroutine ends and no later step starts.
            if (null == mainAvatar)
                yield break;
            
            float movement = 0;
            Vector3 oldPos = mainAvatar.Position;

            while (true)
            {
                Vector3 newPos = mainAvatar.Position;                
                
                // Adds the distance moved since the last 0.1-second sample, so path length counts
                // rather than net displacement. For example, six samples of 1 unit each pass the
                // 5-unit threshold.
                movement += (newPos - oldPos).magnitude;
                if (5.0f < movement)
                {
                    CharacterJumpDesc();
                    yield break;
                }

                oldPos = newPos;
                yield return new WaitForSeconds(0.1f);
            }
        }

        public void CharacterJumpDesc()
        {
            ChangePopupType(ePopupType.Jump);
            
            DescText.text = "";                        
            DescText.gameObject.SetActive(true);
            
            // Pauses with TimeScale 0 while the jump line is shown. The later steps do not change
            // it again.
            DeRoot.TimeScale = 0.0f;
            
            const string desc = "캐릭터 점프 버튼 입니다.";
            DescText.DOKill();
            DescText.DOText(desc, desc.Length * textActingDelay, true, ScrambleMode.None, null)
                .onComplete = () =>
                {
                    StartCoroutine(checkTouchInput_Coroutine(ObjectDesc));
                };
        }

        /// <summary>
        /// Waits for a touch after the line, then moves to ObjectDesc2.
        /// </summary>
        public void ObjectDesc()
        {
            ChangePopupType(ePopupType.Object);
            
            // DescText stays active from the jump step, so only its text is cleared here.
            DescText.text = "";
            
            const string desc = "오브젝트들을 맵에\n배치하는 법을 설명하겠습니다.";
            DescText.DOKill();
            DescText.DOText(desc, desc.Length * textActingDelay, true, ScrambleMode.None, null)
                .onComplete = () =>
                {
                    StartCoroutine(checkTouchInput_Coroutine(ObjectDesc2));
                };
        }

        public void ObjectDesc2()
        {
            ChangePopupType(ePopupType.Object2);
            
            DescText.text = "";
            
            const string desc = "지형 버튼을 눌러 보세요.";
            DescText.DOKill();
            DescText.DOText(desc, desc.Length * textActingDelay, true, ScrambleMode.None, null)
                .onComplete = () =>
                {
                    StartCoroutine(checkOpenInventory_Coroutine());
                };
        }

        /// <summary>
        /// Polls every half second until the inventory window's static Instance is set, then
        /// advances.
        /// </summary>
        private IEnumerator<object> checkOpenInventory_Coroutine()
        {
            while (true)
            {
                DeWindow_Inventory inventory = DeWindow_Inventory.Instance;
                
                if (null != inventory)
                {
                    ObjectDesc3();
                    inventory.transform.SetAsFirstSibling();    // 터치에 반응하기 위해.
                    yield break;
                }
                       
                yield return new WaitForSeconds(0.5f);
            }
        }
        
        /// <summary>
        /// Asks for a block press, then waits until both the item panel and the tooltip windows
        /// exist.
        /// </summary>
        public void ObjectDesc3()
        {
            ChangePopupType(ePopupType.Object3);
            
            DescText.text = "";
            
            const string desc = "블럭을 눌러 보세요.";
            DescText.DOKill();
            DescText.DOText(desc, desc.Length * textActingDelay, true, ScrambleMode.None, null)
                .onComplete = () =>
                {
                    StartCoroutine(checkClickItem_Coroutine());
                };
        }
        
        private IEnumerator<object> checkClickItem_Coroutine()
        {
            while (true)
            {
                // Both windows must be found in the same poll before the next step.
                DeWindow_InvenDesc invenDesc = JSingleton<JWindowManager>.Instance.FindWindow<DeWindow_InvenDesc>();
                DeWindow_ItemTooltip itemTooltip = JSingleton<JWindowManager>.Instance.FindWindow<DeWindow_ItemTooltip>();
                
                if (null != invenDesc && null != itemTooltip)
                {
                    ObjectDesc4();
                    
                    invenDesc.transform.SetSiblingIndex(1);     // 터치에 반응하기 위해.
                    itemTooltip.transform.SetSiblingIndex(2);   // 터치에 반응하기 위해.
                    
                    yield break;
                }
                
                yield return new WaitForSeconds(0.5f);
            }
        }
        
        public void ObjectDesc4()
        {
            ChangePopupType(ePopupType.Object4);
            
            DescText.text = "";
            
            const string desc = "선택 버튼을 눌러 보세요.";
            DescText.DOKill();
            DescText.DOText(desc, desc.Length * textActingDelay, true, ScrambleMode.None, null)
                .onComplete = () =>
                {
                    StartCoroutine(checkClickSelectButton_Coroutine());
                };
        }

        private IEnumerator<object> checkClickSelectButton_Coroutine()
        {
            while (true)
            {

                DeWindow_InvenDesc invenDesc = JSingleton<JWindowManager>.Instance.FindWindow<DeWindow_InvenDesc>();
                // An item panel that still exists but is hidden counts as the select press.
                if (null != invenDesc && false == invenDesc.gameObject.activeSelf )
                {
                    ObjectDesc5();
                    yield break;
                }
                
                yield return new WaitForSeconds(0.5f);
            }
        }

        public void ObjectDesc5()
        {
            ChangePopupType(ePopupType.Object5);
            
            DescText.text = "";
            
            const string desc = "퀵슬롯을 눌러 활성화 시켜 보세요.";
            DescText.DOKill();
            DescText.DOText(desc, desc.Length * textActingDelay, true, ScrambleMode.None, null)
                .onComplete = () =>
                {
                    StartCoroutine(checkClickQuickSlot_Coroutine());
                };
        }
        
        private IEnumerator<object> checkClickQuickSlot_Coroutine()
        {
            while (true)
            {
                // Any selected quick slot advances the tutorial, including one that was already
                // selected before this step.
                DeQuickSlot slot = DeQuickSlot.Selected;
                if (null != slot)
                {
                    ObjectDesc6();
                    yield break;
                }
                
                yield return new WaitForSeconds(0.5f);
            }
        }
        
        public void ObjectDesc6()
        {
            ChangePopupType(ePopupType.Object6);
            
            DescText.text = "";
            
            const string desc = "퀵슬롯이 활성화 되어있을 때\n배치 할 곳을 터치해 보세요.";
            // This step has no completion callback; it advances only when OnEvent_Interaction
            // fires.
            JEventHandler.RegisterEvent("OnEvent_Interaction", OnEvent_Interaction);
            // DOKill(true) completes the previous tween before killing it.
            DescText.DOKill(true);
            DescText.DOText(desc, desc.Length * textActingDelay, true, ScrambleMode.None, null);
        }
        
        public void OnEvent_Interaction()
        {
            // Unregisters itself first, so later interaction events do not rerun this step.
            JEventHandler.UnregisterEvent("OnEvent_Interaction", OnEvent_Interaction);
            ChangePopupType(ePopupType.Help);
            
            DescText.text = "";
            
            const string desc = "더 자세한 설명은\n도움말 버튼을 눌러서 확인하세요.";
            DescText.DOKill();
            DescText.DOText(desc, desc.Length * textActingDelay, true, ScrambleMode.None, null)
                .onComplete = () =>
                {
                    StartCoroutine(checkTouchInput_Coroutine(finishTutorial));
                };
        }

        private void finishTutorial()
        {
            ChangePopupType(ePopupType.End);
            
            DescText.text = "";
            
            const string desc = "튜토리얼이 종료 되었습니다.";
            DescText.DOKill();
            DescText.DOText(desc, desc.Length * textActingDelay, true, ScrambleMode.None, null)
                .onComplete = () =>
                {
                    StartCoroutine(checkTouchInput_Coroutine(() =>
                    {
                        // The final touch records completion for ControllDesc before the window
                        // closes.
                        DeTutorialManager.Instance.CompleteTutorial(eTutorialType.ControllDesc);
                        CloseWindow(true);
                    }));
                };
        }
    }
}
