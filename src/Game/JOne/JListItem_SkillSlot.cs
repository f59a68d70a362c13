/*
 * Skill tree slot whose drag permission depends on its icon state and on the skill looked up by
 * SkillGuid. SetData keeps the base's element, then shows Image_ActiveIcon only when there is no
 * skill data. StartDrag treats that visible icon as the empty case and refuses the drag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Zensator.Game.JOne
{
	public class JListItem_SkillSlot : JListItem_InvenSlot
	{
		public string	View_SkillName;
		public long		SkillGuid;
		public Text		Text_Name;
		public Text		Text_Level;
		public Text		Text_Description;
		public Image	Image_Icon;
		public Image	Image_ActiveIcon;

		public JNetData_Skill	NetData
		{
			get
			{
				return _netdata_value as JNetData_Skill;
			}
		}

		internal override void SetData(JNetData_InvenSlotElement netdata, bool updateNetData)
		{
			base.SetData(netdata, updateNetData);

			var netData = NetData;
			if (null != netData)
			{
				Image_Icon.gameObject.SetActive(true);
				Image_ActiveIcon.gameObject.SetActive(false);
			}
			else
			{
				Image_Icon.gameObject.SetActive(true);
				Image_ActiveIcon.gameObject.SetActive(true);
			}
		}

		internal override bool StartDrag()
		{
			//비어 있는 호박 처리
			if (Image_ActiveIcon.gameObject.activeSelf)
			{
				return false;
			}

			// After the empty check, dragging is refused for passive skills and for skills whose
			// SlotEnable is false.
			var skill = JNetDataCenter.ClientInstance.NetSkillInventory.FindSkillByKey((int)SkillGuid);

			//패시브일경우 처리 안한다.
			// 잠기지 않은 스킬이 아님
			if (eSkillType.Passive == skill.eSkillType ||
				!skill.SlotEnable)
			{
				return false;
			}

			return true;
		}
	}
}
