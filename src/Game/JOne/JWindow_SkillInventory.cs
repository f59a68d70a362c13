/*
 * Skill inventory window that shows the skill tree for one weapon type and keeps three scroll
 * views and three scrollbars in step. On enable it takes the current weapon type, activates only
 * that type's tree root, fills each skill slot from the skill inventory by its SkillGuid, and
 * shows skill points as current/max. The weapon dropdown repeats that fill for the chosen type.
 * The list dropdown switches which Viewport child each of the three scroll views shows. Awake sets
 * Instance and runs BasicSetting, so all three TreeScrollView entries must be assigned by then.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Zensator.Game.JOne
{
	public class JWindow_SkillInventory : JWindow_base
	{
		public enum eTab
		{
			MainSkill = 0,
			Max,
		}

		public enum eTree
		{
			Icon,
			ConnectLine,
			SubjectLine,
			Max,
		}

		public enum eTreeContents
		{
			Icon,
			ConnectLine,
			SubjectLine,
			Max,
		}

		public static JWindow_SkillInventory Instance;
		
		public NBaseSetting				BaseSetting = new NBaseSetting();
		/// <summary>
		/// Indexed by (int)eWeaponType. Entries with a null Root are skipped when switching, but
		/// the selected entry needs a Root.
		/// </summary>
		public NSubWindowSkillTree[]	SubWindowSkillTrees = new NSubWindowSkillTree[50];

		public GameObject[]				ContentLine_ScrollBar = new GameObject[3];
		public GameObject[]				TreeScrollView = new GameObject[3];

		private eWeaponType				_selectedWeaponType;

		public override void Awake()
		{
			base.Awake();

			Instance = this;
			BasicSetting();
		}

		public void OnEnable()
		{
			_selectedWeaponType = JGameInstance.ClientInstance.MyItemInventory.CurrentWeaponType;
			openSkillTreeSubWindow(_selectedWeaponType);

			JNetData_Avatar netAvatar = JGameInstance.ClientInstance.MyAvatar.NetData;
			// With 3 points and a maximum of 10, this shows 3/10.
			BaseSetting.Text_SkillPoint.text = string.Format("{0}/{1}", netAvatar.SkillPoint, netAvatar.SkillMaxPoint);
		}
		

		public override void OnDisable()
		{
		}

		private NSubWindowSkillTree getSkillTreeSubWindow(eWeaponType weaponType)
		{
			var subWindow = SubWindowSkillTrees[(int)weaponType];
			// SkillSlots is filled on first use, including inactive children, and reused
			// afterwards. It is not serialized.
			if (null == subWindow.SkillSlots)
			{
				Transform treeRoot = subWindow.Root.transform;
				subWindow.SkillSlots = treeRoot.GetComponentsInChildren<JListItem_SkillSlot>(true);
			}

			return subWindow;
		}

		private void openSkillTreeSubWindow(eWeaponType weaponType)
		{
			JNetData_SkillInventory netSkill = JNetDataCenter.ClientInstance.NetSkillInventory;
			var skillTreeSubWindow = getSkillTreeSubWindow(weaponType);

			for (int i = 0; i < SubWindowSkillTrees.Length; i++)
			{
				if(null != SubWindowSkillTrees[i].Root)
				{
					SubWindowSkillTrees[i].Root.SetActive(i == (int)weaponType);
				}
			}

			foreach (JListItem_SkillSlot skillSlot in skillTreeSubWindow.SkillSlots)
			{
				// SkillGuid is cast to int for the lookup, and each slot gets whatever
				// FindSkillByKey returns. A null result shows the slot's empty look.
				JNetData_Skill netSkillData = netSkill.FindSkillByKey((int)skillSlot.SkillGuid);
				skillSlot.SetData(netSkillData, false);
			}
		}

		public void BasicSetting()
		{
			//default Weapon List
			for (int num_WeaponList = 0; num_WeaponList < 3; num_WeaponList++)
			{
				// Each scroll view needs a child named Viewport. All of its children are hidden,
				// then child 0 is shown and set as the ScrollRect content.
				GameObject viewPort = TreeScrollView[num_WeaponList].transform.Find("Viewport").gameObject;

				//게임 오브젝트 끄기
				for (int i = 0; i < viewPort.transform.childCount; i++)
				{
					viewPort.transform.GetChild(i).gameObject.SetActive(false);
				}

				//초기화 무기 스킬 리스트는 검
				viewPort.transform.GetChild(0).gameObject.SetActive(true);

				//Scroll 바에 무기 스킬 리스트 셋팅

				TreeScrollView[num_WeaponList].GetComponent<ScrollRect>().content = viewPort.transform.GetChild(0).gameObject.GetOrAddComponent<RectTransform>(false);
			}

			//Mouse 스크롤바 초기화
			ContentLine_ScrollBar[(int)eTab.MainSkill].GetComponent<Scrollbar>().value = 1;
			// Sets the main scrollbar to 1 and copies that value to the other two. eTab.MainSkill
			// is 0, and the eTreeContents indices 1 and 2 address the other bars.
			float value = ContentLine_ScrollBar[(int)eTab.MainSkill].GetComponent<Scrollbar>().value;

			ContentLine_ScrollBar[(int)eTreeContents.ConnectLine].GetComponent<Scrollbar>().value = value;
			ContentLine_ScrollBar[(int)eTreeContents.SubjectLine].GetComponent<Scrollbar>().value = value;
		}

		public void UnityOfBarValue()
		{
			// Copies the main bar's value to bars 1 and 2 through the eTree indices, which have
			// the same values as eTreeContents.
			float mainSkillBar_Value = ContentLine_ScrollBar[(int)eTab.MainSkill].GetComponent<Scrollbar>().value;

			ContentLine_ScrollBar[(int)eTree.ConnectLine].GetComponent<Scrollbar>().value = mainSkillBar_Value;
			ContentLine_ScrollBar[(int)eTree.SubjectLine].GetComponent<Scrollbar>().value = mainSkillBar_Value;
		}

		public void ChangeListContent(GameObject goDropDown )
		{
			if (null == goDropDown)
			{
				return;
			}

			// The dropdown value is used as the Viewport child index, so it must stay below every
			// Viewport's child count.
			int selectNum = goDropDown.GetComponent<Dropdown>().value;
			// 에러 체크
			foreach (GameObject scrollview in TreeScrollView)
			{
				// If any scroll view reference is null, the switch stops before any view changes.
				if (null == scrollview)
				{
					return;
				}
			}

			int cou = 0;
			for (int i = 0; i < 3; i++)
			{
				cou = cou + 1;
				GameObject viewPort = TreeScrollView[i].transform.Find("Viewport").gameObject;

				//몽땅 끄기
				for (int j = 0; j < viewPort.transform.childCount; j++)
				{
					viewPort.transform.GetChild(j).gameObject.SetActive(false);
				}

				//선택 된 활성화
				viewPort.transform.GetChild(selectNum).gameObject.SetActive(true);

				//Scrollbar 에 선택 된 스킬 리스트 셋팅
				TreeScrollView[i].GetComponent<ScrollRect>().content = viewPort.transform.GetChild(selectNum).gameObject.GetOrAddComponent<RectTransform>(false);
			}
			return;
		}
		

		public void OnDropdownWeaponType()
		{

			// The dropdown's option order must follow the eWeaponType values, because the index is
			// cast directly.
			_selectedWeaponType = (eWeaponType)BaseSetting.Dropdown_ItemType.value;
			openSkillTreeSubWindow(_selectedWeaponType);
		}

		public void OnClick_Guide()
		{
			
		}
		[Serializable]
		public class NBaseSetting
		{
			public Dropdown	Dropdown_ItemType;
			public Text		Text_SkillPoint;
		}
		[Serializable]
		public class NSubWindowSkillTree
		{
			public GameObject Root;

			[NonSerialized]
			public JListItem_SkillSlot[] SkillSlots;
		}
	}
}
