/*
 * Models a field animal whose food gauge drains by the elapsed time each tick and steers its
 * controller: hunger sends it to the FindFood state, an empty gauge sends it to Die. FieldUpdate
 * is the per-tick entry point and returns the Live flag, which the controller's Die state clears
 * after the death fade. Eat moves food from a live target animal or plant into this gauge and
 * spawns a hit effect on the target. SaveData and LoadData round-trip the transform and gauge
 * through AnimalData. Enabling registers the animal with DeGameObjectManager and creates its HUD,
 * and disabling reverses both.
 */
using UnityEngine;
using System.Collections.Generic;
using BestHTTP;
using BestHTTP.WebSocket;
using DG.Tweening;
using Pathfinding;

namespace Zensator.Game.DinoEcosystem
{
    public class DeAnimal : DeAvatar
    {
        [System.Serializable]
        public class NSetting
        {
            /// <summary>
            /// World-space offset handed to the HUD when OnEnable creates it.
            /// </summary>
            public Vector3          HudOffset = Vector3.zero;
        }
        public NSetting Setting = new NSetting();

        /// <summary>
        /// Starts at 70, so without eating it reaches the hungry threshold of 55 after 15 seconds
        /// and 0 after 70 seconds.
        /// </summary>
        protected float                 _foodGauge = 70.0f;
        /// <summary>
        /// Seconds since the last FindFood request; it only advances while _searchFood is false.
        /// </summary>
        protected float                 _searchFoodDelay = 0.0f;
        protected bool                  _searchFood = true;
        protected DeHudInfo             _hudInfo = null;

        public float MoveSearchRange = 5.0f;
        public float TargetSearchRange = 10.0f;
        public float SearchRange { get; set; } = 15.0f;

        public override eFieldUnitType FieldUnitType { get { return eFieldUnitType.Animal; } }

        public float FoodGauge 
        { 
            get { return _foodGauge; } 
            set 
            {
                // Only a decrease reveals the HUD. FieldUpdate's drain writes the field directly
                // and does not reveal it, while a bite in Eat or a lower loaded value does.
                if (null != _hudInfo && value < _foodGauge)
                    _hudInfo.SetHide(false);
                _foodGauge = value; 
            }
        }

        /// <summary>
        /// Clamped at 1 above but not below: a gauge of 120 gives 1, and a gauge of 35 gives 0.35.
        /// </summary>
        public float FoodGaugeRate { get { return Mathf.Min((_foodGauge / 100.0f), 1.0f); } }

        public bool IsHungry { get { return _foodGauge <= 55.0f; } }

        public DeAnimalController AnimalController { get { return AvatarController as DeAnimalController; } }
        public DeHudInfo HudInfo { get { return _hudInfo; } }

        public override void OnEnable()
        {
            CreateHudInfo(this.transform, Setting.HudOffset);
            DeGameObjectManager.Instance.Add(this);
        }

        public override void OnDisable()
        {
            if (null != _hudInfo) _hudInfo.Destroy();
            DeGameObjectManager.Instance.Remove(this);
        }

        public override bool FieldUpdate(float deltaTime)
        {
            // Drains one unit per second of elapsed time, so the gauge is the animal's remaining
            // seconds of life at this rate.
            _foodGauge -= deltaTime;

            if (null != AnimalController)
            {
                // Repeated Die requests on later ticks are harmless, because the controller
                // ignores a change to the state it is already in.
                if (_foodGauge <= 0.0f)
                {
                    AnimalController.ChangeState("Die");
                    _foodGauge = 0.0f;
                }
                else if (IsHungry == true && _searchFood == true)
                {
                    // FindFood is requested at most once per cooldown; _searchFood is re-armed
                    // below after more than 5 seconds.
                    AnimalController.ChangeState("FindFood");
                    _searchFood = false;
                }
            }

            // Cooldown counter; with 0.02 s ticks, roughly 250 ticks pass before the next FindFood
            // request.
            if (false == _searchFood)
            {
                _searchFoodDelay += deltaTime;
                if (_searchFoodDelay > 5.0f)
                {
                    _searchFood = true;
                    _searchFoodDelay = 0.0f;
                }
            }

            return Live;
        }

        /// <summary>
        /// Loads the HUD prefab asynchronously and binds it to this animal. It returns without a
        /// HUD if the instance or its DeHudInfo component is missing, which is why other members
        /// null-check _hudInfo.
        /// </summary>
        private async void CreateHudInfo(Transform targetTM, Vector3 hudOffset)
        {
            if (null != _hudInfo) return;

            GameObject gameobject = await JAssetManager.InstantiateAsync("Assets/Data/15. Gui/Prefabs/" + "DeHudInfo.prefab", Vector3.zero, Quaternion.identity);
            if (null == gameobject) return;
            _hudInfo = gameobject.GetComponent<DeHudInfo>();
            if (null == _hudInfo) return;
            _hudInfo.Init(this, hudOffset);
        }

        public async void CreateHitEffect(Vector3 targetPos)
        {
            // Places the effect on the collider's bounding ellipsoid facing targetPos by scaling
            // each axis of the unit direction by half the bounds size. For example, direction
            // (1,0,0) with size (2,4,2) puts it 1 unit along X from the center.
            Vector3 position = this.transform.position + ColliderCenter;
            Vector3 direction = (targetPos - position).normalized;
            Vector3 size = (ColliderSize * 0.5f);
            Vector3 finalposition = position + new Vector3(direction.x * size.x, direction.y * size.y, direction.z * size.z);
            await JEffectManager.Instance.SpawnAsync("Assets/Data/14. Effects/HitAnimal.prefab", finalposition, Quaternion.LookRotation(direction));
        }

        public void Eat(DeFieldUnit fieldUnit)
        {
            // A missing or dead target yields no food.
            if (null == fieldUnit || false == fieldUnit.Live)
                return;

            switch (fieldUnit.FieldUnitType)
            {
                case eFieldUnitType.Animal:
                    {
                        DeAnimal animal = fieldUnit as DeAnimal;
                        if (null == animal) break;
                        // Integer Random.Range excludes its upper bound, so 30 to 59 units move
                        // from the victim to this animal. For example, 40 drops a victim from 50
                        // to 10, reveals its HUD through the setter and raises the eater from 50
                        // to 90.
                        int foodgauge = UnityEngine.Random.Range(30, 60);
                        animal.FoodGauge -= foodgauge;
                        animal.CreateHitEffect(this.transform.position + ColliderCenter);
                        FoodGauge += foodgauge;
                    }
                    break;
                case eFieldUnitType.Plant:
                    {
                        DePlant plant = fieldUnit as DePlant;
                        if (null == plant) break;
                        // Integer Range(1, 4) yields 1 to 3, so the plant loses 0.1 to 0.3 HP per
                        // bite and the gauge gains 200 times that, 20 to 60.
                        float foodgauge = UnityEngine.Random.Range(1, 4)* 0.1f;
                        plant.HP -= foodgauge;
                        plant.CreateHitEffect(this.transform.position + ColliderCenter);
                        FoodGauge += foodgauge * 200.0f;
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Routes death through the controller. The Die state's Begin calls SetDead again, and that
        /// call stops there because the controller already holds Die when Begin runs. The base
        /// rigidbody and collider handling is not invoked.
        /// </summary>
        public override void SetDead()
        {
            AnimalController.ChangeState("Die");
        }

        public override void OnTouch()
        {
            // Toggles selection: touching the current target clears it.
            DeFieldUnitInfo.Instance.Target = (DeFieldUnitInfo.Instance.Target == this) ? null : this;
        }

        public override void SetTouch(bool touch)
        {
            // Gray tint while touched, white otherwise.
            SkinnedMeshMaterial.SetColor("_MainColor", touch ? new Color(0.5f, 0.5f, 0.5f, 1.0f) : Color.white);
        }

        public override FieldUnitData SaveData() 
        {
            // Scale is local, while rotation and position are read in world space, matching how
            // LoadData applies them.
            float[] scale = new float[3] { this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z };
            Vector3 euler = this.transform.rotation.eulerAngles;
            float[] rot = new float[3] { euler.x, euler.y, euler.z };
            float[] pos = new float[3] { this.transform.position.x, this.transform.position.y, this.transform.position.z };
            return new AnimalData() { Key = Key, Scale = scale, Rotation = rot, Position = pos, FoodGauge = _foodGauge };
        }

        public override void LoadData(FieldUnitData data) 
        {
            // The cast throws if data is not AnimalData.
            var animalData = (AnimalData)data;
            this.DataInfo = DeDataInfoManager.FindFieldObject(data.Key);

            // Each array is applied only when it holds exactly three values; otherwise that part
            // of the transform is left as it is.
            if (3 == animalData.Scale.Length) this.transform.localScale = new Vector3(animalData.Scale[0], animalData.Scale[1], animalData.Scale[2]);
            if (3 == animalData.Rotation.Length) this.transform.rotation = Quaternion.Euler(animalData.Rotation[0], animalData.Rotation[1], animalData.Rotation[2]);
            if (3 == animalData.Position.Length) this.Position = new Vector3(animalData.Position[0], animalData.Position[1], animalData.Position[2]);

            // Goes through the setter, so a loaded value below the current gauge reveals the HUD.
            FoodGauge = animalData.FoodGauge;
            // When the object was inactive, activating it runs OnEnable, which creates the HUD and
            // registers the animal with DeGameObjectManager.
            this.gameObject.SetActive(true);
        }
    }
}
