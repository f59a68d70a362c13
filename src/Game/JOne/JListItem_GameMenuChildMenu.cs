using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
    /// <summary>
    /// Menu entry for a child menu; the hover and select objects are switched on by whoever handles
    /// those events.
    /// </summary>
    public class JListItem_GameMenuChildMenu : JListItem_base
    {
        [Serializable]
		public class NSubWindow_Base
        {
            public Text		ChildName;			// Text component 	for item name.
			public string	SpriteName;
        }

		//
		[HideInInspector] public GameObject		Connect_Window;	//JWindow_GameMenu
		public GameObject						MouseOn;		// if hover -> on			
		public GameObject						Select;			// if select -> on
		public Image							IconImage;
		public Text								KeyNumb;			// KeyNumb

		//
		public override void Awake()
        {
            base.Awake();
		}
	} //__class end
} //__namespace end
