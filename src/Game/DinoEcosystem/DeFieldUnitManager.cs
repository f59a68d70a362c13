/*
 * Keeps field units under a child transform created in Awake, destroys a unit's GameObject on
 * request and looks units up by network field-unit ID. Awake must have run before FindFieldUnit.
 */
using System.Linq;
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
    public class DeFieldUnitManager : DeBaseObject
    {
        Transform _simCharacterRoot;

        public void Awake()
        {
            _simCharacterRoot = JUtil.CreateGameObject("SimCharacterRoot", transform).transform;
        }
        public void RemoveFieldUnit(DeFieldUnit fieldUnit)
        {
            GameObject.Destroy(fieldUnit.gameObject);
        }

        public DeFieldUnit FindFieldUnit(long fieldUnitId)
        {
            // Returns the first unit under the root whose FieldUnitID matches, or null when none
            // does; each call is a linear scan.
            return _simCharacterRoot.GetChildComponents<DeFieldUnit>().FirstOrDefault(fu => fu.FieldUnitID == fieldUnitId);
        }
    }
}
