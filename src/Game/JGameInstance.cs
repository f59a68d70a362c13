using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Drawing;
using UnityEngine.SceneManagement;

using log4net;
using log4net.Config;
using log4net.Repository.Hierarchy;

using Pathfinding;

using Zensator.Game.JOne;

namespace Zensator.Game
{
	/// <summary>
	/// <pre>
	/// 하나의 게임서버에서 여러명의 클라이언트 인스턴스가 실행될 수 있기 때문에,
	/// 클라이언트 인스턴스는 1개가 아닌 여러개임을 유념해야 합니다.
	/// static ClientInstance 변수는 현재 가지고 있는 모든 클라이언트 인스턴스중 "유저가 선택한" 유저를 가리킵니다.
	/// 그외에 인스턴스들은 필요하면 nClientID를 통해 얻어 올 수 있습니다
	/// </pre>
	/// </summary>
	public class JGameInstance : JAppInstance
	{
		public NLoadingState LoadingState = new NLoadingState();
		public class NLoadingState
		{
			public string MapName;
			public Vector3 StartPosition;
			public float StartRotation;
			public int TeamID = 1;
			public eFieldLevel MapLevel;

			public float LoadingRate;
			public JDataInfo_Field DataInfo_Map = new JDataInfo_Field();
		}

		private Plane[] mCameraCullingPlanes = new Plane[6];
		private float _netSnapshotInputSendTimer;

		#region public variable
		//-------------
		// 변수
		//-------------
		public static JGameInstance ClientInstance;

		/// <summary>
		/// NetDataCenter
		/// </summary>
		public JNetDataCenter NetDataCenter;

		//-------------
		// 프로퍼티
		//-------------
		/// <summary>
		/// JGameMode::JGameInstance != AppInstance
		/// </summary>
		public JGameMode GameMode
		{
			get { return AppMode as JGameMode; }
		}

		/// <summary>
		/// EngineRoot
		/// </summary>
		public JGameClientRoot GameClientRoot
		{
			get { return EngineRoot as JGameClientRoot; }
		}

		public JFieldScene CurrentField
		{
			get { return _activeScene as JFieldScene; }
			set { _activeScene = value; }
		}

		public JClientCamera ClientCamera
		{
			get { return GameMode?.ClientCamera; }
		}

		public JFieldPhysics FieldPhysics
		{
			get { return CurrentField.FieldPhysics; }
		}

		/// <summary>
		/// 본 유저 아바타
		/// </summary>
		public JAvatar MyAvatar
		{
			get { return MyActivePawn as JAvatar; }
			set { MyActivePawn = value; }
		}
		public JAvatarActionScriptController MyAvatarActionScriptController
		{
			get { return this.MyAvatar?.ActionScriptController; }
		}
		public JAvatarItemInventory MyItemInventory
		{
			get { return this.MyAvatar?.ItemInventory; }
		}
		public JSkillStateManager MySkillInventory
		{
			get { return this.MyAvatar?.SkillStateManager; }
		}
		public JAvatarSkillController MySkillController
		{
			get { return this.MyAvatar?.SkillController; }
		}
		public long UserID
		{
			get { return NetDataCenter.UserID; }
		}

		/// <summary>
		/// 가디언 아바타
		/// </summary>
		public JAvatar[] MyGuards = new JAvatar[2];
		#endregion public variable

		#region Awake,Start,Update
		public override void Awake()
		{
			base.Awake();

			NetDataCenter = new JNetDataCenter(this);

			if (IsNetClient)
			{
				/// 모든 전역 컴포넌트는 Awake에서 초기화
				JAppInstance.ClientInstance = ClientInstance = this;
				JNetDataCenter.ClientInstance = NetDataCenter;
			}
        }

        /// <summary>
        /// game unity start process
        /// </summary>
        public void Start()
		{
			if (IsNetClient)
			{
				DrawingManager.drawToAllCameras = GameClientRoot.GameDebugSetting.DrawGizmo;
			}
		}

        public bool Update()
        {
            if (null == ActiveScene)
                return false; // 리소스 로딩 중일 땐, AppInstance.LoadGameResoureces 에서 Update함.

            JAvatarActionScriptAIController.InitFrameExecuteCount();
            if (IsNetClient)
            {
                updateClientMain();
            }

            updateEditor_ReloadAllCommonDatas();
            return true;
        }

        /// <summary>
        /// NetServer는 클라이언트들의 이벤트를 받아서 브로드 캐스팅만 하므로 GameInstance.Update 함수를 호출 안함.
        /// </summary>
        protected void updateClientMain()
		{
			updateTerrains();
			updateAvatarVisibilities();
			updateCrossHair();

			updateNetEventSyncMode();
			updateNetSnapshotMode();

			updateSound();
		}

		protected void updateSound()
		{
		}




		public async Task<bool> ReloadAllActionScript()
		{
			if (!IsNetClient)
				return false;

			Dictionary<int, JActionScript> reloadScripts = new Dictionary<int, JActionScript>();
			IEnumerable<JAvatarActionScriptController> allScriptControllers = CurrentField.AvatarActionScriptControls;

			foreach (JAvatarActionScriptController ctrl in allScriptControllers)
			{
				int hashcode = ctrl.ActionScript.ActionScriptHashCode;
				if (reloadScripts.ContainsKey(hashcode))
				{
					ctrl.SetActionScript(reloadScripts[hashcode], true);
				}
				else
				{
					reloadScripts[hashcode] = await JActionScriptManager.Reload(ctrl.AvatarKey);
					ctrl.SetActionScript(reloadScripts[hashcode], true);
				}
			}

			return true;
		}

		public bool ReloadAllDataInfos()
		{
			JGameDataInfoManager.Instance.Clear();
			JGameDataInfoManager.LoadAll();
			JEventHandler.ExecuteEvent(JEvents.OnReloadDataInfo);
			return true;
		}

		private async void updateEditor_ReloadAllCommonDatas()
		{
#if UNITY_EDITOR || USE_LOG
			if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.R))
			{
				await ReloadAllActionScript();
				ReloadAllDataInfos();
			}

			if (Input.GetKey(KeyCode.Keypad0))
			{
				await ReloadAllActionScript();
			}

			if (Input.GetKeyDown(KeyCode.Keypad7))
			{
				GameClientRoot.GameDebugSetting.DrawGizmo = !GameClientRoot.GameDebugSetting.DrawGizmo;
			}
#endif
		}

        public static void CheckMessageType(eItemErrorMessage iMessageType)
        {
            JDebug.ShowMessageBox("[Error]", iMessageType.ToString(), eMessageBoxType.OK);
        }

        protected void updateAvatarVisibilities()
		{
			JAvatar myAvatar = MyAvatar;
			if (null == myAvatar || null == ClientCamera)
				return;

			Vector3 camPos = ClientCamera.Position;
			Vector3 myPos = myAvatar.Position;

			IEnumerable<JAvatar> sortAvartars = CurrentField.Avatars.OrderBy((r) => myPos.Distance(r.Position));
			foreach (JAvatar avatar in sortAvartars)
			{
				var netState = avatar.AvatarStatus;

				avatar.ActionScriptController.UpdateTrigger();
				avatar.AvatarRenderer.UpdateVisibleLOD(camPos);
			}
        }

        #endregion Update

        #region 가디언
        public async Task<JAvatar> ChangeMyGuardAvatarFormation(int formationIndex, long newGuardAvatarID)
        {
            JAvatar prevGuard = MyGuards[formationIndex];

            await JGameNetClient.SetGuardAvatarFormation(UserID, formationIndex, newGuardAvatarID);

            NetDataCenter.NetUser.GuardAvatarIDs[formationIndex] = newGuardAvatarID;
            JAvatar newGuard = await MakeMyGuardAvatar(newGuardAvatarID, netSync: true);
            MyGuards[formationIndex] = newGuard;

            if (prevGuard != null)
            {
                // Remove prev guard avatar on field.
                CurrentField.RemovePawn(prevGuard, netSync: true, destroy: true);
            }

            return newGuard;
        }

		/// <summary>
		/// 1. nAvatarID로 넷유저아바타상세를 얻어온후
		/// 2. 네트워크 싱크
		/// 3. 아바타를 로드시킴.
		/// </summary>
		public async Task<JAvatar> MakeMyGuardAvatar(long guardAvatarID, bool netSync)
		{
			JNetData_AvatarDetail netGuardAvatar = NetDataCenter.FindGuardAvatar(guardAvatarID);
			return await MakeMyGuardAvatar(netGuardAvatar, netSync, false, null);
		}

		public async Task<JAvatar> MakeMyGuardAvatar(Transform root, int guardIndex, bool guiLayer)
		{
			JNetData_AvatarDetail netGuardAvatar = NetDataCenter.GetMyGuardAvatar(guardIndex);
            return await MakeMyGuardAvatar(netGuardAvatar, false, guiLayer, root);
		}

		public async Task<JAvatar> MakeMyGuardAvatar(JNetData_AvatarDetail netGuardAvatar, bool netSync, bool guiLayer, Transform root)
		{
			if (netGuardAvatar == null)
				return null;
            if (netGuardAvatar.ItemInventory == null)
                netGuardAvatar.ItemInventory = new JNetData_ItemInventory();
            if (netGuardAvatar.SkillInventory == null)
                netGuardAvatar.SkillInventory = new JNetData_SkillInventory();

            var netCenter = NetDataCenter;

            JAvatar ownerAvatar = MyUser.ActivePawn as JAvatar;

            JAvatarCreationOption option = new JAvatarCreationOption()
            {
                NetAvatar = netGuardAvatar.Avatar,
                NetItemInven = netGuardAvatar.ItemInventory,
                NetSkillInven = netGuardAvatar.SkillInventory,
                OwnerUser = MyUser,
                NetRole = eNetRole.AutonomousProxy,
                Lobby = guiLayer,
            };
            if (!guiLayer)
            {
                option.NetAvatar.Position = ownerAvatar.Position + JUtil.RandomVectorXZ(5.0f);
            }
            JAvatar newGuard = await JGameAssetManager.LoadAvatarAsync(option);

            if (guiLayer)
            {
                JUtil.SetParent(root, newGuard.transform, resetTransform: true);
            }
            else
            {
                newGuard.ActionScriptAIController.OwnerAvatar = ownerAvatar;
                CurrentField.AddPawn(newGuard, netSync);
            }
            return newGuard;
		}

        public async Task<JAvatar> LoadMyAvatarAsync(Transform root, bool guiLayer)
        {
            JUtil.DestroyAllChildren(root);

            var netCenter = NetDataCenter;
            var netAvatarDetail = netCenter.NetMyAvatarDetail;
            JAvatar avatar = await JGameAssetManager.LoadAvatarAsync(new JAvatarCreationOption()
            {
                NetAvatar = netCenter.NetMyAvatar,
                NetSkillInven = netCenter.NetSkillInventory,
                NetItemInven = netCenter.NetItemInventory,
                NetQuickSlots = netCenter.NetQuickSlots,
                Lobby = true,
            });
            JUtil.SetParent(root, avatar.transform, resetTransform: true);
            if (guiLayer)
            {
                JUtil.SetLayer(avatar.gameObject, "Gui3D");
            }
            return avatar;
        }
        #endregion 가디언

        #region 테스트 모델
        public static int ToAvatarKey(eTestAvatarType testAvatarType)
        {
            int nAvatarKey = 0;
            switch (testAvatarType)
            {
                case eTestAvatarType.TestModel:
                    nAvatarKey = 21000001;
                    break;
                case eTestAvatarType.JOne_Man_Worrior:
                    nAvatarKey = 21000002;
                    break;
                case eTestAvatarType.JOne_Man_Pirate:
                    nAvatarKey = 21000003;
                    break;
                case eTestAvatarType.JOne_Man_Mage:
                    nAvatarKey = 21000004;
                    break;
                case eTestAvatarType.JOne_Man_Knight:
                    nAvatarKey = 21000005;
                    break;
                case eTestAvatarType.JOne_WoMan_Worrior:
                    nAvatarKey = 21000006;
                    break;
                case eTestAvatarType.JOne_WoMan_Mercenary:
                    nAvatarKey = 21000007;
                    break;
                case eTestAvatarType.JOne_WoMan_SwordMaster:
                    nAvatarKey = 21000008;
                    break;
                case eTestAvatarType.JOne_WoMan_Archer:
                    nAvatarKey = 21000009;
                    break;
                case eTestAvatarType.JOne_WoMan_Witch:
                    nAvatarKey = 21000010;
                    break;
                case eTestAvatarType.JOne_WoMan_Mage:
                    nAvatarKey = 21000011;
                    break;
                case eTestAvatarType.JOne_WoMan_Savage:
                    nAvatarKey = 21000012;
                    break;
                case eTestAvatarType.JOne_WoMan_Fighter:
                    nAvatarKey = 21000013;
                    break;
                case eTestAvatarType.JOne_WoMan_Healer:
                    nAvatarKey = 21000014;
                    break;
                case eTestAvatarType.Test_RedKnight:
                    nAvatarKey = 21000001;
                    break;
                case eTestAvatarType.Test_RedMage:
                    nAvatarKey = 21000002;
                    break;
                default:
                    break;
            }
            return nAvatarKey;
        }
        #endregion 테스트 모델

        #region 아이템 메쉬 파일
        public string GetEquipFileString(JDataInfo_Item pItem, EquipMeshFileType eType,
            int iSlotIndex)
        {
            return "";
        }

        public bool GetAttachFileString(
            JDataInfo_Item pItem,
            EquipMeshFileType eType, string strOutString,
            int nCustomColorKey, int iSlotIndex, int iHide = 0)
        {
            return false;
        }

        public bool GetAttachGearFileString(JDataInfo_Item pItem, EquipMeshFileType eType, string strOutString,
            int nCustomColorKey, int bEffectLightIntensity, int iSlotIndex, int iHide)
        {
            return false;
        }

        public bool IsHasEquipFileString(JDataInfo_Item pItem) // 상점에서 활용된다.
        {
            return true;
        }

        public bool m_bInvenItemUpdate = false; // 인벤토리 갱신..
        public bool m_bHoldInvenItemUpdate = false; //업데이트 수신을 딜레이 한다..
        public bool m_bDurabilityUpdate = false; // 내구도..
        public bool m_bReSetRawData = false; // Rawdata Reset

        public bool m_bSelectCashEquipSet = false; // 아이템 메쉬 파일..

        public bool IsHoldUpdateInvenItem()
        {
            return m_bHoldInvenItemUpdate;
        }
        public void SetInvenItemUpdate()
        {
            m_bInvenItemUpdate = true;
            m_bDurabilityUpdate = true;
        }
        private void SetHoldInvenItemUpdate(bool bHold)
        {
            m_bHoldInvenItemUpdate = bHold;
        }

        private void SetDurabilityUpdate()
        {
            m_bDurabilityUpdate = true;
        }

        private void SetRawdata(bool bSetRawdata)
        {
            m_bReSetRawData = bSetRawdata;
        }

        private bool IsResetRawdata()
        {
            return m_bReSetRawData;
        }

        #endregion 아이템 메쉬 파일

        #region Private Shop
        public int _privateShopItemCount = 0;
        public JNetData_Item[] _privateShopItems = new JNetData_Item[10];
        public int[] _privateShopRegisterItemCount = new int[10];
        public int[] _privateShopRegisterItemCost = new int[10];
        public bool _privateShopItemUpdate = false;

        public void AddPrivateShopitemInfo(JNetData_Item netItem, int n)
        {
            int iPos = GetEmptyPrivateShopIndex();
            if (iPos != -1)
                SetPrivateShopItem(iPos, netItem, n);

            SetInvenItemUpdate();
        }

        public void ResetPrivateShopItemCount()
        {
            _privateShopItemCount = 0;
            System.Array.Clear(_privateShopItems, 0, _privateShopItems.Length);
        }

        public void DeletePrivateShopItemList(bool bDelete = true)
        {
            for (int i = 0; i < _privateShopItems.Length; ++i)
            {
                if (_privateShopItems[i] != null)
                {
                    if (bDelete == true)
                        _privateShopItems[i] = null;

                    _privateShopItems[i] = null;
                }
            }
        }

        public void SetPrivateShopItem(int iIndex, JNetData_Item pItem, int nCost)
        {
            if (pItem != null)
                pItem.SlotLocation = eInvenSlotLocation.C9IL_ITEM_PRIVATE_SHOP;
            _privateShopItems[iIndex] = pItem;
            _privateShopRegisterItemCost[iIndex] = nCost;
            _privateShopItemUpdate = true;

            _privateShopItemCount = 0;
            for (int i = 0; i < _privateShopItems.Length; ++i)
            {
                if (_privateShopItems[i] != null)
                    _privateShopItemCount += 1;
            }
        }

        public int GetEmptyPrivateShopIndex()
        {
            for (int i = 0; i < _privateShopItems.Length; ++i)
            {
                if (_privateShopItems[i] == null)
                    return i;
            }
            return -1; // fail.
        }

        public JNetData_Item GetPrivateShopItemUID(long UID)
        {
            for (int i = 0; i < _privateShopItems.Length; ++i)
            {
                if (_privateShopItems[i] != null &&
                    _privateShopItems[i].ItemKey == UID)
                {
                    return _privateShopItems[i];
                }
            }
            return null;
        }

        public int FindPrivateShopItemIndex(long UID)
        {
            for (int i = 0; i < _privateShopItems.Length; ++i)
            {
                if (_privateShopItems[i] != null &&
                    _privateShopItems[i].ItemKey == UID)
                {
                    return i;
                }
            }
            return -1;
        }

        private void SetPrivateShopItemUpdate()
        {
            _privateShopItemUpdate = true;
        }

        private JNetData_Item GetPrivateShopItem(int iIndex)
        {
            return _privateShopItems[iIndex];
        }

        private int GetPrivateShopItemRegisterCnt(int iIndex)
        {
            return _privateShopRegisterItemCount[iIndex];
        }

        private int GetPrivateShopItemRegisterCost(int iIndex)
        {
            return _privateShopRegisterItemCost[iIndex];
        }

        private int GetPrivateShopItemCount()
        {
            return _privateShopItemCount;
        }
        #endregion Private Shop

        #region 거래 (Exchange)
        public JNetData_Item[,] _exchangeItems = new JNetData_Item[2, 6];
        public int[,] _exchangeListCount = new int[2, 6];
        public int[] _exchangeItemCount = new int[2];
        public bool _exchangeItemUpdate = false;

        public void AddExchangeItem(eExchangeItemPanel selectPanel, JNetData_Item pAddItem, int nCurStackCnt)
        {
            int iPos = GetEmptyExchangeIndex(selectPanel);
            if (iPos != -1)
            {
                _exchangeListCount[(int)selectPanel, iPos] = nCurStackCnt;
                SetExchangeItem(selectPanel, iPos, pAddItem);
            }

            SetInvenItemUpdate();
        }

        public void ResetExchangeItemCount(eExchangeItemPanel selectPanel)
        {
            _exchangeItemCount[(int)selectPanel] = 0;
        }

        public void SetExchangeItem(eExchangeItemPanel selectPanel, int iIndex, JNetData_Item pItem)
        {
            if (pItem != null)
                pItem.SlotLocation = (selectPanel == eExchangeItemPanel.User ? pItem.SlotLocation : eInvenSlotLocation.C8IL_ITEM_EXCHANGE);

            _exchangeItems[(int)selectPanel, iIndex] = pItem;
            _exchangeItemUpdate = true;

            _exchangeItemCount[(int)selectPanel] = 0;
            for (int i = 0; i < 6; ++i)
            {
                if (_exchangeItems[(int)selectPanel, i] != null)
                    _exchangeItemCount[(int)selectPanel] += 1;
            }
        }

        public int GetEmptyExchangeIndex(eExchangeItemPanel selectPanel)
        {
            for (int i = 0; i < 6; ++i)
            {
                if (_exchangeItems[(int)selectPanel, i] == null)
                    return i;
            }
            return -1; // fail.
        }

        public JNetData_Item GetExchangeItemUID(eExchangeItemPanel selectPanel, long UID)
        {
            for (int i = 0; i < 6; ++i)
            {
                if (_exchangeItems[(int)selectPanel, i] != null &&
                    _exchangeItems[(int)selectPanel, i].ItemKey == UID)
                {
                    return _exchangeItems[(int)selectPanel, i];
                }
            }
            return null;
        }

        public int FindExchangeItemIndex(long UID)
        {
            for (int i = 0; i < 6; ++i)
            {
                if (_exchangeItems[(int)eExchangeItemPanel.Other, i] != null &&
                    _exchangeItems[(int)eExchangeItemPanel.Other, i].ItemKey == UID)
                {
                    return i;
                }
            }
            return -1;
        }

        public void DeleteExchangeItemList(bool bDeleteOther = true)
        {
            for (int i = 0; i < 2; ++i)
            {
                for (int j = 0; j < 6; ++j)
                {
                    if (_exchangeItems[i, j] != null)
                    {
                        if (bDeleteOther == true &&
                            i == (int)eExchangeItemPanel.User)
                        {
                            _exchangeItems[i, j] = null;
                        }

                        _exchangeItems[i, j] = null;
                        _exchangeListCount[i, j] = 0;
                    }
                }
            }
        }

        private void SetExchangeItemUpdate()
        {
            _exchangeItemUpdate = true;
        }

        private JNetData_Item GetExchangeItem(eExchangeItemPanel selectPanel, int iIndex)
        {
            return _exchangeItems[(int)selectPanel, iIndex];
        }

        private int GetExchangeItemCnt(eExchangeItemPanel selectPanel, int iIndex)
        {
            return _exchangeListCount[(int)selectPanel, iIndex];
        }

        private int GetExchangeItemCount(eExchangeItemPanel selectPanel)
        {
            return _exchangeItemCount[(int)selectPanel];
        }
        #endregion Exchange

        #region Shop
        public int[] _shopItemsCount = new int[(int)eStoreItemTab.MAX];
        public List<JNetData_Item>[] _shopItems = new List<JNetData_Item>[(int)eStoreItemTab.MAX];

        public bool _warehouseItemUpdate = false;
        public int[] _warehouseItemsCount = new int[(int)eItemWarehouseTab.MAX];
        public List<JNetData_Item>[] _warehouseItems = new List<JNetData_Item>[(int)eItemWarehouseTab.MAX];
        public bool _resetWarehouseRawData = false;

        public bool _shopItemUpdate = false;
        public int _saleGroup = 0;

        public List<JNetData_Item>[] ShotItems
        {
            get
            {
                return _shopItems;
            }
        }

        public List<JNetData_Item> GetShopItems(eStoreItemTab tab)
        {
            return _shopItems[(int)tab];
        }

        public void AddShopItem(eStoreItemTab Tab, long UID, int nCnt, int dwItemKey)
        {
            if (JGameDataInfoManager.FindItem(dwItemKey) == null)
            {
                return;
            }

            JNetData_Item tmpItem = null;
            if (dwItemKey > 12)
            {
                tmpItem = new JNetData_Item();
                tmpItem.ItemKey = dwItemKey;
                tmpItem.Guid = UID;
                tmpItem.CurStackCount = nCnt;
                tmpItem.CurSealCount = 0;
                tmpItem.CurDurability = 1;
                tmpItem.SlotLocation = eInvenSlotLocation.C9IL_ITEM_SHOP;
                tmpItem.SetBaseItemOption(true);
            }

            _shopItems[(int)Tab].Add(tmpItem);
            SetShopItemUpdate();
        }

        public void ReloadShopItems(int dwSaleGroup)
        {
            ClearShotItems();
            JDataInfo_SaleGroup pInfo = JGameDataInfoManager.FindSaleGroup(dwSaleGroup);
            if (pInfo == null)
            {
                return;
            }

            _saleGroup = dwSaleGroup;
            for (int i = 0; i < pInfo.SaleInfos.Count; ++i)
            {
                JDataInfo_SaleGroup.NSaleInfo pSaleInfo = pInfo.SaleInfos[i];
                if (pSaleInfo.EnableSale == true)
                {
                    if (JGameDataInfoManager.FindItem(pSaleInfo.ItemKey) != null)
                        AddShopItem((eStoreItemTab)pSaleInfo.TabNum, pSaleInfo.SaleKey, pSaleInfo.StackNum, pSaleInfo.ItemKey);
                }
            }
        }

        public void ClearShotItems()
        {
            _saleGroup = -1;
            for (int i = 0; i < _shopItems.Length; ++i)
            {
                _shopItems[i].Clear();
            }
        }

        private int GetSaleGroup()
        {
            return _saleGroup;
        }

        private JNetData_Item GetShopItem(eStoreItemTab Tab, int iIndex)
        {
            if (iIndex < _shopItems[(int)Tab].Count)
                return _shopItems[(int)Tab][iIndex];
            else
                return null;
        }

        private int GetShopSlotCount(eStoreItemTab Tab)
        {
            return _shopItems[(int)Tab].Count;
        }

        private void SetShopItemUpdate()
        {
            _shopItemUpdate = true;
        }

        #region 상점몰 창고
        public void AddWarehouseItem(eItemWarehouseTab Tab,
                                     JNetData_Item pAddItem,
                                     int iIndex)
        {
            if (iIndex == -1)
                iIndex = GetEmptyWarehouseIndex(Tab);

            if (pAddItem.SlotIndex != -1)
            {
                JNetData_Item pFindItem = FindWarehouseItem(Tab, pAddItem.ItemKey);
                if (pFindItem != null)
                    iIndex = pFindItem.SlotIndex;
            }

            if (iIndex != -1)
                SetWarehouseItem(Tab, iIndex, pAddItem);

            SetWarehouseItemUpdate();
        }

        // return -1 is fail.
        public int GetEmptyWarehouseIndex(eItemWarehouseTab Tab)
        {
            for (int i = 0; i < _warehouseItems[(int)Tab].Count; ++i)
            {
                if (_warehouseItems[(int)Tab][i] == null)
                    return i;
            }
            return -1; // fail.
        }

        public int GetEmptyWarehouseCount(eItemWarehouseTab Tab)
        {
            int nCount = 0;
            for (int i = 0; i < _warehouseItems[(int)Tab].Count; ++i)
            {
                if (_warehouseItems[(int)Tab][i] == null)
                    ++nCount;
            }
            return nCount;
        }
        // UID 기준으로..
        public JNetData_Item FindWarehouseItem(eItemWarehouseTab Tab, long UID)
        {
            for (int i = 0; i < _warehouseItems[(int)Tab].Count; ++i)
            {
                if (_warehouseItems[(int)Tab][i] != null &&
                    _warehouseItems[(int)Tab][i].ItemKey == UID)
                {
                    return _warehouseItems[(int)Tab][i];
                }
            }
            return null;
        }

        // UID 기준으로..
        public int FindWarehouseItemIndexPos(eItemWarehouseTab Tab, long UID)
        {
            for (int i = 0; i < _warehouseItems[(int)Tab].Count; ++i)
            {
                if (_warehouseItems[(int)Tab][i] != null &&
                    _warehouseItems[(int)Tab][i].ItemKey == UID)
                {
                    return i;
                }
            }
            return -1;
        }

        public void SetWarehouseItem(eItemWarehouseTab Tab, int iIndex, JNetData_Item pItem)
        {
            if (pItem != null)
            {
                pItem.SlotIndex = iIndex;
                pItem.SlotLocation = (Tab == eItemWarehouseTab.Item ? eInvenSlotLocation.C9IL_ITEM_WAREHOUSE : eInvenSlotLocation.C10IL_EQUIP_WAREHOUSE);
            }

            _warehouseItems[(int)Tab][iIndex] = pItem;
            _warehouseItemUpdate = true;

            _warehouseItemsCount[(int)Tab] = 0;
            for (int i = 0; i < _warehouseItems[(int)Tab].Count; ++i)
            {
                if (_warehouseItems[(int)Tab][i] != null)
                    _warehouseItemsCount[(int)Tab] += 1;
            }
        }

        // RET : TRUE : 저장 불가능하도록 꽉참. , FALSE : 여유 있음.
        public bool IsWarehouseFull(eItemWarehouseTab Tab, JDataInfo_Item di_item, int nCount)
        {
            if (_warehouseItemsCount[(int)Tab] >= _warehouseItems[(int)Tab].Count)
            {
                if (di_item != null &&
                    di_item.OverlapType == (int)eItemOverlapType.ID_MAX_POSSESSION)
                {
                    if (nCount > 0)
                    {
                        List<JNetData_Item> pDic = _warehouseItems[(int)Tab];
                        for (int i = 0; i < pDic.Count; i++)
                        {
                            var item = pDic[i];
                            if (item == null)
                                continue;

                            if (item.DataInfo == di_item)
                            {
                                if (di_item.OverrlapNum >= item.CurStackCount + nCount)
                                {
                                    return false;
                                }                                
                            }
                        }
                    }
                }
                return true; //full!
            }
            return false; // not-full
        }

        public bool IsEmptyWarehouseIndex(eItemWarehouseTab Tab, int nIndex)
        {
            if ((_warehouseItems[(int)Tab].Count > nIndex) &&
                (nIndex >= 0))
            {
                if (_warehouseItems[(int)Tab][nIndex] == null)
                    return true;

                return false;
            }
            return false;
        }

        public void ReleaseWarehouseAllItem()
        {
            for (int i = 0; i < (int)eItemWarehouseTab.MAX; ++i)
                ReleaseWarehouseItem((eItemWarehouseTab)i);
        }

        public void ReleaseWarehouseItem(eItemWarehouseTab Tab)
        {
            _warehouseItems[(int)Tab].Clear();
            _warehouseItemsCount[(int)Tab] = 0;
        }

        private JNetData_Item GetWarehouseItem(eItemWarehouseTab Tab, int iIndex)
        {
            if (iIndex < _warehouseItems[(int)Tab].Count)
                return _warehouseItems[(int)Tab][iIndex];
            else
                return null;
        }

        private int GetWarehouseItemCount(eItemWarehouseTab Tab)
        {
            return _warehouseItemsCount[(int)Tab];
        }

        private int GetWarehouseSlotCount(eItemWarehouseTab Tab)
        {
            return _warehouseItems[(int)Tab].Count;
        }

        private void SetWarehouseItemUpdate()
        {
            _warehouseItemUpdate = true;
        }

        private void SetWarehouseRawdata(bool bSetRawdata)
        {
            _resetWarehouseRawData = bSetRawdata;
        }

        private bool IsResetWarehouseRawdata()
        {
            return _resetWarehouseRawData;
        }
        #endregion 상점몰 창고
        #endregion Shop


        #region 인챈트
        public bool IsEnableEnfcCostItemKey(eEnchantMode EnchantMode, JNetData_Item pTargetItem, JNetData_Item pMeterItem)
        {
            if ((pTargetItem == null) || (pMeterItem == null))
                return false;

            if ((EnchantMode == eEnchantMode.ITEM_WEAPON) ||
                (EnchantMode == eEnchantMode.ITEM_ARMOR))
            {
                if (JGameDataInfoManager.IsEnableEnchantItemKey(pTargetItem.DataInfo, pMeterItem.DataInfo) == false)
                    return false;
            }
            else if (EnchantMode == eEnchantMode.ITEM_SOCKET)
            {
                if (JGameDataInfoManager.FindEnchantAttrItemLevel(pTargetItem.DataInfo, pMeterItem.DataInfo) <= 0)
                    return false;
            }
            else if (EnchantMode == eEnchantMode.ITEM_BLACKSTONE)
            {
                if (JGameDataInfoManager.IsEnableEnchantBlackStone(pTargetItem.DataInfo, pMeterItem.DataInfo) == false)
                    return false;
            }
            else if (EnchantMode == eEnchantMode.OPEN_BLACKSTONE_SLOT)
            {
                if (JGameDataInfoManager.IsEnableOpenBlackStoneSlot(pTargetItem.DataInfo, pMeterItem.DataInfo) == false)
                    return false;
            }
            else
                return false; // none..
             
            return true;
        }

        public int GetNeedforEnfcCostMoney(eEnchantMode EnchantMode, JNetData_Item pTargetItem, JNetData_Item pMeterItem)
        {
            if ((pTargetItem == null) || (pMeterItem == null) || (pTargetItem.DataInfo == null))
                return 0;

            if (pMeterItem.DataInfo == null)
                return 0;

            return 0;
        }

        public int GetNeedforEnfcCostItemKey(JNetData_Item pIteminfo)
        {
            return 0;
        }

        public JDataInfo_ItemEnchantForceBaseInfo GetEnfcBaseInfo(JNetData_Item pIteminfo)
        {
            JDataInfo_ItemEnchantForceBaseInfo pInfo = new JDataInfo_ItemEnchantForceBaseInfo();
            return pInfo;
        }

        public JDataInfo_ItemEnchantAttrBaseInfo GetItemAttrBaseInfo(int nSocket, JNetData_Item pIteminfo)
        {
            JDataInfo_ItemEnchantAttrBaseInfo pInfo = new JDataInfo_ItemEnchantAttrBaseInfo();
            pInfo.ItemKey = 0;
            pInfo.AddDamage = 0;
            pInfo.AddDefense = 0;

            if (pIteminfo.StoneSockets[nSocket] == 0)
                return pInfo;  // 자리가 아직 없음..

            List<JDataInfo_ItemEnchantAttrBaseInfo> list;
            list = JGameDataInfoManager.FindListItemEnchantAttrBaseInfo((eItemEnchantAttrType)(pIteminfo.StoneSockets[nSocket] & 0xFF));
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i].EpuipLevel >= pIteminfo.DataInfo.UseLevel)
                {
                    pInfo = list[i];
                    return pInfo;
                }
            }
            return pInfo;
        }


        #endregion 인챈트


        #region util
        public bool PlayerInputStop { get; set; }
        public bool PlayerUIInputStop { get; set; }

        public bool PlayerInputEnabled
        {
            get
            {
                if (PlayerInputStop || PlayerUIInputStop
                    || JAvatarActionScriptPCController.Instance.AvatarRenderer.GetAnimationFreeze())
                    return false;
                else
                    return true;
            }
        }

        public void SetMyAvatar(JAvatar avatar)
        {
            GameMode?.SetMyAvatar(avatar);
        }

		protected void updateCrossHair()
		{
			JAvatarActionScriptPCController avatarCon = JAvatarActionScriptPCController.Instance;
			if (null == avatarCon || !avatarCon.ActionScript.RenderOption.ShowCrossUI)
				return;

			Image imageCrossHair = JWindow_FieldMain.Instance?.SubWindow_Common.AimCenter;
			if ((null == ClientCamera) || (null == imageCrossHair) || (avatarCon.ActiveActionChart == null))
				return;

			/// 크로스헤어변경은 카메라와 액션슬롯이 있는경우 만
			// 원본 CGAMEAPP::SetdynamicACrossAir


			ePlayerAimState aimState = avatarCon.ComputeCrossHairTypeAndSetTarget();

			imageCrossHair.color =
				ePlayerAimState.TargetInRange == aimState ? Color.red :
				ePlayerAimState.TargetOutRange == aimState ? Color.yellow : Color.white;
		}

        protected void updateNetEventSyncMode()
		{
			if (!IsNetSyncEvent)
				return;

			JClientCamera camera = ClientCamera;
			if (null != camera)
			{
				camera.UpdateCamera(Time.deltaTime);
			}
		}

		protected void updateNetSnapshotMode()
		{
			JAvatar myAvatar = MyAvatar;
			if (!IsNetSyncSnapshot || null == myAvatar)
				return;

			ClientCamera.UpdateCamera(Time.deltaTime);

			var playerInput = myAvatar.PlayerInput_NetSnapshot;
			JNetData_NetSnapshotInput netInput = playerInput.GetCurrentNetInput();
			playerInput.SetCurrentNetSyncInput(netInput);

			if (JEngineBase.IsSingleMode)
			{
				myAvatar.ApplyNetSnapshotInput(netInput);
			}
			else if (IsNetSyncSnapshot)
			{
				if (EngineRoot.NetworkSnapshotModeSetting.UsingClientSidePrediction)
					myAvatar.ApplyNetSnapshotInput(netInput);

				playerInput.NetPendingInputs.Add(netInput);

				if (Time.time - _netSnapshotInputSendTimer >
					JGameClientRoot.Instance.NetworkSnapshotModeSetting.SendInterval)
				{
					_netSnapshotInputSendTimer = Time.time;
					{
						var netInputs = playerInput.NetSendingInputs.ToList();
						if (netInputs.Count > 0)
						{
							JEngineRoot.Instance.NetSendMessage(Network.JNetMessage.Make(
								2005
								, netInputs));
							playerInput.NetSendingInputIndex = playerInput.NetPendingInputs.Count;
						}
					}
				}
			}
		}

		#endregion util
		#region LoadScene



		public override async Task<bool> ChangeScene(string scene_name, Action fun_changed = null
			, Action<float> fun_progress = null, bool use_fade = false)
		{
			return await base.ChangeScene(scene_name, fun_changed, fun_progress, use_fade);
		}

		public override async Task<bool> ChangeScene<T>(Action fun_changed = null, Action<float> fun_progress = null
			, bool use_fade = false)
		{
			return await base.ChangeScene<T>(fun_changed, fun_progress, use_fade);
		}

		public override async Task<bool> ChangeScene(JScene scene, Action fun_changed = null, Action<float> fun_progress = null
			, bool use_fade = false)
		{
			return await base.ChangeScene(scene, fun_changed, fun_progress, use_fade);
		}
		//-------------
		// 이벤트
		//-------------

		// 씬로딩시 이벤트가 발생합니다.
		public override async Task<bool> OnSceneChanged_LoadAllMapDatas(JScene scene, Action<float> fun_progress)
		{
			JEventHandler.ExecuteEvent(JGameEvents.OnMapLoadStart);
			LoadingState.LoadingRate = 2f;

			GoStartGame();

			JLogger.Write("{0} . {1}\n", -1, "Loading", "end");
			JEventHandler.ExecuteEvent(JGameEvents.OnMapLoadComplete);

			return await Task.FromResult<bool>(true);
		}

        public void GoStartGame()
		{
		}

		public void OnSceneLoaded(Scene scene, LoadSceneMode arg1)
		{
			OnTerrainLoaded(scene);
		}

		public void OnSceneUnloaded(Scene scene)
		{
			OnTerrainUnloaded(scene);
		}
        #endregion LoadScene

		#region Terrain
		public const string MESH_TERRAIN_NAME = "Mesh Terrains";
		public const string IMPOSTOR_TERRAIN_NAME = "Impostor";
		public const string MESH_TERRAIN_LODGROUP_NAME = "LOD Mesh";

		private Terrain[] _allTerrains;
		private MeshRenderer[] _allTerrainMeshRenderers = new MeshRenderer[0];
		private Bounds _worldSpaceBounds;

		private void updateTerrains()
		{
			Camera camera = ClientCamera?.UnityCamera;
			if (null == camera)
				return;

			GeometryUtility.CalculateFrustumPlanes(camera, mCameraCullingPlanes);

			if (_allTerrains != null)
			{
				for (int i = 0; i < _allTerrains.Length; ++i)
				{
					Terrain terrain = _allTerrains[i];
					if (null == terrain)
						continue;

					_worldSpaceBounds = terrain.terrainData.bounds;
					_worldSpaceBounds.center += terrain.transform.position;
					bool visible = GeometryUtility.TestPlanesAABB(mCameraCullingPlanes, _worldSpaceBounds);
					terrain.drawHeightmap = visible;
					terrain.drawTreesAndFoliage = visible;
				}
			}

			if (_allTerrainMeshRenderers != null)
			{
				for (int i = 0; i < _allTerrainMeshRenderers.Length; ++i)
				{
					MeshRenderer meshRenderer = _allTerrainMeshRenderers[i];
					if (null == meshRenderer)
						continue;

					bool visible = GeometryUtility.TestPlanesAABB(mCameraCullingPlanes, meshRenderer.bounds);
					meshRenderer.enabled = visible;
				}
			}
		}

		private bool isSingleMeshTerrain(GameObject go)
		{
			return go.name.StartsWith(MESH_TERRAIN_NAME)
				|| (go.name.StartsWith(IMPOSTOR_TERRAIN_NAME) && null == go.GetComponent<LODGroup>());
		}

		private bool isMeshLODTerrain(GameObject go)
		{
			return go.name.StartsWith(MESH_TERRAIN_LODGROUP_NAME)
				|| (go.name.StartsWith(IMPOSTOR_TERRAIN_NAME) && null != go.GetComponent<LODGroup>());
		}

		public void OnTerrainLoaded(Scene scene)
		{
			_allTerrains = Terrain.activeTerrains;

			List<MeshRenderer> meshRenderers = new List<MeshRenderer>();
			GameObject[] rootObjects = scene.GetRootGameObjects();
			for (int i = 0; i < rootObjects.Length; ++i)
			{
				GameObject rootObject = rootObjects[i];
				if (isSingleMeshTerrain(rootObject))
				{
					MeshRenderer meshRenderer = rootObject.GetComponent<MeshRenderer>();
					if (null != meshRenderer && !meshRenderers.Contains(meshRenderer) && !_allTerrainMeshRenderers.Contains(meshRenderer))
						meshRenderers.Add(meshRenderer);
				}
				else if (isMeshLODTerrain(rootObject))
				{
					LODGroup lodGroup = rootObject.GetComponent<LODGroup>();
					LOD[] lods = lodGroup.GetLODs();
					for (int j = 0; j < lods.Length; ++j)
					{
						foreach (Renderer renderer in lods[j].renderers)
						{
							if (null == renderer)
								continue;

							MeshRenderer meshRenderer = renderer as MeshRenderer;
							if (meshRenderer != null && !meshRenderers.Contains(meshRenderer))
								meshRenderers.Add(meshRenderer);
						}
					}
				}
			}

			_allTerrainMeshRenderers = _allTerrainMeshRenderers.Concat(meshRenderers).ToArray();
		}

		public void OnTerrainUnloaded(Scene scene)
		{
			_allTerrains = Terrain.activeTerrains;
			_allTerrainMeshRenderers = _allTerrainMeshRenderers.Where(x => x != null).ToArray();
		}
		#endregion Terrain
    }
}
