/*
 * Game scene for the dino world that owns the list of pawns and links the world object with its
 * main window through the serialized Setting. Pawns are added without duplicates and can
 * optionally be destroyed when removed or cleared. Enabling the scene starts the in-game music and
 * shows the main window, and disabling it hides the window again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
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

		private List<JPawn>			_pawns			  = new List<JPawn>();
		public override IEnumerable<JPawn> Pawns	  { get { return _pawns; } }

		public override bool AddPawn( JPawn pawn, bool netSync = false )
		{
			// Rejects a pawn that is already present, so each pawn is held at most once.
			if( ContainsPawn( pawn ) )
				return false;

			_pawns.Add( pawn );
			return true;
		}

		public override bool RemovePawn( JPawn pawn, bool netSync = false, bool destroy = false )
		{
			// A pawn not in the list is left alone, even when destroy is true.
			if( false == _pawns.Remove( pawn ) )
				return false;

			if( destroy )
				pawn.Destroy();

			return true;
		}

		public override void ClearPawns( bool destroy = false )
		{
			if( destroy )
				_pawns.ForEach( pawn => pawn.Destroy() );

			_pawns.Clear();
		}

		public override void OnEnable()
		{
			// Music starts before base.OnEnable runs and the window is shown only after it, while
			// OnDisable reverses this order for the window.
			JSoundManager.Instance.PlayBGMASync( "InGameBGM.wav", true, false );

			base.OnEnable();

			this.Setting.Window_Main.SetActive( true );
		}

		public override void OnDisable()
		{
			this.Setting.Window_Main.SetActive( false );

			base.OnDisable();
		}
	}
}
