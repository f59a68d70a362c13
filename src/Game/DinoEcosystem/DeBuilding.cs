/*
 * Makes a building field unit that registers with the game object manager while enabled and stays
 * alive as long as Live is true. It toggles itself as the info target when touched and refreshes
 * the A* graph around itself after loading.
 */
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
    public class DeBuilding : DeFieldUnit
    {
        public override eFieldUnitType FieldUnitType { get => eFieldUnitType.Building; }
        public Material MeshMaterial { get; set; }
        public MeshRenderer MeshRenderer;

        // 함수

        public override void Awake()
        {
            base.Awake();

            if (null != MeshRenderer)
            {
                // Reading material gives this renderer its own material instance, so the touch
                // tint does not spread to other buildings.
                MeshMaterial = MeshRenderer.material;
            }
        }

        public override void OnEnable()
        {
            DeGameObjectManager.Instance.Add(this);
        }
        public override void OnDisable()
        {
            DeGameObjectManager.Instance.Remove(this);
        }

        public override bool FieldUpdate(float deltaTime)
        {
            return Live;
        }

        public override void OnTouch()
        {
            // Touching the current target clears it, and touching any other building makes it the
            // target.
            DeFieldUnitInfo.Instance.Target = (this == DeFieldUnitInfo.Instance.Target) ? null : this;
        }

        public override void SetTouch(bool touch)
        {
            // This needs MeshMaterial, which Awake sets only when MeshRenderer is assigned.
            MeshMaterial.SetColor("_MainColor", touch ? new Color(0.5f, 0.5f, 0.5f, 1.0f) : Color.white);
        }

        public override FieldUnitData SaveData()
        {
            var data = base.SaveData();

            return data;
        }

        public override void LoadData(FieldUnitData data)
        {
            base.LoadData(data);

            // 길찾기
            AstarPath.active.UpdateGraphs(gameObject);
        }
    }
}
