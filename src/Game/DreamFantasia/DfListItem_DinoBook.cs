/*
 * Lists one creature from avatar data with its icon and display name; clicking it passes the entry
 * to the open DfWindow_DinoBook, which then shows that creature's description.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DreamFantasia
{
	public class DfListItem_DinoBook : JListItem_base
	{
		public Image Picture;
		public Text DisplayName;

		private JDataInfo_Avatar _dataInfo;
		public JDataInfo_Avatar DataInfo { get { return _dataInfo; } }

		public async void Initialize(JDataInfo_Avatar dino)
		{
			Picture.sprite = await JAssetManager.LoadAsync<Sprite>(dino.Icon);
			DisplayName.text = dino.DisplayName;
			_dataInfo = dino;
		}

		public void OnClick_ListItem()
		{
			DfWindow_DinoBook.Instance.SelectDinoBook(this);
		}
	}
}
