/*
 * A window for managing the player's guard dinosaurs, with formation, list and info tabs plus an
 * evolution popup. OnTab shows one tab root, controls which 3D model roots are visible, and
 * refreshes that tab. List rows and the arrow buttons choose a dinosaur through ShowDinoInfo, and
 * the choice is kept in _selectedNetDinoDetail. Formation changes and the evolution popup act on
 * that chosen dinosaur. The evolution flow must run in order: OpenEvolutionPopup stores the next
 * form and its piece item, then OpenEvolutionQuizPopup reads them, asks the server for the new
 * dinosaur and refreshes the list and info tab.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    public class DaWindow_DinoManagement : JWindow_base
    {
        /// <summary>
        /// Set in Awake. DaListItem_DinoManagement uses it to open the info tab.
        /// </summary>
        public static DaWindow_DinoManagement Instance;

        /// <summary>
        /// The order must match TabRoots, which is indexed by these values and sized by Max.
        /// </summary>
        public enum eTab
        {
            Formation,
            DinoList,
            DinoInfo,

            Max,
        }

        [System.Serializable]
        public class NFormation
        {            
            public Text[] DinoNames = new Text[2];
        }
        
        [System.Serializable]
        public class NDinoList
        {
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;
        }

        [System.Serializable]
        public class NDinoInfo
        {
            public Image Picture;
            public Text DinoName;
            public Text Level;
            public Text PieceCount;
            public Text[] DinoStats = new Text[4];
            public Button[] Buttons = new Button[3];
        }

        [System.Serializable]
        public class NEvolutionPopup
        {
            public GameObject PopupRoot;
            
            /// <summary>
            /// The guard slot touched by the last formation change. Unity does not serialize it.
            /// </summary>
            [System.NonSerialized]
            public int DinoIndex;

            public Image[] Pictures = new Image[2];
            public Text[] DinoNames = new Text[2];
            public Text PieceCount;
            public Text[] DinoStats = new Text[4];

            /// <summary>
            /// Filled by OpenEvolutionPopup and read by OpenEvolutionQuizPopup, so the quiz must
            /// follow the popup.
            /// </summary>
            [System.NonSerialized]
            public JDataInfo_Avatar NextDinoDataInfo;
            [System.NonSerialized]
            public JNetData_Item NextDinoPieceItem;
        }

        public NFormation Formation = new NFormation();
        public NDinoList DinoList = new NDinoList();        
        public NDinoInfo DinoInfo = new NDinoInfo();
        public NEvolutionPopup EvolutionPopup = new NEvolutionPopup();

        public GameObject[] TabRoots = new GameObject[(int)eTab.Max];
        /// <summary>
        /// Two roots, one per guard slot, for the formation tab's models of the player's guard
        /// dinosaurs.
        /// </summary>
        public Transform[] MyDinoRoots = new Transform[(int)2];
        /// <summary>
        /// Model roots for the info tab and the evolution popup. Index 0 holds the current dinosaur
        /// and index 1 holds the evolved form.
        /// </summary>
        public Transform[] DinoRoots = new Transform[(int)2];
        public Transform AvatarRoot;

        private eTab _currentTab;
        /// <summary>
        /// The dinosaur that formation and evolution actions work on. It stays null until a row, an
        /// arrow button or the info tab picks one.
        /// </summary>
        private JNetData_AvatarDetail _selectedNetDinoDetail;

        public eTab CurrentTab { get { return _currentTab; } }
        
        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        /// <summary>
        /// The list is emptied and the popup hidden before the formation tab opens. The list is
        /// only rebuilt when its tab is chosen.
        /// </summary>
        public void OnEnable()
        {
            ClearDinoList();
            EvolutionPopup.PopupRoot.SetActive(false);
            OnTab((int)eTab.Formation);
        }

        /// <summary>
        /// All loaded models are destroyed. The childCount checks in LoadMyAvatars then rebuild
        /// them the next time the formation tab opens.
        /// </summary>
        public override void OnDisable()
        {
            JUtil.DestroyAllChildren(AvatarRoot, false);

            JUtil.DestroyAllChildren(MyDinoRoots[0], false);
            JUtil.DestroyAllChildren(MyDinoRoots[1], false);

            JUtil.DestroyAllChildren(DinoRoots[0], false);
            JUtil.DestroyAllChildren(DinoRoots[1], false);
            base.OnDisable();
        }

        public void OnTab(int tab)
        {
            OnTab((eTab)tab);
        }

        public void OnTab(eTab tab)
        {
            #region SetTab

            _currentTab = tab;

            for (int i = 0; i < TabRoots.Length; i++)
            {
                TabRoots[i].SetActive(i == (int)tab);
            }

            // The player avatar and guard models show only on the formation tab. The info tab
            // models show only on the info tab, so models from one tab never cover the other.
            AvatarRoot.gameObject.SetActive(tab == eTab.Formation);
            MyDinoRoots[0].gameObject.SetActive(tab == eTab.Formation);
            MyDinoRoots[1].gameObject.SetActive(tab == eTab.Formation);

            DinoRoots[0].gameObject.SetActive(tab == eTab.DinoInfo);
            DinoRoots[1].gameObject.SetActive(tab == eTab.DinoInfo);

            #endregion //SetTab

            #region Refresh

            switch (_currentTab)
            {
                case eTab.Formation:                    
                    // The returned task is not awaited. WrapErrors is applied to it, so the tab
                    // switch returns before the models finish loading.
                    RefreshFormationTab().WrapErrors();
                    break;
                case eTab.DinoList:
                    RefreshDinoList();
                    break;
                case eTab.DinoInfo:
                    // The info tab shows the chosen dinosaur, or the player's own avatar before one
                    // is chosen.
                    RefreshDinoInfo(_selectedNetDinoDetail ?? JNetDataCenter.ClientInstance.NetMyAvatarDetail);
                    break;
            }

            #endregion //Refresh
        }

        public async Task RefreshFormationTab()
        {
            var currDInfo = JNetDataCenter.ClientInstance.NetMyAvatarDetail.Avatar.DataInfo_Avatar;
            var prevNetGuard = JNetDataCenter.ClientInstance.GetMyGuardAvatar(0);
            var currNetGuard = JNetDataCenter.ClientInstance.GetMyGuardAvatar(1);

            // An empty slot shows an empty name. Slot 0 and slot 1 fill the two formation labels.
            Formation.DinoNames[0].text = (prevNetGuard == null ? "" : prevNetGuard.Avatar.DataInfo.Name);
            Formation.DinoNames[1].text = (currNetGuard == null ? "" : currNetGuard.Avatar.DataInfo.Name);

            // -1 matches no slot, so only missing models are built and existing ones are kept.
            await LoadMyAvatars(-1);
        }

        /// <summary>
        /// The player's avatar is built once, while AvatarRoot is empty. A slot's model is rebuilt
        /// when reloadDinoIndex names that slot or when its root has no child. An empty slot always
        /// has its model removed. For example, LoadMyAvatars(1) with both slots filled and both
        /// roots populated rebuilds only slot 1.
        /// </summary>
        public async Task LoadMyAvatars(int reloadDinoIndex)
        {
            JNetData_AvatarDetail[] netGuards = new JNetData_AvatarDetail[2]
            {
                JNetDataCenter.ClientInstance.GetMyGuardAvatar(0),
                JNetDataCenter.ClientInstance.GetMyGuardAvatar(1)
            };

            if (AvatarRoot.childCount == 0)
            {
                await JGameInstance.ClientInstance.LoadMyAvatarAsync(AvatarRoot, true);
            }

            for (int i = 0; i < 2; i++)
            {
                if (netGuards[i] == null)
                {
                    JUtil.DestroyAllChildren(MyDinoRoots[i], false);
                    continue;
                }

                if (reloadDinoIndex == i || MyDinoRoots[i].childCount == 0)
                {
                    JUtil.DestroyAllChildren(MyDinoRoots[i], false);
                    await JGameInstance.ClientInstance.MakeMyGuardAvatar(MyDinoRoots[i], i, true);
                }
            }
        }

        public void ClearDinoList()
        {
            JUtil.DestroyAllChildren(DinoList.ListViewRoot, false);
        }
        public void RefreshDinoList()
        {
            ClearDinoList();

            var allNetDinos = JNetDataCenter.ClientInstance.NetGuardAvatars;
            var diDinos = JGameDataInfoManager.GetDinosaurs(0).ToList();

            // Evolution types go in ascending order, so a type 2 dinosaur can replace the type 1
            // entry that already replaced its base form. For example, base A sits at index 3 and
            // the player owns B (pre-key A) and C (pre-key B). B replaces A at index 3, then C
            // finds B there and replaces it. If B is not owned, C finds no match and is not
            // listed.
            for (int type = 1; type <= 2; type++)
            {
                var evoDinos = JGameDataInfoManager.GetDinosaurs(type).ToList();
                for (int i = 0; i < evoDinos.Count; i++)
                {
                    var dino = evoDinos[i];
                    // Only evolved forms the player owns replace their earlier form. Unowned forms
                    // are skipped, so the row keeps showing the earlier form.
                    var hasNetDino = allNetDinos.Any(m => m.AvatarKey == dino.Key);
                    if (hasNetDino == false)
                        continue;

                    int origIndex = diDinos.FindIndex(m => m.Key == dino.PreAvatarKey);
                    if (origIndex >= 0)
                    {
                        diDinos[origIndex] = dino;
                    }
                }
            }
            
            // The loop index becomes each row's ListIndex, so ListIndex follows the order of the
            // final list.
            for (int i = 0; i < diDinos.Count; i++)
            {
                AddDinoList(i, diDinos[i]);
            }
        }

        public void AddDinoList(int index, JDataInfo_Avatar di_dinosaur)
        {
            // The owned record is looked up by data key. When the player lacks this dinosaur it
            // comes back empty, and the row shows as locked.
            JNetData_AvatarDetail netAvatar = JNetDataCenter.ClientInstance.FindGuardAvatarByKey(di_dinosaur.Key);
            var entry = AddListItem<DaListItem_DinoManagement>(DinoList.ListViewPrefab, DinoList.ListViewRoot, true);
            entry.Initialize(index, di_dinosaur, netAvatar);
        }        

        public void ShowDinoInfo(JNetData_AvatarDetail netdata)
        {
            // The chosen dinosaur is kept first, so the tab switch shows it.
            _selectedNetDinoDetail = netdata;
            OnTab(eTab.DinoInfo);
        }

        /// <summary>
        /// Runs as async void, so callers do not wait for the sprite or the model. Button 0 always
        /// shows. Button 1, used to set formation, shows only when this dinosaur is not in a guard
        /// slot, and button 2, used to unset it, only when it is. Both model roots are cleared, and
        /// the dinosaur's model is built under root 0.
        /// </summary>
        public async void RefreshDinoInfo(JNetData_AvatarDetail netAvatarDetail)
        {
            JNetData_Avatar netAvatar = netAvatarDetail.Avatar;
            JDataInfo_Avatar diAvatar = netAvatar.DataInfo_Avatar;
            JNetData_AvatarStat stat = diAvatar.DefaultStat;
            bool isSelected = JNetDataCenter.ClientInstance.IsSelectedMyGuardAvatar(netAvatar.AvatarID);
            // Saved before the loads, so formation and evolution actions target this dinosaur
            // even while an await is running.
            _selectedNetDinoDetail = netAvatarDetail;

            DinoInfo.Picture.sprite = await JAssetManager.LoadAsync<Sprite>(diAvatar.Icon);
            DinoInfo.DinoName.text = diAvatar.DisplayName;
            DinoInfo.Level.text = $"Lv:{netAvatar.Level}";
            DinoInfo.PieceCount.text = $"{1}/{20}";
            DinoInfo.DinoStats[0].text = $"Lv:{netAvatar.HP}";
            DinoInfo.DinoStats[1].text = $"Lv:{stat.MaxDD}";
            DinoInfo.DinoStats[2].text = $"Lv:{stat.DDV}";
            DinoInfo.DinoStats[3].text = $"Lv:{stat.CRI}";
            DinoInfo.Buttons[0].gameObject.SetActive(true);
            DinoInfo.Buttons[1].gameObject.SetActive(!isSelected);
            DinoInfo.Buttons[2].gameObject.SetActive(isSelected);

            JUtil.DestroyAllChildren(DinoRoots[0], false);
            JUtil.DestroyAllChildren(DinoRoots[1], false);
            await JGameInstance.ClientInstance.MakeMyGuardAvatar(netAvatarDetail, false, true, DinoRoots[0]);
        }

        public void OnClick_NextDino()
        {            
            // The search starts at the row after the last selected one and goes to the end of the
            // list. Locked rows with no owned record are skipped. When no owned row follows,
            // nothing changes.
            int idx = DaListItem_DinoManagement.LastSelected.ListIndex + 1;
            for (int i = idx, cnt = DinoList.ListViewRoot.childCount; i < cnt; i++)
            {
                var entry = GetListItem<DaListItem_DinoManagement>(DinoList.ListViewRoot, i);
                if (null == entry) //다 돌았는데 검색을 못한 경우.
                    return;

                if (entry.NetData != null) // 찾았다.
                {
                    ShowDinoInfo(entry.NetData);
                    // The reference moves to the row found, so the next press continues from
                    // there.
                    DaListItem_DinoManagement.LastSelected = entry;
                    return;
                }
            }
        }

        public void OnClick_PrevDino()
        {
            // Searches backwards from the row before the last selected one to index 0, showing the
            // first owned row found.
            int idx = DaListItem_DinoManagement.LastSelected.ListIndex - 1;
            for (int i = idx; i >= 0; i--)
            {
                var entry = GetListItem<DaListItem_DinoManagement>(DinoList.ListViewRoot, i);
                if (null == entry) //다 돌았는데 검색을 못한 경우.
                    return;

                if (entry.NetData != null) // 찾았다.
                {
                    ShowDinoInfo(entry.NetData);
                    DaListItem_DinoManagement.LastSelected = entry;
                    return;
                }
            }
        }

        public void OnClick_SetFormation()
        {
            SetFormationImpl(true).WrapErrors();
        }

        public void OnClick_UnsetFormation()
        {
            SetFormationImpl(false).WrapErrors();
        }

        /// <summary>
        /// When setting, slot 0 is used if it holds 0; otherwise slot 1 is used. For example, IDs
        /// {12, 0} put the new ID into slot 1. When unsetting, slot 0 is cleared if it holds this
        /// dinosaur, otherwise slot 1. The local ID array is changed before the server call.
        /// </summary>
        public async Task SetFormationImpl(bool set)
        {
            if (_selectedNetDinoDetail == null)
                return;

            long addDinoID = _selectedNetDinoDetail.Avatar.AvatarID;
            var guardDinoIDs = JNetDataCenter.ClientInstance.NetUser.GuardAvatarIDs;
            int index = 0;
            if (set)
            {
                index = guardDinoIDs[0] == 0 ? 0 : 1;                
                guardDinoIDs[index] = addDinoID;
            }
            else
            {
                index = guardDinoIDs[0] == addDinoID ? 0 : 1;
                // The assignment zeroes both the slot and addDinoID, so the server receives 0 for
                // that slot.
                guardDinoIDs[index] = addDinoID = 0;
            }

            EvolutionPopup.DinoIndex = index;
            await JGameInstance.ClientInstance.ChangeMyGuardAvatarFormation(index, addDinoID);
            // Only the changed slot's model is rebuilt. The other slot keeps its model unless its
            // root is empty.
            await LoadMyAvatars(index);

            // Called again so the set and unset buttons swap to match the new formation. The
            // village window is refreshed as well.
            RefreshDinoInfo(_selectedNetDinoDetail);
            DaWindow_Village.Instance.RefreshWindow();
            JWindowManager.Instance.ShowMessageBox(eMessageBoxType.OK, set ? "공룡 배치 성공" : "공룡 배치 제거");
        }

        public void OnClick_OpenEvolutionPopup()
        {
            OpenEvolutionPopup().WrapErrors();
        }
        public void OnClick_CloseEvolutionPopup()
        {
            EvolutionPopup.PopupRoot.SetActive(false);
            // Running the info tab again clears the two evolution models and rebuilds the chosen
            // dinosaur's model.
            ShowDinoInfo(_selectedNetDinoDetail);
        }
        public async Task OpenEvolutionPopup()
        {
            EvolutionPopup.PopupRoot.SetActive(true);

            JNetData_AvatarDetail prevDino = _selectedNetDinoDetail;
            JNetData_Avatar prevAvatar = prevDino.Avatar;
            JDataInfo_Avatar prevDiAvatar = prevAvatar.DataInfo_Avatar;
            // The evolution target is the first dinosaur whose PreAvatarKey is the current
            // dinosaur's key; with none, the popup closes again and the message shows.
            JDataInfo_Avatar nextDiAvatar = JGameDataInfoManager.GetDinosaurs()
                                                                .FirstOrDefault(m => m.PreAvatarKey == prevDino.AvatarKey);

            if (nextDiAvatar == null)
            {                
                EvolutionPopup.PopupRoot.SetActive(false);
                JWindowManager.Instance.ShowMessageBox(eMessageBoxType.OK, "더이상 진화할 수 없습니다.");
                return;
            }

            JUtil.DestroyAllChildren(DinoRoots[0], false);
            JUtil.DestroyAllChildren(DinoRoots[1], false);

            // The piece count is the matching dinosaur piece item's count, or 0 when the player
            // has none, shown out of 20. For example, 7 pieces shows "7/20".
            int maxDinoPieceCount = 20;
            JNetData_Item nextDinoPieceItem = JNetDataCenter.ClientInstance.NetItemInventory
                                                                           .FindStorageItem(m => m.DataInfo.IsDinoPiece
                                                                                              && m.DataInfo.LinkAvatarKey == nextDiAvatar.Key);
            float dinoPieceCount = (nextDinoPieceItem == null ? 0f : nextDinoPieceItem.ItemCount);
            JNetData_AvatarStat nextStat = nextDiAvatar.DefaultStat;
            // Kept for OpenEvolutionQuizPopup, which reads them after the quiz window opens.
            EvolutionPopup.NextDinoDataInfo = nextDiAvatar;
            EvolutionPopup.NextDinoPieceItem = nextDinoPieceItem;

            EvolutionPopup.Pictures[0].sprite = await JAssetManager.LoadAsync<Sprite>(prevDiAvatar.Icon);
            EvolutionPopup.Pictures[1].sprite = await JAssetManager.LoadAsync<Sprite>(nextDiAvatar.Icon);
            EvolutionPopup.DinoNames[0].text = prevDiAvatar.DisplayName;
            EvolutionPopup.DinoNames[1].text = nextDiAvatar.DisplayName;
            EvolutionPopup.PieceCount.text = $"{dinoPieceCount}/{maxDinoPieceCount}";
            EvolutionPopup.DinoStats[0].text = $"Lv:{nextStat.HP}";
            EvolutionPopup.DinoStats[1].text = $"Lv:{nextStat.MaxDD}";
            EvolutionPopup.DinoStats[2].text = $"Lv:{nextStat.DDV}";
            EvolutionPopup.DinoStats[3].text = $"Lv:{nextStat.CRI}";

            // The current dinosaur goes under root 0 and the evolved form's lobby model under root
            // 1, for a side-by-side preview.
            await JGameInstance.ClientInstance.MakeMyGuardAvatar(_selectedNetDinoDetail, false, true, DinoRoots[0]);
            await JGameAssetManager.LoadLobbyAvatarAsync(nextDiAvatar.Key, DinoRoots[1]);
        }
        public void OnClick_OpenEvolutionQuizPopup()
        {
            OpenEvolutionQuizPopup().WrapErrors();
        }
        public async Task OpenEvolutionQuizPopup()
        {
            DaWindow_EvolutionQuiz quizPopup = await JWindowManager.Instance.OpenWindowAsync<DaWindow_EvolutionQuiz>(true);
            DaWindow_EvolutionQuiz.NEvolutionSetting setting = quizPopup.EvolutionSetting;

            long userID = JNetDataCenter.ClientInstance.UserID;
            JNetData_AvatarDetail currentDino = _selectedNetDinoDetail;
            JDataInfo_Avatar nextDiAvatar = EvolutionPopup.NextDinoDataInfo;
            JNetData_Item nextDinoPieceItem = EvolutionPopup.NextDinoPieceItem;

            // The sprites are copied from the evolution popup, so this only shows the right
            // pictures after OpenEvolutionPopup has loaded them.
            setting.Pictures[0].sprite = EvolutionPopup.Pictures[0].sprite;
            setting.Pictures[1].sprite = EvolutionPopup.Pictures[1].sprite;
            setting.ProgressBar.fillAmount = 0;
            setting.ProgressText.text = $"진화중...({0}초)";

            var result = await quizPopup.ShowRandomQuizPopup(true);
            // Any quiz result other than "correct" goes to the failure branch, and no server call
            // is made.
            if (result == "correct")
            {
                Debug.Log("Evolution Succeed");
                // Asks the server to create the evolved dinosaur for this user. The result is a
                // message and the new avatar record.
                var (resultMessage, nextAvatar) = await JGameNetClient.NewGuardAvatarAsync(userID, nextDiAvatar.Key);
                // The new dinosaur is added to the local list and the success box shown only when
                // the server returns an empty message; otherwise the failure box closes the popup.
                if (resultMessage == string.Empty)
                {
                    JNetDataCenter.ClientInstance.NetGuardAvatars.Add(nextAvatar);
                }
                else
                {
                    JWindowManager.Instance.ShowMessageBox(eMessageBoxType.OK, "진화에 실패하였습니다.", (r) => OnClick_CloseEvolutionPopup());
                    return;
                }

                JWindowManager.Instance.ShowMessageBox(eMessageBoxType.OK, "진화에 성공하였습니다.",
                    (r2) =>
                    {
                        // RefreshDinoInfo sets _selectedNetDinoDetail to the new avatar before its
                        // first await. The close call after it then shows the evolved dinosaur,
                        // not the old one.
                        RefreshDinoList();
                        RefreshDinoInfo(nextAvatar);
                        OnClick_CloseEvolutionPopup();
                    });
            }
            else
            {
                Debug.Log("Evolution Fail.");
                JWindowManager.Instance.ShowMessageBox(eMessageBoxType.OK, "진화에 실패하였습니다.",
                    (r) =>
                    {
                        OnClick_CloseEvolutionPopup();
                    });
            }
        }
    }
}
