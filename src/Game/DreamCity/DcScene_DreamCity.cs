/*
 * Game scene for the city. It turns the main window on and off with the scene. It keeps its own
 * list of pawns behind the engine's pawn API, adding each pawn at most once and optionally
 * destroying pawns as they are removed or cleared.
 */
using System;
using System.Collections.Generic;
using Zensator;

namespace Zensator.Game.DreamCity
{
    // Token: 0x02000038 RID: 56
    public class DcScene_DreamCity : JGameScene
    {
        /// <summary>
        /// Inspector-set references; DreamCity and CameraController are read straight from them.
        /// </summary>
        public NSetting Setting = new NSetting();
        protected DcSimUser _activeSimUser;

        // The city plays with sim users, not pawns: the list only holds what the engine adds.
        private List<JPawn> _pawns = new List<JPawn>();
        /// <summary>
        /// Exposed only as an enumerable, so callers can't change the list directly.
        /// </summary>
        public override IEnumerable<JPawn> Pawns => _pawns;

        public DcDreamCity DreamCity
        {
            get
            {
                return this.Setting.DreamCity;
            }
        }
        public DcCameraController CameraController
        {
            get
            {
                return this.Setting.CameraController;
            }
        }
        // Token: 0x06000187 RID: 391 RVA: 0x0000216A File Offset: 0x0000036A
        public override void OnEnable()
        {
            base.OnEnable();
            this.Setting.Window_Main.SetActive(true);
        }

        // Token: 0x06000188 RID: 392 RVA: 0x00002183 File Offset: 0x00000383
        public override void OnDisable()
        {
            this.Setting.Window_Main.SetActive(false);
            base.OnDisable();
        }

        public override bool AddPawn(JPawn pawn, bool netSync = false)
        {
            // A pawn that ContainsPawn reports present is not added again, and false signals the
            // duplicate.
            if (ContainsPawn(pawn))
            {
                return false;
            }
            _pawns.Add(pawn);

            return true;
        }

        public override bool RemovePawn(JPawn pawn, bool netSync = false, bool destroy = false)
        {
            // List.Remove returns false for a pawn not in the list. In that case nothing is
            // destroyed, even with destroy set.
            if (false == _pawns.Remove(pawn))
            {
                return false;
            }
            if (destroy)
            {
                pawn.Destroy();
            }

            return true;
        }

        public override void ClearPawns(bool destroy = false)
        {
            if (destroy)
            {
                // Pawns are destroyed before the list is cleared, while they can still be reached.
                foreach (var pawn in _pawns)
                {
                    pawn.Destroy();
                }
            }
            _pawns.Clear();
        }

        [Serializable]
        public class NSetting
        {
            // Token: 0x0400016D RID: 365
            public DcWindow_Main Window_Main;

            // Token: 0x0400016E RID: 366
            public DcCameraController CameraController;

            // Token: 0x0400016F RID: 367
            public DcDreamCity DreamCity;
        }
    }

}
