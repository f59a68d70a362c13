/*
 * Runs a placed plant in the field. On enable it creates its HUD, caches per-instance materials
 * and can turn itself to a random yaw. It then grows by tween from a fraction of its original
 * scale to full size, refreshing the A* pathfinding graph as it goes, and registers with
 * DeGameObjectManager. HP at or below zero switches FieldUpdate into a fade-out that ends with
 * Live false. SaveData and LoadData round-trip transform, HP and growth state, and LoadData sets
 * the growth fields before activating the object, so enabling resumes growth from the saved point.
 */
namespace Zensator.Game.DinoEcosystem
{
    using DG.Tweening;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class DePlant : DeFieldUnit
    {
        public override eFieldUnitType FieldUnitType => eFieldUnitType.Plant;
        public float HP
        {
            get => _hitPointRate;
            // Setting HP also reveals the HUD. A value of 0 or below starts the fade in
            // FieldUpdate, and nothing in this class clears _dying afterwards.
            set
            {
                _hitPointRate = value;
                if (null != _hudInfo)
                {
                    _hudInfo.SetHide(false);
                }

                if (_hitPointRate <= 0f)
                {
                    _dying = true;
                }
            }
        }
        public Vector3 OriginScale => _originScale;

        #region Setting Varialbe
        [Serializable]
        public class NSetting
        {
            public bool UseRandomRotY = false;
            public bool UseGrowth = true;
            public Vector3 HudOffset = Vector3.zero;
        }

        public NSetting Setting = new NSetting();
        #endregion

        protected Vector3 _originScale = Vector3.zero;
        /// <summary>
        /// Fraction of _originScale the growth tween starts from; LoadData replaces it with the
        /// saved ratio.
        /// </summary>
        protected float _startGrowthRate = 0.5f;

        protected DeHudInfo _hudInfo;

        protected float _hitPointRate = 1f;
        /// <summary>
        /// Seconds of growth left at normal speed; the tween's update callback counts it down and
        /// SaveData stores it.
        /// </summary>
        protected float _remainGrowthTime = 20f;
        private bool _dying = false;

        #region Member Variable
        public MeshRenderer[] MeshRenderers;

        private Material[] _meshMats;
        #endregion

        protected const float growthIncRate = (1f / (5f * 60)); // 5분동안 최대치로 성장
        protected const float waterDecRate = 0.015000001f;
        protected const float sunShineDecRate = 0.015000001f;
        /// <summary>
        /// Fade value for dying plants, reset to 1 on every enable and written to each material's
        /// _Opacity.
        /// </summary>
        private float _remainTime = 1.0f;

        #region Basic Function
        #region Event Function
        public override void OnEnable()
        {
            CreateHudInfo(Setting.HudOffset);
            _remainTime = 1.0f;

            _originScale = this.transform.localScale;

            int matCount = MeshRenderers.Length;
            if (0 < matCount)
            {
                _meshMats = new Material[matCount];

                for (int i = 0; i < matCount; ++i)
                {
                    // Renderer.material gives each renderer its own material instance, so opacity
                    // and tint changes affect only this plant.
                    _meshMats[i] = MeshRenderers[i].material;
                }
            }

            bool useRandomRotY = Setting.UseRandomRotY;
            if (useRandomRotY)
            {
                Vector3 euler = this.transform.rotation.eulerAngles;
                // Adds a random 0 to 360 degrees to the existing yaw.
                euler.y += (JUtil.RandomRange(0, 360));
                this.transform.rotation = Quaternion.Euler(euler);
            }

            bool useGrowth = Setting.UseGrowth;
            if (useGrowth)
            {
                // Example: an original scale of (2,2,2) with the default rate of 0.5 starts the
                // plant at (1,1,1).
                this.transform.localScale = _startGrowthRate * _originScale;

                Vector3 startScale = this.transform.localScale;
                // The duration is divided by the global time scale, so 20 seconds left at scale 2
                // finishes in 10. Each tween step counts down the remaining time and updates the
                // pathfinding graph around the plant.
                this.transform.DOScale(_originScale, _remainGrowthTime / DeRoot.TimeScale).onUpdate = () =>
                {
                    _remainGrowthTime = Mathf.Max(0f, _remainGrowthTime - Time.deltaTime);
                    AstarPath.active.UpdateGraphs(this.gameObject);
                };
            }
            else
            {
                // Without growth, the graph is refreshed once so the full-size plant is taken into
                // account straight away.
                AstarPath.active.UpdateGraphs(this.gameObject);
            }

            DeGameObjectManager.Instance.Add(this);
        }

        public override void OnDisable()
        {
            if (null != _hudInfo)
            {
                _hudInfo.Destroy();
            }

            DeGameObjectManager.Instance.Remove(this);
        }
        #endregion //Event Function

        #region Customize Function
        public override bool FieldUpdate(float deltaTime)
        {
            if (true == _dying)
            {
                // With no cached materials there is nothing to fade, so the plant is marked dead
                // at once.
                int count = (null != _meshMats) ? _meshMats.Length : 0;
                if (count <= 0)
                {
                    Live = false;
                }

                // Fades at 0.75 per second. Starting from 1.0, the value drops below 0.1 after
                // about 1.2 seconds, and Live then turns false.
                _remainTime -= (deltaTime * 0.75f);
                if (_remainTime < 0.1f)
                {
                    Live = false;
                }

                for (int i = 0; i < count; ++i)
                {
                    _meshMats[i].SetFloat("_Opacity", _remainTime);
                }
            }

            return Live;
        }
        #endregion //Customize Function }}

        #region Destroy
        public override void Destroy()
        {
            base.Destroy();

            // Refreshes the pathfinding graph after the base teardown so that the area the plant
            // occupied is recalculated.
            AstarPath.active.UpdateGraphs(this.gameObject);
        }
        #endregion //Destroy
        #endregion //Basic Function

        #region Interface Function
        public async void CreateHitEffect(Vector3 targetPos)
        {
            // attackerPos is the plant's collider centre. Scaling the direction to targetPos by
            // the half extents on each axis places the effect near the box surface facing the
            // target. Example: half extents (1,2,1) and direction (1,0,0) give the centre plus
            // (1,0,0).
            Vector3 attackerPos = transform.position + ColliderCenter;
            Vector3 dirToAttacker = (targetPos - attackerPos).normalized;
            Vector3 halfExt = ColliderSize * 0.5f;
            Vector3 evasionPos = attackerPos + new Vector3(dirToAttacker.x * halfExt.x, dirToAttacker.y * halfExt.y, dirToAttacker.z * halfExt.z);

            await JEffectManager.Instance.SpawnAsync("Assets/Data/14. Effects/HitPlant.prefab",
                                evasionPos,
                                Quaternion.LookRotation(dirToAttacker), null);
        }

        public override void OnTouch()
        {
            // Touching the current target clears the selection; touching any other plant selects
            // it.
            DeFieldUnitInfo.Instance.Target = (this == DeFieldUnitInfo.Instance.Target) ? null : this;
        }

        public override void SetTouch(bool touch)
        {
            int count = (null != _meshMats) ? _meshMats.Length : 0;
            for (int i = 0; i < count; ++i)
            {
                // Touched plants are tinted half grey; all others are reset to white.
                _meshMats[i].SetColor("_MainColor", (touch == true) ? new Color(0.5f, 0.5f, 0.5f, 1f) : Color.white);
            }
        }

        public override FieldUnitData SaveData()
        {
            // Vectors are saved as three-element float arrays, with rotation stored as Euler
            // degrees.
            float[] scale = { this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z };
            float[] originScale = { _originScale.x, _originScale.y, _originScale.z };
            Vector3 euler = this.transform.rotation.eulerAngles;
            float[] rotation = { euler.x, euler.y, euler.z, };
            float[] pos = { this.transform.position.x, this.transform.position.y, this.transform.position.z, };

            PlantData plantData = new PlantData()
            {
                Key = Key,
                Scale = scale,
                Rotation = rotation,
                Position = pos,
                HitPointRate = _hitPointRate,
                RemainGrowthTime = _remainGrowthTime,
                OriginScale = originScale,
            };

            return plantData;
        }
        public override void LoadData(FieldUnitData data)
        {
            PlantData plantData = (PlantData)data;

            if (3 == plantData.Scale.Length)
            {
                transform.localScale = new Vector3(plantData.OriginScale[0], 
                                                    plantData.OriginScale[1], 
                                                    plantData.OriginScale[2]);
            }

            if(3 == plantData.Rotation.Length)
            {
                // Turning off random rotation keeps OnEnable from re-spinning the restored
                // orientation.
                Setting.UseRandomRotY = false;

                this.transform.rotation = Quaternion.Euler(plantData.Rotation[0], 
                                                            plantData.Rotation[1], 
                                                            plantData.Rotation[2]);
            }

            if (3 == plantData.Position.Length)
            {
                Position = new Vector3(plantData.Position[0],
                                        plantData.Position[1],
                                        plantData.Position[2]);
            }

            // Example: a saved scale x of 1.5 over an original x of 2 gives 0.75, so growth
            // resumes from three quarters size for the saved remaining time.
            _startGrowthRate = plantData.Scale[0] / plantData.OriginScale[0];
            _remainGrowthTime = plantData.RemainGrowthTime;
            // Assigned through HP, so a saved value of 0 or less puts the restored plant straight
            // into its fade.
            HP = plantData.HitPointRate;

            DataInfo = DeDataInfoManager.FindFieldObject(plantData.Key);
            this.gameObject.SetActive(true);
        }
        #endregion}

        #region Inner Function
        /// <summary>
        /// The eight neighbouring tile offsets around a cell, excluding (0,0).
        /// </summary>
        protected static List<Vector2Int> tilePositions = new List<Vector2Int>()
        {
            new Vector2Int(-1,1), new Vector2Int(0,1), new Vector2Int(1,1),
            new Vector2Int(-1,0), new Vector2Int(1,0),
            new Vector2Int(-1,-1), new Vector2Int(0,-1), new Vector2Int(1,-1),
        };

        /// <summary>
        /// Creates the HUD at most once per instance. Until the awaited instantiation completes,
        /// _hudInfo stays null, so HP and OnDisable check it before use. A missing prefab or
        /// component leaves the plant without a HUD.
        /// </summary>
        private async void CreateHudInfo(Vector3 hudOffset)
        {
            if (null != _hudInfo)
            {
                return;
            }

            GameObject goHudInfo = await JAssetManager.InstantiateAsync("Assets/Data/15. Gui/Prefabs/DeHudInfo.prefab", Vector3.zero, Quaternion.identity);
            if (null == goHudInfo)
            {
                return;
            }

            _hudInfo = goHudInfo.GetComponent<DeHudInfo>();
            if(null == _hudInfo)
            {
                return;
            }

            _hudInfo.Init(this, hudOffset);
        }
        #endregion}
    }
}
