/*
 * A row in the dinosaur book list. Initialize waits for the icon sprite to load, then fills the
 * name and keeps the data entry. A click passes the row to
 * DaWindow_DinoBook.Instance.SelectDinoBook, which reads DataInfo to show that dinosaur's
 * description.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    public class DaListItem_DinoBook : JListItem_base
    {
        public Image Picture;
        public Text DisplayName;

        JDataInfo_Avatar _dataInfo;

        public JDataInfo_Avatar DataInfo { get { return _dataInfo; } }

        public async void Initialize(JDataInfo_Avatar dino)
        {
            Picture.sprite = await JAssetManager.LoadAsync<Sprite>(dino.Icon);
            DisplayName.text = dino.DisplayName;
            _dataInfo = dino;           
        }

        public void OnClick_ListItem()
        {
            DaWindow_DinoBook.Instance.SelectDinoBook(this);
        }
    }
}
