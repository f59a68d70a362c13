/*
 * Runs the main in-field HUD of a Unity client: quick slots, the player's HP and MP bars, the
 * current target's panel, a minimap with pooled avatar icons, an FPS readout, and keyboard
 * shortcuts that open other windows. Awake publishes the static Instance, indexes every sub-window
 * by eSubWindow and creates one icon pool per minimap icon type, all of which Update relies on
 * later. OnEnable and the game-mode-initialized event both reset the UI through InitUIDatas. The
 * event also hooks inventory equip and unequip on the local avatar so the quick slots refresh, and
 * OnDisable undoes that. Each frame, Update reads shortcut keys and then refreshes the player
 * bars, the target panel and the minimap, but only for a living avatar with control authority.
 * Minimap icon creation is serialized through the _awaitMiniMapObject flag, which
 * updateMiniMapInfo shares with addOrUpdateMiniMapObjects.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Zensator.Game.JOne
{
    /// <summary>
    /// Holds each HUD sub-window group as a serializable field, so their references come from the
    /// scene, and ties them to input, network data and the local avatar every frame.
    /// </summary>
    public class JWindow_FieldMain : JWindow_base
    {
        // 윈도우 관련
        public static JWindow_FieldMain Instance = null;

        /// <summary>
        /// Filled in Awake with one entry per eSubWindow value; each entry is the same object as
        /// the matching SubWindow_ field, so a change made through either path is shared.
        /// </summary>
        [HideInInspector]
        public NSubWindowBase[] SubWindows;

        /// <summary>
        /// Forwards to JGameBase.GuiPath.
        /// </summary>
        public static string GuiPath { get { return JGameBase.GuiPath; } }

        /// <summary>
        /// Empty base that lets SubWindows hold every sub-window group in one array.
        /// </summary>
        [System.Serializable]
        public class NSubWindowBase
        {

        }

        [System.Serializable]
        public class NSubWindow_Common : NSubWindowBase
        {
            public JWindow_DragInfo SlotDragInfo = null;
            public Image AimCenter = null;
        }
        public NSubWindow_Common SubWindow_Common = new NSubWindow_Common();
        /// <summary>
        /// Shortcut into SubWindow_Common; InitUIDatas hides the drag info through it.
        /// </summary>
        public JWindow_DragInfo SlotDragInfo { get { return SubWindow_Common.SlotDragInfo; } }

        [System.Serializable]
        public class NSubWindow_PlayerInfo : NSubWindowBase
        {
            /// <summary>
            /// Not set from the scene; Awake takes these Image components from the Hp and Mp
            /// entries of Object.
            /// </summary>
            [HideInInspector]
            public Image HpImage;
            [HideInInspector]
            public Image MpImage;

            /// <summary>
            /// Indexed by ePlayerInfo, whose Max gives nine entries; Awake reads the Hp and Mp
            /// objects from here, and updateMyInfo writes the Hp and Mp entries of InfoTexts.
            /// </summary>
            public GameObject[] Object = new GameObject[(int)ePlayerInfo.Max];
            public Text[] InfoTexts = new Text[(int)ePlayerInfo.Max];
        }
        public NSubWindow_PlayerInfo SubWindow_PlayerInfo = new NSubWindow_PlayerInfo();

        [System.Serializable]
        public class NSubWindow_MiniMap : NSubWindowBase
        {
            public GameObject ZoomInOut = null;
            public GameObject ChangeMode = null;   //미니맵 - 화살표 - 지정
            /// <summary>
            /// Parent of newly created minimap icons; icon anchored positions are offsets from it.
            /// </summary>
            public Transform ObjectRoot = null;
            /// <summary>
            /// Its uvRect is moved every frame in updateMiniMapInfo to show the part of the map
            /// texture around the player.
            /// </summary>
            public RawImage MiniMapRawImage = null;
            /// <summary>
            /// Rotated each frame toward the camera heading, shifted by OffsetRotY.
            /// </summary>
            public Image PlayerSightImage = null;
            public Text Text_MapName = null;
        }
        public NSubWindow_MiniMap SubWindow_MiniMap = new NSubWindow_MiniMap();

        [System.Serializable]
        public class NSubWindow_CurServerInfo : NSubWindowBase
        {
            public Text Server2Chennel_CurrentTime = null;
        }
        public NSubWindow_CurServerInfo SubWindow_CurServerInfo = new NSubWindow_CurServerInfo();

        [System.Serializable]
        public class NSubWindow_QuickSlotSetting : NSubWindowBase
        {
            /// <summary>
            /// Ten slots, matching the ten number keys in _quickSlotKeyCodes; RefreshQuickSlots
            /// reads netQuickSlots at each of these indices.
            /// </summary>
            [Header("SubWindow_HotKey")]
            public JListItem_QuickSlot[] Slots = new JListItem_QuickSlot[10];
        }
        public NSubWindow_QuickSlotSetting SubWindow_QuickSlotSetting = new NSubWindow_QuickSlotSetting();

        [System.Serializable]
        public class NSubWindow_UpperQuickMenu : NSubWindowBase
        {
            /// <summary>
            /// Indexed by eUp_QuickMenu, five entries.
            /// </summary>
            public GameObject[] MenuIcon = new GameObject[(int)eUp_QuickMenu.Max];
        }
        public NSubWindow_UpperQuickMenu SubWindow_UpQuickMenu = new NSubWindow_UpperQuickMenu();

        [System.Serializable]
        public class NSubWindow_RightQuickMenu : NSubWindowBase
        {
            /// <summary>
            /// Indexed by eRight_QuickMenu, three entries.
            /// </summary>
            public GameObject[] MenuIcon = new GameObject[(int)eRight_QuickMenu.Max];
        }
        public NSubWindow_RightQuickMenu SubWindow_RightQuickMenu = new NSubWindow_RightQuickMenu();

        [System.Serializable]
        public class NSubWindow_LowQuickMenu : NSubWindowBase
        {
            /// <summary>
            /// eLow_QuickMenu has twelve values before Max, so each column gets six icons; the
            /// integer halving would drop one entry if that count were odd.
            /// </summary>
            public GameObject[] Left_MenuIcon = new GameObject[(int)eLow_QuickMenu.Max / 2];
            public GameObject[] Right_MenuIcon = new GameObject[(int)eLow_QuickMenu.Max / 2];
        }

        public NSubWindow_LowQuickMenu SubWindow_LowQuickMenu = new NSubWindow_LowQuickMenu();

        /// <summary>
        /// Unity calls Awake before OnEnable, so the instance and lookup tables are ready before
        /// InitUIDatas or Update use them.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            Instance = this;

            // eSubWindow.Max is 12 and the twelve assignments below fill every slot; an eSubWindow
            // value added without a matching assignment leaves its slot null.
            SubWindows = new NSubWindowBase[(int)eSubWindow.Max];

            SubWindows[(int)eSubWindow.Common] = SubWindow_Common;
            SubWindows[(int)eSubWindow.PlayerInfo] = SubWindow_PlayerInfo;
            SubWindows[(int)eSubWindow.MiniMap] = SubWindow_MiniMap;
            SubWindows[(int)eSubWindow.CurServerInfo] = SubWindow_CurServerInfo;
            SubWindows[(int)eSubWindow.HotKey] = SubWindow_QuickSlotSetting;
            SubWindows[(int)eSubWindow.UpQuickMenu] = SubWindow_UpQuickMenu;
            SubWindows[(int)eSubWindow.RightQuickMenu] = SubWindow_RightQuickMenu;
            SubWindows[(int)eSubWindow.LowQuickMenu] = SubWindow_LowQuickMenu;
            SubWindows[(int)eSubWindow.ChatLog] = SubWindow_Chat;
            SubWindows[(int)eSubWindow.InputMessage] = SubWindow_InputMessage;
            SubWindows[(int)eSubWindow.QuestScroll] = SubWindow_QuestScroll;
            SubWindows[(int)eSubWindow.TargetInfo] = SubWindow_TargetInfo;

            // The Hp and Mp entries of Object must be assigned in the scene before this runs,
            // since their Image components are read here once and reused every frame.
            if(null != SubWindow_PlayerInfo)
            {
                SubWindow_PlayerInfo.HpImage = SubWindow_PlayerInfo.Object[(int)ePlayerInfo.Hp].GetComponent<Image>();
                SubWindow_PlayerInfo.MpImage = SubWindow_PlayerInfo.Object[(int)ePlayerInfo.Mp].GetComponent<Image>();
            }

            if(null != SubWindow_MiniMap)
            {
                // 미니맵 오브젝트 풀 초기화
                for (int i = 0, iMax = _miniMapObjectPools.Length; i < iMax; ++i)
                {
                    // One pool per eMiniMapIconType from Player to BossMonster, four in all; the
                    // field initializer has already sized the array, and the icon add and remove
                    // methods index it by icon type.
                    _miniMapObjectPools[i] = new JMiniMapObjectPool();
                }
            }
        }
        /// <summary>
        /// Runs on every enable, so the HUD is reset each time the window is shown; the inventory
        /// events are hooked in OnEvent_GameModeInitialized, not here.
        /// </summary>
        public void OnEnable()
        {
            // The registration repeats on every enable, with eEntityEventAutoRemove.Disable passed
            // as its removal mode.
            RegisterGlobalEvent<JAppMode>("OnEvent_GameModeInitialized", OnEvent_GameModeInitialized, eEntityEventAutoRemove.Disable);

            InitUIDatas();
        }
        /// <summary>
        /// Unhooks the two inventory events registered in OnEvent_GameModeInitialized; if the
        /// client instance or its avatar is already gone, nothing is unregistered.
        /// </summary>
        public override void OnDisable()
        {
            if (null == JGameInstance.ClientInstance ||
                null == JGameInstance.ClientInstance.MyAvatar)
            {
                return;
            }

            JEventHandler.UnregisterEvent<JItem, int>(JGameInstance.ClientInstance.MyAvatar.gameObject, "OnInventoryEquipItem", OnInventoryEquipItem);
            // Both events were registered with the same handler, so each is unregistered with
            // OnInventoryEquipItem.
            JEventHandler.UnregisterEvent<JItem, int>(JGameInstance.ClientInstance.MyAvatar.gameObject, "OnInventoryUnequipItem", OnInventoryEquipItem);
        }

        /// <summary>
        /// Needs ClientInstance.MyAvatar to exist when this fires, because its GameObject carries
        /// the inventory events; afterward the UI is reset again with the now-current data.
        /// </summary>
        public void OnEvent_GameModeInitialized(JAppMode gameMode)
        {
            JEventHandler.RegisterEvent<JItem, int>(JGameInstance.ClientInstance.MyAvatar.gameObject, "OnInventoryEquipItem", OnInventoryEquipItem);
            // Unequip shares the equip handler because either change only needs the quick slots
            // rebuilt.
            JEventHandler.RegisterEvent<JItem, int>(JGameInstance.ClientInstance.MyAvatar.gameObject, "OnInventoryUnequipItem", OnInventoryEquipItem);

            InitUIDatas();
        }

        /// <summary>
        /// Puts the HUD into its starting state: quick slots rebuilt from network data, drag info
        /// hidden, and the target panel and all its abnormal slots hidden until updateTargetInfo
        /// shows them for a live target.
        /// </summary>
        public void InitUIDatas()
        {
            var netUser = JGameInstance.ClientInstance.NetUser;
            var netMyAvatar = JNetDataCenter.ClientInstance.NetMyAvatar;

            RefreshQuickSlots();

            if (null != SlotDragInfo)
            {
                SlotDragInfo.SetActive(false);
            }

            // Hiding the root here works with updateTargetInfo, which switches it back on only
            // while it is inactive.
            SubWindow_TargetInfo.RootGameObject.SetActive(false);

            foreach(var slot in SubWindow_TargetInfo.AbnormalSlots)
            {
                slot.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Copies network quick-slot data into the slot widgets by index, so slot i shows
        /// netQuickSlots[i]; netQuickSlots must have at least as many entries as Slots.
        /// </summary>
        public void RefreshQuickSlots()
        {
            var netQuickSlots = JNetDataCenter.ClientInstance.NetQuickSlots;
            // With no data yet, the widgets keep whatever they last showed.
            if (null == netQuickSlots)
            {
                JLogger.WriteError("JWindow_FieldMain::RefreshQuickSlots - netQuickSlots is null!");
                return;
            }

            for (int i = 0; i < SubWindow_QuickSlotSetting.Slots.Length; ++i)
            {
                SubWindow_QuickSlotSetting.Slots[i].SetData(netQuickSlots[i], false);
            }
        }

        /// <summary>
        /// Handles both equip and unequip; the item and slot id are ignored because the whole quick
        /// slot bar is rebuilt.
        /// </summary>
        protected void OnInventoryEquipItem(JItem item, int slotId)
        {
            RefreshQuickSlots();
        }

        /// <summary>
        /// Index i is the key for quick slot i: Alpha1 to Alpha9 cover slots 0 to 8 and Alpha0
        /// covers slot 9, following the keyboard number row.
        /// </summary>
        KeyCode[] _quickSlotKeyCodes = new KeyCode[]
        {
            KeyCode.Alpha1,
            KeyCode.Alpha2,
            KeyCode.Alpha3,
            KeyCode.Alpha4,
            KeyCode.Alpha5,
            KeyCode.Alpha6,
            KeyCode.Alpha7,
            KeyCode.Alpha8,
            KeyCode.Alpha9,
            KeyCode.Alpha0
        };
        /// <summary>
        /// With no avatar, a dead avatar or one without control authority, the whole frame is
        /// skipped, so shortcut keys, the HP and MP bars, the target panel and the minimap all
        /// freeze until control returns.
        /// </summary>
        public void Update()
        {
            var myAvatar = JGameInstance.ClientInstance.MyAvatar;
            if (null == myAvatar || myAvatar.AvatarStatus.IsDead || false == myAvatar.HasControlAuthority)
            { 
                return;
            }

            updateShortKeys(myAvatar);


            updateMyInfo(myAvatar);
            updateTargetInfo(myAvatar);
            updateMiniMapInfo(myAvatar);
        }

        /// <summary>
        /// The FPS readout runs before the status check, so it keeps updating even when the avatar
        /// has no status.
        /// </summary>
        protected void updateMyInfo(JAvatar avatar)
        {
            #region <== FPS
            if (FPSDebug_Text.ShowFPS == true)
            {
                // Exponential moving average of frame time: each frame moves 10% of the way toward
                // the latest unscaled delta. With _deltaTime at 0.020 and a 0.030 frame it becomes
                // 0.021, shown as FPS 47.6; since it starts at 0, the first frames show a very
                // high value until it settles.
                _deltaTime += (Time.unscaledDeltaTime - _deltaTime) * 0.1f;
                FPSDebug_Text.Game_FPS.text = string.Format("FPS: {0:0.0}", 1.0f / _deltaTime);
            }
            #endregion

            var myAvatarStatus = avatar.AvatarStatus;
            if (null == myAvatarStatus)
            {
                return;
            }

            // The bar closes 20% of the remaining gap each frame, so from 1.0 toward a 50/100 HP
            // ratio it reads 0.9, then 0.82; the step is per frame, so it eases faster at higher
            // frame rates, while the text shows the exact values at once.
            SubWindow_PlayerInfo.HpImage.fillAmount = Mathf.Lerp(SubWindow_PlayerInfo.HpImage.fillAmount, (float)myAvatarStatus.HP / (float)myAvatarStatus.MaxHP, 0.2f);
            SubWindow_PlayerInfo.InfoTexts[(int)ePlayerInfo.Hp].text = string.Format("{0} / {1}", myAvatarStatus.HP, myAvatarStatus.MaxHP);
            SubWindow_PlayerInfo.MpImage.fillAmount = Mathf.Lerp(SubWindow_PlayerInfo.MpImage.fillAmount, (float)myAvatarStatus.MP / (float)myAvatarStatus.MaxMP, 0.2f);
            SubWindow_PlayerInfo.InfoTexts[(int)ePlayerInfo.Mp].text = string.Format("{0} / {1}", myAvatarStatus.MP, myAvatarStatus.MaxMP);
        }
        /// <summary>
        /// Shows the last entry of the controller's attack damage target list as the current
        /// target; if the list is empty, or that avatar is not found on the field or is dead, the
        /// panel is hidden instead.
        /// </summary>
        protected void updateTargetInfo(JAvatar avatar)
        {
            var actionScriptController = avatar.ActionScriptController;

            var attackDamageTargetList = actionScriptController._attackDamageTargetList;

            int attackDamageTargetCount = attackDamageTargetList.Count;
            if (0 < attackDamageTargetCount)
            {
                // FindAvatar resolves the entry on the avatar's current field; a target that left
                // the field resolves to null and falls through to the hide branch.
                var targetAvaDtr = avatar.CurrentField.FindAvatar(attackDamageTargetList[attackDamageTargetCount - 1]);
                var targetAvaStt = null != targetAvaDtr ? targetAvaDtr.AvatarStatus : null;

                if (null != targetAvaStt && false == targetAvaStt.IsDead)
                {
                    SubWindow_TargetInfo.TargetNameText.text = targetAvaDtr.AvatarName;
                    SubWindow_TargetInfo.TargetHpText.text = string.Format("{0} / {1}", targetAvaStt.HP, targetAvaStt.MaxHP);
                    // Unlike the player bars, this ease is scaled by Time.deltaTime, so at 60 FPS
                    // each frame closes about 8% of the gap (0.0167 × 5).
                    SubWindow_TargetInfo.TargetHpImage.fillAmount = Mathf.Lerp(SubWindow_TargetInfo.TargetHpImage.fillAmount, (float)targetAvaStt.HP / (float)targetAvaStt.MaxHP, Time.deltaTime * 5.0f);

                    var currentSlots = SubWindow_TargetInfo.AbnormalSlots;
                    var slotsCount = currentSlots.Count;

                    var abnormalStates = targetAvaStt.AbnormalStateList;
                    var abnormalStateCount = abnormalStates.Count;

                    // Slots are matched to states by index: with four slots and two states, slots
                    // 0 and 1 show the states and slots 2 and 3 are hidden; states beyond the slot
                    // count are not shown.
                    for(int i = 0; i < slotsCount; ++i)
                    {
                        if (abnormalStateCount <= i)
                        {
                            currentSlots[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            currentSlots[i].SetAbnormalState(abnormalStates[i]);
                            currentSlots[i].gameObject.SetActive(true);
                        }
                    }

                    // SetActive is called only when the state actually changes, here and in the
                    // hide branch below.
                    if (false == SubWindow_TargetInfo.RootGameObject.activeSelf)
                    {
                        SubWindow_TargetInfo.RootGameObject.SetActive(true);
                    }

                    // Returning here skips the hide branch, which every other path through this
                    // method reaches.
                    return;
                }
            }

            if (SubWindow_TargetInfo.RootGameObject.activeSelf)
            {
                SubWindow_TargetInfo.RootGameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Each frame turns the sight marker, moves the map window to follow the player, then adds,
        /// moves or removes icons for nearby avatars at positions relative to the player.
        /// </summary>
        protected void updateMiniMapInfo(JAvatar avatar)
        {
            var clientCamera = JGameInstance.ClientInstance.ClientCamera;
            if (null == clientCamera) return;

            // 루트는 내 위치 고정, 덤으로 회전 처리
            var avatarPos = avatar.Position;

            // 시점 회전
            SubWindow_MiniMap.PlayerSightImage.rectTransform.rotation
                = Quaternion.Slerp(SubWindow_MiniMap.PlayerSightImage.rectTransform.rotation,
                    Quaternion.Euler(0f, 0f, OffsetRotY - clientCamera.RotationY), Time.deltaTime * 10f);

            // 미니맵 커버범위 업데이트
            #region <==
            var mapSize = new Vector2(512.0f, 512.0f);
            // Maps world X and Z into the texture's 0 to 1 UV space, treating the map as 512 by
            // 512 world units centered on the origin: a player at (0, 0) gives (0.5, 0.5), one at
            // (128, -128) gives (0.75, 0.25).
            var iconPos = ((new Vector2(avatarPos.x, avatarPos.z) + (mapSize * 0.5f)) / mapSize);
            // Half the width of the visible window in UV units: 0.5 × 0.25 × ScopeRate = 0.125, so
            // the full window spans a quarter of the texture, or 128 world units.
            var size = Vector2.one * 0.5f * 0.25f * ScopeRate;
            // The window is clipped to the texture rather than shifted: at world x = -250,
            // iconPos.x is about 0.012, so min.x is 0 and the width shrinks to about 0.137,
            // showing a narrower strip.
            var min = Vector2.Max(iconPos - size, Vector3.zero);
            // Holds the width and height of the clipped window; at the map center it is (0.25,
            // 0.25).
            var dir = Vector2.Min(iconPos + size, Vector3.one) - min;

            SubWindow_MiniMap.MiniMapRawImage.uvRect = new Rect(min, dir);
            #endregion

            // While an icon is still being created, the map window keeps following the player but
            // icon work waits for a later frame, so at most one icon creation is pending at a
            // time.
            if (_awaitMiniMapObject) return;

            // 미니맵 내에 존재하는 아바타들 조사
            var allAvatarActionScriptController = avatar.CurrentField.FindAllAvatarActionScriptController();

            // ScopeRate multiplies the squared distance; at 1 the limit is 50² = 2500.
            float maxDistanceSqr = MaxDistance * MaxDistance * ScopeRate;
            // Icons are dropped beyond sqrt(2500 - 625), about 43.3 units, which is inside the
            // 50-unit radius that icon positions scale to.
            float cullingDistanceSqr = CullingDistance * CullingDistance;

            foreach (var actionScriptController in allAvatarActionScriptController)
            {
                var relPos = actionScriptController.Position - avatarPos;

                if (actionScriptController.IsDead || (maxDistanceSqr - cullingDistanceSqr) < relPos.sqrMagnitude)
                {
                    // 사망 시 or 상당히 멀리 있으면(최대거리-그림자제거거리) 제거
                    // 아마 ZoomInOut이 차면서 가려지겠지만, 최대거리-그림자제거거리가 보통 인게임의 최대보이는거리보다 멀테니 그 차이만큼만 제거
                    removeMiniMapObjects(actionScriptController.AvatarGuid);
                }
                else
                {
                    // 대분류,중분류(소분류) 분석
                    var dataInfo = actionScriptController.DataInfo;

                    eMiniMapIconType iconType = eMiniMapIconType.None;
                    // Base folder of the icon prefabs; each case appends one file name, and each
                    // icon type always gets the same prefab, which lets a pool reuse any of its
                    // objects.
                    string prefabName = "Assets/Data/10. JOne/15. Gui/10. Prefabs/";
                    // A continue inside these switches moves on to the next avatar in the foreach,
                    // so a skipped avatar gets no icon and any icon it already has is left as it
                    // is.
                    switch ((eAvatarLargeCategory)dataInfo.LargeCategory)
                    {
                        case eAvatarLargeCategory.PC:
                            // The local player gets no icon of its own; the sight marker stands
                            // for it.
                            if (avatar == actionScriptController.Avatar)
                            {
                                continue;
                            }

                            iconType = eMiniMapIconType.Player;
                            prefabName += "MiniMap_Player.prefab";
                            break;
                        case eAvatarLargeCategory.NPC:
                            {
                                switch ((eAvatarMiddleCategoryNpc)dataInfo.MiddleCategory)
                                {
                                    // Village NPCs and any NPC that is not a monster get no icon.
                                    case eAvatarMiddleCategoryNpc.VillageNpc:
                                        continue;
                                    case eAvatarMiddleCategoryNpc.Monster:
                                        {
                                            switch ((eAvatarSmallCategoryMonster)dataInfo.SmallCategory)
                                            {
                                                // Only Normal and Named monsters get icons; other
                                                // small categories are skipped.
                                                case eAvatarSmallCategoryMonster.Normal:
                                                    iconType = eMiniMapIconType.NormalMonster;
                                                    prefabName += "MiniMap_NormalMonster.prefab";
                                                    break;
                                                case eAvatarSmallCategoryMonster.Named:
                                                    iconType = eMiniMapIconType.NamedMonster;
                                                    prefabName += "MiniMap_NamedMonster.prefab";
                                                    break;
                                                default:
                                                    continue;
                                            }
                                        }
                                        break;
                                    default:
                                        continue;
                                }
                            }
                            break;
                        case eAvatarLargeCategory.GMK:
                            {
                                // Normal, Trap, Shrine and Chest gimmicks are skipped.
                                switch ((eAvatarMiddleCategoryGmk)actionScriptController.DataInfo.MiddleCategory)
                                {
                                    case eAvatarMiddleCategoryGmk.Normal:
                                        continue;
                                    case eAvatarMiddleCategoryGmk.Trap:
                                        continue;
                                    case eAvatarMiddleCategoryGmk.Shrine:
                                        continue;
                                    case eAvatarMiddleCategoryGmk.Chest:
                                        continue;
                                }
                            }
                            break;
                        default:
                            continue;
                    }

                    // 거리가 멀리있으면 알파 낮춤, 알파값은 플레이어에게 시점에 따라 계산됨(캐릭은 확실하게 보이도록 플레이어가 위를 보면 알파값을 더 줄임)
                    var avatarLookForward = clientCamera.ForwardDirection;
                    // The camera forward is flattened onto the ground plane, but relPos keeps its
                    // height, so a target above or below the player lowers the dot product below.
                    avatarLookForward.y = 0;

                    // Position scales world offset to UI pixels: MaxDistance 50 maps to HalfWidth
                    // 140, so an avatar 25 units along +X sits 70 px right of center. Alpha is 1
                    // when the avatar lies within about 60 degrees of the camera heading (a dot
                    // above 0.5, the cosine of 60°) and 0.1 otherwise.
                    addOrUpdateMiniMapObjects(new JMiniMapObjectInfo()
                    {
                        Guid = actionScriptController.AvatarGuid,
                        IconType = iconType,
                        PrefabName = prefabName,
                        Position = new Vector2(relPos.x / MaxDistance * HalfWidth, relPos.z / MaxDistance * HalfHeight),
                        Alpha = 0.5f < Vector3.Dot(avatarLookForward.normalized, relPos.normalized) ? 1.0f : 0.1f
                    });

                    // false가 되면 빠르게 탈출
                    if (_awaitMiniMapObject) return;
                }
            }
        }

        /// <summary>
        /// Returns the avatar's icon to the pool of its type, where it is deactivated for reuse,
        /// and forgets the avatar; an unknown guid does nothing, so calling this every frame for
        /// far avatars costs only a lookup.
        /// </summary>
        protected void removeMiniMapObjects(long guid)
        {
            JMiniMapObjectInfo value;
            if (false == _allMiniMapObjectInfos.TryGetValue(guid, out value)) return;

            _miniMapObjectPools[(int)value.IconType].Destroy(value.Image.gameObject);
            _allMiniMapObjectInfos.Remove(guid);
        }

        /// <summary>
        /// An async void method, so the caller continues at the first await that does not complete
        /// at once; the flag set here and cleared on every exit tells updateMiniMapInfo whether
        /// creation is still pending. When the pool has a spare object, InstantiateAsync finishes
        /// without waiting, so the call completes synchronously and the flag is already false on
        /// return.
        /// </summary>
        protected async void addOrUpdateMiniMapObjects(JMiniMapObjectInfo objInfo)
        {
            _awaitMiniMapObject = true;

            // 아직 없다면
            JMiniMapObjectInfo curObjInfo;
            // Because at most one creation is pending at a time, the same guid cannot be added
            // twice while its object is being created, which Dictionary.Add would reject.
            if (false == _allMiniMapObjectInfos.TryGetValue(objInfo.Guid, out curObjInfo))
            {
                // 생성, 음 프리팹 내림에 따라 최초 생성은 스레드로 돌리자.
                var obj = (await _miniMapObjectPools[(int)objInfo.IconType].InstantiateAsync(objInfo.PrefabName, SubWindow_MiniMap.ObjectRoot)).GetComponent<Image>();

                // 스레드 처리 동안, 객체가 제거됐을 수도 있으니 NULL 체크
                if (null == obj)
                {
                    // Clearing the flag on this early exit is required; otherwise
                    // updateMiniMapInfo would skip icon work on every later frame.
                    _awaitMiniMapObject = false;
                    return;
                }

                // 초기화
                obj.rectTransform.anchoredPosition = objInfo.Position;

                // Color is a struct, so it is copied, changed and assigned back for the alpha to
                // take effect.
                var color = obj.color;
                color.a = objInfo.Alpha; // UI 위치 지정과 알파값 지정만
                obj.color = color;

                // 리스트에 추가
                _allMiniMapObjectInfos.Add(objInfo.Guid, new JMiniMapObjectInfo()
                {
                    Guid = objInfo.Guid,
                    IconType = objInfo.IconType,
                    Image = obj
                });
            }
            else
            {
                // 있으면 위치와 알파 값 업데이트
                curObjInfo.Image.rectTransform.anchoredPosition = objInfo.Position;
                var color = curObjInfo.Image.color;
                color.a = objInfo.Alpha;
                curObjInfo.Image.color = color;
            }

            // Pairs with the set at the start and is reached after both branches.
            _awaitMiniMapObject = false;
        }

        /// <summary>
        /// Number keys call TryUseQuickSlot with the matching slot index; I, O and P toggle windows
        /// through _shortCutKeyCodes.
        /// </summary>
        protected void updateShortKeys(JAvatar avatar)
        {
            JPlayerInput playerInput = JPlayerInput.ClientInstance;
            if (null == playerInput)
            {
                return;
            }

            // The bound of 10 matches the length of _quickSlotKeyCodes.
            for (int i = 0; i < 10; ++i)
            {
                if (playerInput.GetKeyDown(_quickSlotKeyCodes[i]))
                {
                    avatar.TryUseQuickSlot(i);
                }
            }

            // 빠른 단축키 처리
            if (playerInput.GetKeyDown(_shortCutKeyCodes[(int)eShortCutKeyType.Inventory]))
            {
                // Both toggles run without waiting on each other, and each sets the cursor from
                // its own window's open state, so the one that finishes last decides whether the
                // cursor shows.
                this.toggleWindow<JWindow_Inventory>(240f, -100f);
                this.toggleWindow<JWindow_EquipInventory>(-249f, -100f);
            }
            if (playerInput.GetKeyDown(_shortCutKeyCodes[(int)eShortCutKeyType.SkillInventory]))
            {
                this.toggleWindow<JWindow_SkillInventory>(-200f, 25f);
                // Because of this return, a CharacterStatus key pressed in the same frame as
                // SkillInventory is ignored.
                return;
            }
            if (playerInput.GetKeyDown(_shortCutKeyCodes[(int)eShortCutKeyType.CharacterStatus]))
            {
                this.toggleWindow<JWindow_PlayerStatus>(-625f, 0f);
            }
        }


        public void OnClick_PlayerInfo_Profile()
        {
        }


        public void OnClick_QuickSlot(int slotIndex)
        {
            // 퀵슬롯 키를 이용한 사용과, 이 함수를 이용해서 퀵슬롯 개체를 사용하는 처리
            // 즉, 마우스는 이 클릭 함수, 키보드는 키보드 이벤트를 이용한 사용

            JGameInstance.ClientInstance.MyAvatar.TryUseQuickSlot(slotIndex);
        }

        /// <summary>
        /// An index at or past the slot count returns null instead of throwing.
        /// </summary>
        public JListItem_QuickSlot GetQuickSlot(int slotIndex)
        {
            if (slotIndex >= SubWindow_QuickSlotSetting.Slots.Length)
            {
                return null;
            }

            return SubWindow_QuickSlotSetting.Slots[slotIndex];
        }

        /// <summary>
        /// The caller does not wait for the toggle; the cursor is set only after the window manager
        /// finishes.
        /// </summary>
        async void toggleWindow<T1>(float x, float y)
            where T1 : JWindow_base
        {
            await JSingleton<JWindowManager>.Instance.ToggleWindowAsync<T1>(x, y);
            // The mouse cursor shows while the window just toggled is open.
            // Mouse input is handed to the PC controller only while the cursor is hidden.
            SetMouseVisible(JSingleton<JWindowManager>.Instance.IsOpends<T1>());
        }

        /// <summary>
        /// Sets both values in one call, so callers never leave the cursor and the controller's
        /// mouse handling out of step.
        /// </summary>
        public void SetMouseVisible(bool visible)
        {
            JPlayerInput.ClientInstance.SetMouseVisible(visible);
            JAvatarActionScriptPCController.Instance.SetMouseProcessInput(!visible);
        }

        [System.Serializable]
        public class NSubWindow_Chat : NSubWindowBase
        {
            public GameObject ToolTip = null;
            public GameObject MessageLogRoot = null; // 채팅 로그가 붙는 루트, 작은 source만 넣어줘도 content size 변경으로 알아서 대처하는 것 같음
        }
        private enum eChatUpperOptionButton
        {
            Lock,       // 내가 입력한 메시지가 폭이 넓어지면 채팅 창의 가로폭을 늘려달라는 의미
            Setting,    // 채팅 로그 설정 윈도우 팝업용
            Zoom,       // 채팅 창 업다운 형태 가르는 버튼
            Max,
        }
        public NSubWindow_Chat SubWindow_Chat = new NSubWindow_Chat();

        [System.Serializable]
        public class NSubWindow_InputMessage : NSubWindowBase
        {
            public GameObject DropDown_GameMode = null;
            public Text Text_Message = null;
            public GameObject Option_0 = null; // 파티=0, 거래소=1, 월드=2,  
            public GameObject Option_1 = null;
            public GameObject Option_2 = null;
        }
        public NSubWindow_InputMessage SubWindow_InputMessage = new NSubWindow_InputMessage();

        [System.Serializable]
        public class NSubWindow_QuestScroll : NSubWindowBase
        {

        }

        public NSubWindow_QuestScroll SubWindow_QuestScroll = new NSubWindow_QuestScroll();

        [System.Serializable]
        public class NSubWindow_TargetInfo : NSubWindowBase
        {
            public GameObject RootGameObject = null;
            public Transform RootAbnormalInfo = null;
            public Text TargetNameText = null;
            public Image TargetIconImage = null;
            public Text TargetHpText = null;
            public Image TargetHpImage = null;
            /// <summary>
            /// Filled from the scene; updateTargetInfo pairs these by index with the target's
            /// abnormal states, and InitUIDatas hides them all.
            /// </summary>
            public List<JListItem_AbnormalSlot> AbnormalSlots = new List<JListItem_AbnormalSlot>();
        }
        public NSubWindow_TargetInfo SubWindow_TargetInfo = new NSubWindow_TargetInfo();

        // FPSViewer
        [System.Serializable]
        public class NFPS_DebugText : NSubWindowBase
        {
            public Text Game_FPS;
            /// <summary>
            /// When false, updateMyInfo updates neither the smoothed frame time nor the text.
            /// </summary>
            public bool ShowFPS = true;
        }
        public NFPS_DebugText FPSDebug_Text = new NFPS_DebugText();
        /// <summary>
        /// Smoothed frame time in seconds for the FPS text; starts at 0.
        /// </summary>
        float _deltaTime;

        /// <summary>
        /// Used two ways: updateMiniMapInfo fills Guid, IconType, PrefabName, Position and Alpha as
        /// a request, while stored entries keep only Guid, IconType and Image.
        /// </summary>
        public class JMiniMapObjectInfo
        {
            public long Guid;
            public eMiniMapIconType IconType;
            public Vector2 Position;
            public string PrefabName;
            public Image Image;
            public float Alpha;
        }
      
        /// <summary>
        /// Per-icon-type store of inactive icon objects; each pool only receives objects of one
        /// prefab, so any stored object can stand in for a new one.
        /// </summary>
        public class JMiniMapObjectPool
        {
            List<GameObject> _objects = new List<GameObject>();

            /// <summary>
            /// Reuses the oldest stored object before loading a new one; a reused object keeps the
            /// parent from its first creation, and prefabName and parentTM are ignored for it.
            /// </summary>
            public async Task<GameObject> InstantiateAsync(string prefabName, Transform parentTM = null)
            {
                GameObject obj = null;

                if (_objects.Count == 0)
                {
                    // Instantiated at the origin and then parented; SetParent without a second
                    // argument keeps the world position, and addOrUpdateMiniMapObjects sets
                    // anchoredPosition right after.
                    obj = await JAssetManager.InstantiateAsync(prefabName, Vector3.zero, Quaternion.identity);
                    // 게임오브젝트 초기화
                    obj.transform.SetParent(parentTM);
                }
                else
                {
                    obj = _objects[0];
                    _objects.RemoveAt(0);
                }

                obj.SetActive(true);

                return obj;
            }

            /// <summary>
            /// Deactivates instead of destroying; the object goes to the back of the list, so reuse
            /// is first in, first out.
            /// </summary>
            public void Destroy(GameObject obj)
            {
                obj.SetActive(false);
                _objects.Add(obj);
            }
        }

        public enum eQuickMenuMoveState { ON, OFF, Max }

        /// <summary>
        /// Values index _shortCutKeyCodes: Inventory is I, SkillInventory is O, CharacterStatus is
        /// P.
        /// </summary>
        public enum eShortCutKeyType { Inventory, SkillInventory, CharacterStatus, Max, }

        /// <summary>
        /// Values index SubWindows, and Max (12) sizes it.
        /// </summary>
        public enum eSubWindow
        {
            Common,         // 나중에 타이머 등 개별이 아닌 전체적인 요소들이 필요하면 
            PlayerInfo,
            MiniMap,

            CurServerInfo,  // 채널 1: 몇 초 후 시작. 처럼 서버 채널 정보 + 시간 

            HotKey,
            UpQuickMenu,    //상단 우측 1열
            RightQuickMenu,
            LowQuickMenu,   //우측 하단 2열                            

            ChatLog,        //하단 채팅 분류 및 외침 등등
            InputMessage,   //채팅창 input 영역

            QuestScroll,    //퀘스트 팝업
            TargetInfo,

            Max,
        }

        // 사이드 하단 2열
        public enum eLow_QuickMenu
        {
            BlackSpritGiftBox,      // 귀속템 뽑기
            BossRaid,               // 보스 레이드
            Inventory,              // 인벤토리
            BlackSplit,             // 봉인
            Chellenge,              // 도전
            Mail,                   // 메일
            HuntinTargetDiscovery,  // 현상수배
            NotificatonWidget,      // 공지사항
            RequestList,            // 의뢰
            ExchangeRegistrationNotice, // 거래 등록 안내
            CashShop,               // 캐쉬샵
            GameSetting,            // 게임 설정

            Max,
        }

        public enum eRight_QuickMenu
        {
            Pet,
            Made,
            ChangeCharactor,

            Max,
        }
        public enum eUp_QuickMenu
        {
            RaceImformation,                // 1. 레이스 정보
            BaseInstallationArea_Indication,// 2. 기지 건설 표시
            VoiceChatState,                 // 3. 음성 채팅 상태
            VideoGuid,                      // 4. 영상 가이드
            NpcSearch,                      // 5. Npc 찾기
            Max,
        }
        public enum ePlayerInfo
        {
            HeroName,
            Combat_Power,
            GuildName,
            Hp,
            Mp,
            Exp,
            Lv,
            BalckSpritFury,
            PlayerBuff,
            Max,
        }
        /// <summary>
        /// None is -1, so Player starts at 0 and Max is 4, the number of pools; None itself is not
        /// a valid pool index.
        /// </summary>
        public enum eMiniMapIconType
        {
            None = -1,
            Player, NormalMonster, NamedMonster, BossMonster, Max
        }

        /// <summary>
        /// Ordered by eShortCutKeyType; the three keys match its three values before Max.
        /// </summary>
        private KeyCode[] _shortCutKeyCodes = new KeyCode[]
        {
            KeyCode.I,
            KeyCode.O,
            KeyCode.P,
        };

        /// <summary>
        /// One entry per avatar guid that currently has an icon.
        /// </summary>
        protected Dictionary<long, JMiniMapObjectInfo> /* ActionScriptController.Guid */ _allMiniMapObjectInfos = new Dictionary<long, JMiniMapObjectInfo>();
        protected JMiniMapObjectPool[] _miniMapObjectPools = new JMiniMapObjectPool[(int)eMiniMapIconType.Max];
        /// <summary>
        /// True while addOrUpdateMiniMapObjects is waiting on a creation; updateMiniMapInfo checks
        /// it before doing any icon work.
        /// </summary>
        protected bool _awaitMiniMapObject = false;

        /// <summary>
        /// Scales both the UV window size and the squared icon distance limit.
        /// </summary>
        private const float ScopeRate = 1f; // 이 수치에 따라, NoeRock.. 커버범위 등에 적용됨
        /// <summary>
        /// World distance that maps to the minimap edge: an offset of MaxDistance lands HalfWidth
        /// or HalfHeight pixels from center.
        /// </summary>
        private const float MaxDistance = 50f;
        /// <summary>
        /// Its square is subtracted from the squared MaxDistance to set the icon removal radius.
        /// </summary>
        private const float CullingDistance = 25f;
        private const float HalfWidth = 140f;
        private const float HalfHeight = 140f;
        /// <summary>
        /// Added to the negated camera Y rotation for the sight marker: a camera at 90° gives a Z
        /// rotation of -120°.
        /// </summary>
        private const float OffsetRotY = -30f;

        public JWindow_FieldMain()
        {

        }
    }
}
