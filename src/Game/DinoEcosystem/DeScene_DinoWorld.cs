using System;
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
	/// <summary>
	/// Scene for the dinosaur world: starts the in-game music and shows the main world window for
	/// as long as the scene is enabled.
	/// </summary>
	public class DeScene_DinoWorld : JGameScene
	{
		[Serializable]
		public class NSetting
		{
			public DeWindow_DinoWorld			Window_Main;
			public DeDinoWorld					DinoWorld;
		}

		public NSetting				Setting    		  = new NSetting();
		public DeDinoWorld			DinoWorld		  { get { return this.Setting.DinoWorld; } }
		public DeWindow_DinoWorld	Window_DinoWorld  { get { return this.Setting.Window_Main; } }

		public override void OnEnable()
		{
			// Music is requested before the base enable runs and is not awaited, so the scene does
			// not wait for the track to load.
			JSoundManager.Instance.PlayBGMASync( "InGameBGM.wav", true, false );

			base.OnEnable();

			this.Setting.Window_Main.SetActive( true );
		}

		public override void OnDisable()
		{
			// The window is hidden before the base disable runs, which mirrors the order used on
			// enable.
			this.Setting.Window_Main.SetActive( false );

			base.OnDisable();
		}
	}
}
