/*
 * Keeps live field units grouped by Key, updates them every frame, and removes them one frame
 * late. Units are queued for removal by Remove, by RemoveAll, or by returning false from
 * FieldUpdate. The next Update takes the queued units out of their group and calls Destroy on each
 * before updating the rest. Add and Remove raise OnAddGameObject and OnRemoveGameObject.
 * FindInTargetRange searches the groups for the nearest live unit on the target's floor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
    public class DeGameObjectManager : MonoBehaviour
    {
        static public DeGameObjectManager Instance;

        /// <summary>
        /// Maps a key to the units of that key; a group's list stays in the dictionary even after
        /// it empties.
        /// </summary>
        private Dictionary<int, List<DeFieldUnit>> _updateObjects = new Dictionary<int, List<DeFieldUnit>>();
        public Dictionary<int, List<DeFieldUnit>> UpdateObjects { get { return _updateObjects; } }

        /// <summary>
        /// Units waiting for removal, grouped the same way and flushed at the start of the next
        /// Update.
        /// </summary>
        private Dictionary<int, List<DeFieldUnit>> _removeObjects = new Dictionary<int, List<DeFieldUnit>>();

        public void Awake()
        {
            Instance = this;
        }

        public void Update()
        {
            foreach(var iter in _removeObjects)
            {
                List<DeFieldUnit> lstDel = null;
                // Queued units whose Key has no group are not destroyed; their list is simply
                // dropped by the Clear below.
                if(_updateObjects.TryGetValue(iter.Key, out lstDel))
                {
                    var lstRemove = iter.Value;

                    for (int i = lstRemove.Count - 1; i >= 0; --i)
                    {
                        lstDel.Remove(lstRemove[i]);
                        lstRemove[i].Destroy();
                    }

                    lstRemove.Clear();
                }
            }

            _removeObjects.Clear();

            foreach(var iter in _updateObjects)
            {
                var lstFieldUnit = iter.Value;
                foreach(var fieldUnit in lstFieldUnit)
                {
                    // A false return queues the unit; it stays in its group until the next Update
                    // flushes the queue.
                    if(false == fieldUnit.FieldUpdate(DeRoot.DeltaTime))
                    {
                        List<DeFieldUnit> lstRemove;
                        if(_removeObjects.TryGetValue(iter.Key, out lstRemove))
                        {
                            lstRemove.Add(fieldUnit);
                        }
                        else
                        {
                            lstRemove = new List<DeFieldUnit> { fieldUnit };
                            _removeObjects.Add(iter.Key, lstRemove);
                        }
                    }
                }
            }
        }

        public void Add(DeFieldUnit fieldUnit)
        {
            if (null == fieldUnit) return;

            List<DeFieldUnit> lstObject;
            if(_updateObjects.TryGetValue(fieldUnit.Key, out lstObject))
            {
                lstObject.Add(fieldUnit);
            }
            else
            {
                lstObject = new List<DeFieldUnit> { fieldUnit };
                _updateObjects.Add(fieldUnit.Key, lstObject);
            }

            // The event is raised after the unit is in its group, so handlers can already find it.
            JEventHandler.ExecuteEvent("OnAddGameObject", fieldUnit);
        }

        public void Remove(DeFieldUnit fieldUnit)
        {
            if (null == fieldUnit) return;

            List<DeFieldUnit> lstObject;
            if (_removeObjects.TryGetValue(fieldUnit.Key, out lstObject))
            {
                lstObject.Add(fieldUnit);
            }
            else
            {
                lstObject = new List<DeFieldUnit> { fieldUnit };
                _removeObjects.Add(fieldUnit.Key, lstObject);
            }

            // The unit stays in its group and keeps updating until the next Update, even though
            // OnRemoveGameObject has already fired.
            JEventHandler.ExecuteEvent("OnRemoveGameObject", fieldUnit);
        }

        public void RemoveAll()
        {
            // Only queues every unit; the actual removal and the Destroy calls happen in the next
            // Update.
            foreach(var iter in _updateObjects)
            {
                List<DeFieldUnit> lstRemove;
                if (false == _removeObjects.TryGetValue(iter.Key, out lstRemove))
                {
                    _removeObjects.Add(iter.Key, lstRemove = new List<DeFieldUnit>());
                }

                foreach(var iter2 in iter.Value)
                {
                    lstRemove.Add(iter2);
                }
            }
        }

        public DeFieldUnit FindInTargetRange(DeFieldUnit target, float searchSqrRange = float.MaxValue)
        {
            int [] arrKeys = target.InteractionKeys;
            DeFieldUnit closestTarget = null;
            // searchSqrRange is a squared distance: 25 limits the search to 5 units, and the
            // default leaves it unbounded.
            float fClosestSqrDist = searchSqrRange;

            foreach (var key in arrKeys)
            {
                List<DeFieldUnit> lstObject;
                if (true == _updateObjects.TryGetValue(key, out lstObject))
                {
                    if(null == lstObject || 0 == lstObject.Count)
                    {
                        continue;
                    }

                    foreach (var field in lstObject)
                    {
                        if (false == field.Live)
                            continue;

                        if (field.Floor != target.Floor)
                            continue;

                        float fSqrDist = (field.Position - target.Position).sqrMagnitude;
                        // With <=, a later unit at exactly the same distance replaces the earlier
                        // one.
                        if (fSqrDist <= fClosestSqrDist)
                        {
                            fClosestSqrDist = fSqrDist;
                            closestTarget = field;
                        }
                    }
                }
            }

            return closestTarget;
        }
    }
}
