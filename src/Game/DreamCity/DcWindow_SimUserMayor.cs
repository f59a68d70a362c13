/*
 * UI handlers for the mayor role that start road or building plan groups through
 * DcSimUser.Instance and cancel the building started last. The building handler casts its integer
 * argument straight to eTileAreaType and always uses a 2×2 footprint. Cancelling deletes that
 * group by its ID and hides the cancel button.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Zensator.Game.DreamCity
{
    public class DcWindow_SimUserMayor : DcWindow_base
    {
        [System.Serializable]
        public class NSetting
        {
            /// <summary>
            /// Inspector references; of these, only Construct_Cancle is used in this class.
            /// </summary>
            public GameObject Construct_Area;
            public Button Construct_Road;
            public Button Construct_House;
            public Button Construct_Factory;
            public Button Construct_Nature;
            public Button Construct_Construct;
            public Button Construct_Cancle;
        };
        public NSetting Setting = new NSetting();


        private DcPlanTileGroup NowTileGroup;
        
        public override void Awake()
        {
            base.Awake();

        }
        public void OnClick_TestRoad()
        {
            // The road group is not stored, so Cancel cannot reach it.
            DcSimUser.Instance.NewPlanTileGroup_Road(eTileLayer.Area, eTileAreaType.Road, "Road1");
        }
        public void OnClick_Building(int type)
        {
            DcBase.DefaultAreaBudget = 100.0f;
            // The budget is set first because the group copies DefaultAreaBudget when created; the
            // group is kept so Cancel can delete it.
            NowTileGroup = DcSimUser.Instance.NewPlanTileGroup_Building(eTileLayer.Area, (eTileAreaType)type,"", 2);       
        }
        public void OnClick_TestWire()
        {
        }
        public void OnClick_TestWaterway()
        {
        }
        public void OnToggle_Waterway()
        {

        }

        public void OnClick_Cancle()
        {
            // Removes the group through the background by ID, then clears the reference.
            DcSimUser.Instance.DeletePlanTileGroup(NowTileGroup.PlanTileGroupId);
            NowTileGroup = null;

            Setting.Construct_Cancle.gameObject.SetActive(false);

        }
    }
}
