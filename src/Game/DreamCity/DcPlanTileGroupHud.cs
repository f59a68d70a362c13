/*
 * Shows a plan tile group's name and construction progress. Initialize stores the group, empties
 * the fill image and sets the title from the group's layer and area type. SetProgress then writes
 * the fill amount directly.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Zensator.Game.DreamCity
{
    /// <summary>
    /// tile group hud
    /// </summary>
    public class DcPlanTileGroupHud : DcBaseObject
    {
        public Text Title;
        public Image Progress;

        DcPlanTileGroup _planTileGroup;

        internal void Initialize(DcPlanTileGroup planTileGroup)
        {
            _planTileGroup = planTileGroup;

			Progress.fillAmount = 0;
			Title.text = DcBase.ToString(planTileGroup.TileLayer, planTileGroup.TileAreaType);
        }

        internal void SetProgress(float value)
        {
            Progress.fillAmount = value;
        }
    }
}
