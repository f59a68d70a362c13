/*
 * UI handlers for the construction role: building every tile through the network client, entering
 * staffing mode, and starting a housing plan of a chosen size. Each handler acts on
 * DcSimUser.Instance, the user awoken last.
 */
using UnityEngine;

namespace Zensator.Game.DreamCity
{
    public class DcWindow_SimUserConstruction : DcWindow_base
    {
        [System.Serializable]
        public class NSetting
        {
        };
        public NSetting Setting = new NSetting();

        private DcPlanTileGroup NowTileGroup;

        public override void Awake()
        {
            base.Awake();
        }


        public void OnClick_ConstructAll()
        {
            DcNetClient.ConstructAllTiles();
        }

        public void OnClick_Staffing()
        {
            DcSimUser.Instance.ChangeMode(DcSimUser.eSimUserMode.Staffing);
        }

        public void OnClick_HouseBuild(int size)
        {
            // The budget is set before the call because the new group copies DefaultAreaBudget
            // when it is created.
            DcBase.DefaultAreaBudget = 100.0f;
            // Stored here, but nothing in this class reads it afterwards.
            NowTileGroup = DcSimUser.Instance.NewPlanTileGroup_Building(eTileLayer.Area, eTileAreaType.Housing, "", size);
        }
    }
}
