/*
 * List item for game menu search results that holds hover and selection objects, an icon image and
 * a key number text; its Awake only runs the base Awake.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
	public class JListItem_GameMenuSearchResult : JListItem_base
	{
        [Serializable]
		public class NSubWindow_Base
		{
			public Text		ChildName;
			public string	SpriteName;
		}

		//
		[HideInInspector] public GameObject		Connect_Window;	//JWindow_GameMenu
		public GameObject						MouseOn;		// if hover -> on			
		public GameObject						Select;			// if select -> on
		public Image							IconImage;
		public Text								KeyNumb;		// KeyNumb


		public override void Awake()
		{
			base.Awake();
		}
	}
}
