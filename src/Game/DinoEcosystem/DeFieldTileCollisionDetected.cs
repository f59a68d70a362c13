/*
 * Kills any animal field unit that collides with this object when the land type taken from the
 * parent tile is water. Other units and land types are ignored.
 */
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
	public class DeFieldTileCollisionDetected : MonoBehaviour
	{
		private eLandType _landType;

		// ------------------------------------------------------------

		public void Init(DeFieldTile parent)
		{
			// The land type is copied once, so a later change to the parent's LandType is not seen
			// here.
			_landType = parent.LandType;
		}


		// ------------------------------------------------------------


		public void OnCollisionEnter(Collision collision)
		{
			if (eLandType.Water == _landType)
			{
				var unit = collision.gameObject.GetComponent<DeFieldUnit>();

				var fieldUnitType = (null != unit) ? unit.FieldUnitType : eFieldUnitType.Max;
				switch (fieldUnitType)
				{
					case eFieldUnitType.Animal:
						unit.SetDead();
						break;
				}
			}
		}
	}
}
