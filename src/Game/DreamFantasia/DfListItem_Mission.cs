/*
 * Builds quest list entries from quest definitions. Each entry looks up the player's matching
 * server quest, and its state decides which state root is visible and whether the reward buttons
 * appear. Rewards are claimed through JQuestSystem.QuestClearReward, and any text it returns is
 * shown in an OK message box. DfListItem_MissionBak is a smaller variant with a description and a
 * single complete button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DreamFantasia
{
	public class DfListItem_Mission : JListItem_base
	{
		public GameObject[] States = new GameObject[4];
		[Header("Ready")]
		public Text Title;
		public Text Description;
		public Image ProgressBar;
		public Text ProgressText;
		public Image RewardIcon;
		public Text RewardIconCount;

		[Header("Clear")]
		public GameObject ReceiveButton;
		public GameObject CompleteButton;

		private JNetData_Quest _netdata;

		public void Initialize(JDataInfo_Quest diQuest)
		{
			_netdata = JNetDataCenter.ClientInstance.FindQuest(diQuest.QuestKey);
			// A quest with no server record is treated as Ready.
			var state = _netdata != null ? _netdata.State : eQuestState.Ready;

			// Only the root whose index equals the state's integer value stays active, so States
			// must be ordered like eQuestState.
			for (int i = 0; i < States.Length; ++i)
			{
				var root = States[i];
				root.SetActive(i == (int)state);
			}

			Title.text = diQuest.Title;
			Description.text = diQuest.Desc;

			// Progress is all or nothing: below QuestClear the bar is empty and reads "0%", and at
			// QuestClear or later it is full and reads "100%".
			var percent = (int)state >= (int)eQuestState.QuestClear ? 1f : 0f;
			ProgressBar.fillAmount = percent;
			ProgressText.text = $"{percent * 100f:0}%";

			ReceiveButton.SetActive((int)state >= (int)eQuestState.QuestClear);
			CompleteButton.SetActive((int)state >= (int)eQuestState.QuestClear);
		}

		public async void OnClick_Receive()
		{
			// Only a quest exactly in QuestClear can be claimed; states ordered after it return
			// here without a request.
			if (_netdata.State != eQuestState.QuestClear)
				return;

			Debug.Log("OnClick_Receive");
			var msg = await JQuestSystem.Instance.QuestClearReward(_netdata);
			if (!msg.IsEmpty())
			{
				JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, msg);
			}

			// The buttons are hidden after the request whatever message came back.
			ReceiveButton.SetActive(false);
			CompleteButton.SetActive(false);
		}

		public async void OnClick_Complete()
		{
			if (_netdata.State != eQuestState.QuestClear)
				return;

			var msg = await JQuestSystem.Instance.QuestClearReward(_netdata);
			if (!msg.IsEmpty())
			{
				JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, msg);
			}
		}
	}

	public class DfListItem_MissionBak : JListItem_base
	{
		public Text Description;
		public GameObject CompleteButton;

		private JNetData_Quest _netdata;

		public void Initialize(JDataInfo_Quest diQuest)
		{
			_netdata = JNetDataCenter.ClientInstance.FindQuest(diQuest.QuestKey);

			Description.text = diQuest.Title;

			// The button appears only for a quest that has a server record and whose state is at
			// or past QuestClear.
			CompleteButton.SetActive(_netdata != null && _netdata.State >= eQuestState.QuestClear);
		}

		public void OnClick_ListItem()
		{
		}

		public async void OnClick_Complete()
		{
			if (_netdata.State != eQuestState.QuestClear)
				return;

			var msg = await JQuestSystem.Instance.QuestClearReward(_netdata);
			if (!msg.IsEmpty())
			{
				JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, msg);
			}

			CompleteButton.SetActive(false);
		}
	}
}
