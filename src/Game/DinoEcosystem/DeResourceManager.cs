/*
 * Tracks the player's energy and the plant and animal scores, and announces each change made
 * through the property setters with the OnChangeResource event. ReadDatas restores energy after
 * time away by crediting one recovery step for each full minute since LastLoginDate. WriteDatas
 * records the current time and energy for the next restore, and Update grants a further step every
 * 60 seconds of game time while no tutorial is running. Each step adds the recovery rate times the
 * user level and is clamped between 0 and a cap that rises with level. Scores move by 3 as field
 * units are added or removed.
 */
using System;
using UnityEngine;

namespace Zensator.Game.DinoEcosystem {
    public class DeResourceManager : MonoBehaviour {
        /// <summary>
        /// Assigned in Awake, so it refers to the most recently awakened manager.
        /// </summary>
        public static DeResourceManager Instance;

        /// <summary>
        /// Seconds gathered toward the next recovery step; it is reset to 0 each time it reaches
        /// recoveryInterval.
        /// </summary>
        float _delay;
        float _energy;
        /// <summary>
        /// Energy at the last WriteDatas, used as the base for offline recovery; Awake starts it at
        /// 50, half of maxStartEnergy.
        /// </summary>
        float _lastEnergy;

        /// <summary>
        /// Energy gained per user level on each step; it equals _incEnergy minus _decEnergy and is
        /// negative when the decrease is larger.
        /// </summary>
        float _recoveryEnergy;
        float _incEnergy;
        float _decEnergy;

        /// <summary>
        /// Hard ceiling that ReadDatas sets to 200; it stays 0 until then, so any clamp run earlier
        /// yields 0.
        /// </summary>
        float _maxEnergy;

        float _plantScore;
        float _animalScore;

        public float Energy {
            get => _energy;
            set {
                _energy = value;
                JEventHandler.ExecuteEvent<eResourceType, float>("OnChangeResource", eResourceType.Energy, _energy);
            }
        }

        public float PlantScore {
            get => _plantScore;
            set {
                _plantScore = value;
                JEventHandler.ExecuteEvent<eResourceType, float>("OnChangeResource", eResourceType.Plant, _plantScore);
            }
        }

        public float AnimalScore {
            get => _animalScore;
            set {
                _animalScore = value;
                JEventHandler.ExecuteEvent<eResourceType, float>("OnChangeResource", eResourceType.Animal, _animalScore);
            }
        }

        public float RecoveryEnergy {
            get => _recoveryEnergy;
        }

        const float incLvUpEnergy = 10f;
        const float maxStartEnergy = 100f;

        const float recoveryInterval = 60f;

        public void Awake() {
            Instance = this;

            _lastEnergy = maxStartEnergy / 2f;
            DateTime now = System.DateTime.Now;

            DeClientInstance.NetMyUser.LastLoginDate = now;
        }

        public void OnEnable() {
            JEventHandler.RegisterEvent<DeFieldUnit>("OnAddGameObject", OnAddGameObject);
            JEventHandler.RegisterEvent<DeFieldUnit>("OnRemoveGameObject", OnRemoveGameObject);
        }

        public void OnDisable() {
            JEventHandler.UnregisterEvent<DeFieldUnit>("OnAddGameObject", OnAddGameObject);
            JEventHandler.UnregisterEvent<DeFieldUnit>("OnRemoveGameObject", OnRemoveGameObject);
        }

        /// <summary>
        /// Adds 3 to the matching score; units that are neither animal nor plant change nothing,
        /// and OnRemoveGameObject subtracts the same 3.
        /// </summary>
        public void OnAddGameObject(DeFieldUnit fieldUnit) {
            if(eFieldUnitType.Animal == fieldUnit.FieldUnitType) {
                AnimalScore += 3f;
            }
            else if(eFieldUnitType.Plant == fieldUnit.FieldUnitType) {
                PlantScore += 3f;
            }
        }

        public void OnRemoveGameObject(DeFieldUnit fieldUnit) {
            if(eFieldUnitType.Animal == fieldUnit.FieldUnitType) {
                AnimalScore -= 3f;
            }
            else if(eFieldUnitType.Plant == fieldUnit.FieldUnitType) {
                PlantScore -= 3f;
            }
        }

        /// <summary>
        /// Assigns the backing fields directly, so none of these restored values raises
        /// OnChangeResource.
        /// </summary>
        public void ReadDatas() {
            _maxEnergy = 200f;

            _plantScore = 0f;
            _animalScore = 0f;

            DateTime last = DeClientInstance.NetMyUser.LastLoginDate;
            TimeSpan dt = System.DateTime.Now - last;
            // Whole minutes become recovery steps and the leftover seconds seed the timer: 330
            // seconds away gives 5 steps and _delay = 30, so the next step comes after 30 more
            // seconds.
            int minute = (int)(dt.TotalSeconds / recoveryInterval);
            _delay = (float)(dt.TotalSeconds % recoveryInterval);

            // Sets the increase to 10 before the formula reads _recoveryEnergy, so the restore
            // uses the freshly recomputed rate.
            SetIncEnergy(incLvUpEnergy);
            // Example at level 3 with a rate of 10 and 5 steps: 50 + 5 * 10 * 3 = 200, the level
            // cap is 100 + 10 * 2 = 120, Min(200, 120, 200) = 120, and Max(120, 0) keeps 120.
            _energy = Mathf.Max(Mathf.Min(_lastEnergy + minute * _recoveryEnergy * DeClientInstance.NetMyUser.Level, Mathf.Min(maxStartEnergy + incLvUpEnergy * (DeClientInstance.NetMyUser.Level - 1)), _maxEnergy), 0f);
        }

        public void WriteDatas() {
            // The time and energy stored here are what the next ReadDatas measures from.
            DeClientInstance.NetMyUser.LastLoginDate = System.DateTime.Now;
            _lastEnergy = Energy;
        }

        public void Update() {
            // The timer stops while a tutorial is in progress and runs at the game's time scale, which DeltaTime
            // already holds.
            _delay += DeRoot.DeltaTime * (DeTutorialManager.Instance.IsProgress ? 0f : 1f);
            // One step per interval, using the same clamp as ReadDatas; seconds beyond 60 are
            // dropped when _delay is reset.
            if(recoveryInterval <= _delay) {
                Energy = Mathf.Max(Mathf.Min(Energy + _recoveryEnergy * DeClientInstance.NetMyUser.Level, Mathf.Min(maxStartEnergy + incLvUpEnergy * (DeClientInstance.NetMyUser.Level - 1)), _maxEnergy), 0f);
                _delay = 0f;
            }
        }

        /// <summary>
        /// Called after every change to either total; for example, SetIncEnergy(10) followed by
        /// AddDecResValues(4) broadcasts 6 through OnChangeRecoveryValue.
        /// </summary>
        void calculateRecoveryEnergy() {
            _recoveryEnergy = _incEnergy - _decEnergy;
            JEventHandler.ExecuteEvent<eResourceType, float>("OnChangeRecoveryValue", eResourceType.Energy, _recoveryEnergy);
        }

        public void AddIncEnergy(float value) {
            _incEnergy += value;
            calculateRecoveryEnergy();
        }

        public void SetIncEnergy(float value) {
            _incEnergy = value;
            calculateRecoveryEnergy();
        }

        public void AddDecResValues(float value) {
            _decEnergy += value;
            calculateRecoveryEnergy();
        }

        public void SetDecEnergy(float value) {
            _decEnergy = value;
            calculateRecoveryEnergy();
        }
    }
}
