/*
 * A creature management window with formation, list and info tabs plus an evolution popup. The
 * list tab shows one entry per evolution line, and each entry calls back through Instance to open
 * the info tab. The info tab's actions place the selected creature in one of two guard slots or
 * remove it. _selectedNetDinoDetail is set by RefreshDinoInfo; formation changes and the evolution
 * popup act on it. DfListItem_DinoManagement.LastSelected anchors next/previous navigation. Models
 * are spawned under AvatarRoot, MyDinoRoots and DinoRoots, and all of them are destroyed when the
 * window is disabled.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DreamFantasia
{
	public class DfWindow_DinoManagement : JWindow_base
	{
		public static DfWindow_DinoManagement Instance;

		public enum eTab
		{
			Formation = 0,
			DinoList = 1,
			DinoInfo = 2,
			Max,
		};
		/// <summary>
		/// Indexed by eTab value; OnTab activates only the root at the tab's index.
		/// </summary>
		public GameObject[] TabRoots = new GameObject[3];

		[Serializable]
		public class NFormation
		{
			public Text[] DinoNames = new Text[2];
		};
		public NFormation Formation = new NFormation();

		[Serializable]
		public class NDinoList
		{
			public Transform ListViewRoot;
			public GameObject ListViewPrefab;
		};
		public NDinoList DinoList = new NDinoList();

		[Serializable]
		public class NDinoInfo
		{
			public Image Picture;
			public Text DinoName;
			public Text Level;
			public Text PieceCount;
			public Text[] DinoStats = new Text[4];
			public Button[] Buttons = new Button[3];
		};
		public NDinoInfo DinoInfo = new NDinoInfo();

		[Serializable]
		public class NEvolutionPopup
		{
			public GameObject PopupRoot;
			public Image[] Pictures = new Image[2];
			public Text[] DinoNames = new Text[2];
			public Text PieceCount;
			public Text[] DinoStats = new Text[4];

			/// <summary>
			/// Runtime-only popup state that Unity does not serialize, filled when the popup opens
			/// or a formation slot changes.
			/// </summary>
			[NonSerialized] public int DinoIndex;
			[NonSerialized] public JDataInfo_Avatar NextDinoDataInfo;
			[NonSerialized] public JNetData_Item NextDinoPieceItem;
		};
		public NEvolutionPopup EvolutionPopup = new NEvolutionPopup();

		public Transform AvatarRoot;
		/// <summary>
		/// Index 0 and 1 are the two guard slots; DinoRoots[0] holds the current creature's model
		/// and DinoRoots[1] the next evolution form.
		/// </summary>
		public Transform[] MyDinoRoots = new Transform[2];
		public Transform[] DinoRoots = new Transform[2];

		private eTab _currentTab;
		public eTab CurrentTab { get { return _currentTab; } }

		private JNetData_AvatarDetail _selectedNetDinoDetail;
		/// <summary>
		/// True only while ShowDinoInfo switches tabs, so OnTab does not load the player's own
		/// avatar into the info tab right before the chosen creature replaces it.
		/// </summary>
		private bool _showingDinoInfo;

		public override void Awake()
		{
			base.Awake();

			Instance = this;
		}
		public void OnEnable()
		{
			// Each opening clears old list entries, hides the popup and starts on the formation
			// tab.
			ClearDinoList();
			EvolutionPopup.PopupRoot.SetActive(false);
			OnTab((int)eTab.Formation);
		}
		public override void OnDisable()
		{
			// Spawned models are not kept between openings; LoadMyAvatars checks childCount and
			// reloads whatever is empty.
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
			_currentTab = tab;

			for (int i = 0; i < TabRoots.Length; ++i)
			{
				TabRoots[i].SetActive(i == (int)tab);
			}

			// The 3D roots follow the tab: the player avatar and guard miniatures show only on
			// Formation, and the info models show only on DinoInfo.
			AvatarRoot.gameObject.SetActive(tab == eTab.Formation);
			MyDinoRoots[0].gameObject.SetActive(tab == eTab.Formation);
			MyDinoRoots[1].gameObject.SetActive(tab == eTab.Formation);
			DinoRoots[0].gameObject.SetActive(tab == eTab.DinoInfo);
			DinoRoots[1].gameObject.SetActive(tab == eTab.DinoInfo);

			switch (_currentTab)
			{
				case eTab.Formation:
					RefreshFormationTab().WrapErrors();
					break;
				case eTab.DinoList:
					RefreshDinoList();
					break;
				case eTab.DinoInfo:
					// A direct switch to the info tab shows the player's own avatar detail.
					if (!_showingDinoInfo)
						RefreshDinoInfo(JNetDataCenter.ClientInstance.NetMyAvatarDetail);
					break;
				default:
					break;
			}
		}
		public async Task RefreshFormationTab()
		{
			var prevDinoKey = JNetDataCenter.ClientInstance.NetMyAvatarDetail.Avatar.DataInfo_Avatar.Key;
			var firstNetDino = JNetDataCenter.ClientInstance.GetMyGuardAvatar(0);
			var secondNetDino = JNetDataCenter.ClientInstance.GetMyGuardAvatar(1);

			// An empty guard slot clears its name label.
			Formation.DinoNames[0].text = firstNetDino != null ? firstNetDino.Avatar.DataInfo.Name : "";
			Formation.DinoNames[1].text = secondNetDino != null ? secondNetDino.Avatar.DataInfo.Name : "";

			// -1 matches no slot, so only miniature roots that are still empty get loaded.
			await LoadMyAvatars(-1);
		}

		public async Task LoadMyAvatars(int reloadDinoIndex)
		{
			var netGuards = new JNetData_AvatarDetail[] {
				JNetDataCenter.ClientInstance.GetMyGuardAvatar(0),
				JNetDataCenter.ClientInstance.GetMyGuardAvatar(1)
			};

			// The player avatar is loaded only when AvatarRoot is empty, which after OnDisable
			// means once per opening.
			if (AvatarRoot.childCount == 0)
			{
				await JGameInstance.ClientInstance.LoadMyAvatarAsync(AvatarRoot, true);
			}

			for (int i = 0; i < 2; ++i)
			{
				var miniatureRoot = MyDinoRoots[i];

				// An empty guard slot clears its miniature. A filled slot is rebuilt only if it is
				// the requested slot or nothing is spawned there yet. For example,
				// LoadMyAvatars(1) with both slots filled and loaded rebuilds only slot 1.
				if (netGuards[i] == null)
				{
					JUtil.DestroyAllChildren(miniatureRoot, false);
				}
				else if (reloadDinoIndex == i || miniatureRoot.childCount == 0)
				{
					JUtil.DestroyAllChildren(miniatureRoot, false);
					await JGameInstance.ClientInstance.MakeMyGuardAvatar(miniatureRoot, i, true);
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

			// The list starts from tier 0 creatures. For tiers 1 and 2, each owned form replaces
			// the entry whose key equals its PreAvatarKey. Tier 1 is processed first, so an owned
			// tier 2 form can replace the tier 1 entry that was just swapped in. An owned form
			// whose predecessor is not in the list at that point is skipped.
			var netDinos = JNetDataCenter.ClientInstance.NetGuardAvatars;
			var diAvatars = JGameDataInfoManager.GetDinosaurs(0).ToList();
			for (int i = 1; i < 3; ++i)
			{
				var info = JGameDataInfoManager.GetDinosaurs(i).ToList();
				for (int j = 0; j < info.Count; ++j)
				{
					var info_tier = info[j];
					var exist = netDinos.Any(m => { return m.AvatarKey == info_tier.Key; });
					if (exist)
					{
						var index = diAvatars.FindIndex(m => m.Key == info_tier.PreAvatarKey);
						if (index >= 0)
						{
							diAvatars[index] = info_tier;
						}
					}
				}
			}

			// The position in diAvatars becomes the entry's ListIndex, and next/previous
			// navigation uses it as the child index under ListViewRoot.
			for (int i = 0; i < diAvatars.Count; ++i)
			{
				AddDinoList(i, diAvatars[i]);
			}
		}
		public void AddDinoList(int index, JDataInfo_Avatar di_dinosaur)
		{
			// This is null when the player does not own this form, which makes the entry show as
			// locked.
			var netdata = JNetDataCenter.ClientInstance.FindGuardAvatarByKey(di_dinosaur.Key);
			var item = AddListItem<DfListItem_DinoManagement>(DinoList.ListViewPrefab, DinoList.ListViewRoot);
			item.Initialize(index, di_dinosaur, netdata);
		}

		public void ShowDinoInfo(JNetData_AvatarDetail netdata)
		{
			// The flag is cleared right after OnTab so later direct tab switches load the player's
			// avatar again.
			_showingDinoInfo = true;
			OnTab(eTab.DinoInfo);
			_showingDinoInfo = false;
			RefreshDinoInfo(netdata);
		}

		/// <summary>
		/// As async void it cannot be awaited, so callers continue before the icon and model finish
		/// loading. Avatar is dereferenced, so an owned creature's detail is needed. Button 1 shows
		/// only when the creature is not in the formation, and button 2 only when it is.
		/// </summary>
		public async void RefreshDinoInfo(JNetData_AvatarDetail netAvatarDetail)
		{
			var netAvatar = netAvatarDetail.Avatar;
			var diAvatar = netAvatar.DataInfo_Avatar;
			var stat = diAvatar.DefaultStat;
			var isSelected = JNetDataCenter.ClientInstance.IsSelectedMyGuardAvatar(netAvatar.AvatarID);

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

			// This creature is the target of SetFormationImpl and the evolution popup.
			_selectedNetDinoDetail = netAvatarDetail;

			// Both model roots are emptied, which also removes a next-form model left over from
			// the evolution popup.
			JUtil.DestroyAllChildren(DinoRoots[0], false);
			JUtil.DestroyAllChildren(DinoRoots[1], false);

			await JGameInstance.ClientInstance.MakeMyGuardAvatar(netAvatarDetail, false, true, DinoRoots[0]);
		}
		public void OnClick_NextDino()
		{
			// Walks forward from the last selected entry to the next owned one and skips locked
			// entries. It stops without action at the end of the list or at a missing entry.
			// LastSelected must already be set.
			var index = DfListItem_DinoManagement.LastSelected.ListIndex + 1;
			var count = DinoList.ListViewRoot.childCount;

			for (int i = index; i < count; ++i)
			{
				var info = DfWindow_DinoManagement.GetListItem<DfListItem_DinoManagement>(DinoList.ListViewRoot, i);
				if (null == info)
					return;

				if (info.NetData != null)
				{
					ShowDinoInfo(info.NetData);
					// ShowDinoInfo does not move the selection box; only the LastSelected
					// reference changes here.
					DfListItem_DinoManagement.LastSelected = info;
					return;
				}
			}
		}
		public void OnClick_PrevDino()
		{
			// Mirrors OnClick_NextDino but walks backward toward index 0.
			var index = DfListItem_DinoManagement.LastSelected.ListIndex - 1;
			for (int i = index; i >= 0; --i)
			{
				var info = DfWindow_DinoManagement.GetListItem<DfListItem_DinoManagement>(DinoList.ListViewRoot, i);
				if (null == info)
					return;

				if (info.NetData != null)
				{
					ShowDinoInfo(info.NetData);
					DfListItem_DinoManagement.LastSelected = info;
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
		/// Writes the new ID into a slot of GuardAvatarIDs, then sends the change to the server.
		/// Setting uses slot 0 if it holds 0, otherwise slot 1; for example, guards {5, 0} plus
		/// creature 7 gives {5, 7}. Unsetting clears slot 0 if it holds this ID, otherwise slot 1,
		/// and sends 0 as the slot's new ID; for example, removing 5 from {5, 7} gives {0, 7}.
		/// </summary>
		public async Task SetFormationImpl(bool set)
		{
			if (_selectedNetDinoDetail == null)
				return;

			var avatarID = _selectedNetDinoDetail.Avatar.AvatarID;
			var guards = JNetDataCenter.ClientInstance.NetUser.GuardAvatarIDs;
			int index = 0;
			if (set)
			{
				index = guards[0] == 0 ? 0 : 1;
				guards[index] = avatarID;
			}
			else
			{
				index = guards[0] == avatarID ? 0 : 1;
				guards[index] = avatarID = 0;
			}

			// After the server call, only the changed slot's miniature is rebuilt and the info
			// panel is refreshed.
			EvolutionPopup.DinoIndex = index;
			await JGameInstance.ClientInstance.ChangeMyGuardAvatarFormation(index, avatarID);
			await LoadMyAvatars(index);
			RefreshDinoInfo(_selectedNetDinoDetail);

			// The village window is refreshed as well, and a message box reports whether the
			// creature was placed or removed.
			DfWindow_Village.Instance.RefreshWindow();
			JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, set ? "공룡 배치 성공" : "공룡 배치 제거");
		}

		public void OnClick_OpenEvolutionPopup()
		{
			OpenEvolutionPopup().WrapErrors();
		}
		public void OnClick_CloseEvolutionPopup()
		{
			EvolutionPopup.PopupRoot.SetActive(false);
			// Closing returns to the same creature's info view, which rebuilds its model because
			// opening the popup cleared the model roots.
			ShowDinoInfo(_selectedNetDinoDetail);
		}
		public async Task OpenEvolutionPopup()
		{
			EvolutionPopup.PopupRoot.SetActive(true);

			var prevDino = _selectedNetDinoDetail;
			var avatar = prevDino.Avatar;
			var prevDiAvatar = avatar.DataInfo_Avatar;
			// The next form is the creature whose PreAvatarKey matches the current one; if there
			// is none, the popup closes again and a message is shown.
			var nextDiAvatar = JGameDataInfoManager.GetDinosaurs().FirstOrDefault(m => { return m.PreAvatarKey == prevDino.AvatarKey; });
			if (nextDiAvatar == null)
			{
				EvolutionPopup.PopupRoot.SetActive(false);
				// 진화할 수 없는 공룡입니다.
				JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, "더이상 진화할 수 없습니다.");
				return;
			}

			JUtil.DestroyAllChildren(DinoRoots[0], false);
			JUtil.DestroyAllChildren(DinoRoots[1], false);

			// The piece count shows how many stored pieces are linked to the next form, out of a
			// fixed 20; holding 7 pieces prints "7/20", and holding none prints "0/20".
			int maxDinoPieceCount = 20;

			var item = JNetDataCenter.ClientInstance.NetItemInventory.FindStorageItem(m => m.DataInfo.IsDinoPiece && m.DataInfo.LinkAvatarKey == nextDiAvatar.Key);
			float dinoPieceCount = item != null ? item.ItemCount : 0;
			var nextStat = nextDiAvatar.DefaultStat;

			// Stored on the popup; NextDinoPieceItem is null when the player holds no pieces for
			// the next form.
			EvolutionPopup.NextDinoDataInfo = nextDiAvatar;
			EvolutionPopup.NextDinoPieceItem = item;

			EvolutionPopup.Pictures[0].sprite = await JAssetManager.LoadAsync<Sprite>(prevDiAvatar.Icon);
			EvolutionPopup.Pictures[1].sprite = await JAssetManager.LoadAsync<Sprite>(nextDiAvatar.Icon);
			EvolutionPopup.DinoNames[0].text = prevDiAvatar.DisplayName;
			EvolutionPopup.DinoNames[1].text = nextDiAvatar.DisplayName;
			EvolutionPopup.PieceCount.text = $"{dinoPieceCount}/{maxDinoPieceCount}";
			EvolutionPopup.DinoStats[0].text = $"Lv:{nextStat.HP}";
			EvolutionPopup.DinoStats[1].text = $"Lv:{nextStat.MaxDD}";
			EvolutionPopup.DinoStats[2].text = $"Lv:{nextStat.DDV}";
			EvolutionPopup.DinoStats[3].text = $"Lv:{nextStat.CRI}";

			// The current form is spawned under DinoRoots[0] and the next form under DinoRoots[1].
			await JGameInstance.ClientInstance.MakeMyGuardAvatar(_selectedNetDinoDetail, false, true, DinoRoots[0]);
			await JGameAssetManager.LoadLobbyAvatarAsync(nextDiAvatar.Key, DinoRoots[1]);
		}

		public void OnClick_OpenEvolutionQuizPopup()
		{
			OpenEvolutionQuizPopup().WrapErrors();
		}
		public async Task OpenEvolutionQuizPopup()
		{

		}
	}
}
