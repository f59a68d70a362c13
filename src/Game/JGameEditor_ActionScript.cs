/*
 * Spawns test avatars at SpawnTM in an editor scene: Start loads SpawnCount monsters of AvatarKey
 * at random XZ offsets around the spawn point, parents them to it and adds them to the field
 * scene, while the dropdown handlers replace the player avatar or respawn every monster slot.
 * Monsters is sized in Start, so the monster dropdown depends on Start having run first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game
{
    public class JGameEditor_ActionScript : JEntitySingleton<JGameEditor_ActionScript>
    {
        public Transform     SpawnTM;
        public Dropdown      DropdownPlayerType;
        public Dropdown      DropdownMonsterType;
        public int           AvatarKey    = 22000001;
        public int           SpawnCount   = 1;
        public float         SpawnRandomRange = 1f;

        protected JAvatar    PlayerAvatar;
        protected JAvatar[]  Monsters; 

        /// <summary>
        /// Monsters load one after another, each awaited before the next; a failed load leaves a
        /// null slot, and gizmo drawing follows the root's DrawGizmo debug flag.
        /// </summary>
        public async void Start()
        {
            Monsters = new JAvatar[SpawnCount];
            int i = 0;
            while (i < SpawnCount)
            {
                {
                    // Position is SpawnTM plus a random XZ offset within SpawnRandomRange, and yaw
                    // is taken from SpawnTM's rotation.
                    Monsters[i] = await JGameAssetManager.LoadMonsterAsync(AvatarKey, SpawnTM.position + JUtil.RandomVectorXZ(SpawnRandomRange), SpawnTM.rotation.eulerAngles.y);
                    if (null != Monsters[i])
                    {
                        Monsters[i].transform.parent = SpawnTM;
                        JFieldScene.ClientInstance.AddPawn(Monsters[i]);
                        Monsters[i].PathFinder.GizmoSetting.DrawGizmos = JGameClientRoot.Instance.GameDebugSetting.DrawGizmo;
                    }
                }
                ++i;
            }
        }

        /// <summary>
        /// Destroys the previous player, loads a Fighter-weapon player of AvatarKey at SpawnTM,
        /// adds JUnityInput, and makes it the user's active pawn and the game mode's avatar.
        /// </summary>
        public async void OnDropdown_PlayerType()
        {
            PlayerAvatar?.Destroy();
            PlayerAvatar = await JGameAssetManager.LoadPlayerAsync(AvatarKey, eWeaponType.Fighter, SpawnTM.position, SpawnTM.rotation.eulerAngles.y);
            if (null != PlayerAvatar)
            {
                PlayerAvatar.transform.parent = SpawnTM;
                JFieldScene.ClientInstance.AddPawn(PlayerAvatar);
            }
            PlayerAvatar.GetOrAddEntityComponent<JUnityInput>();
            JAppInstance.ClientInstance.MyUser.ActivePawn = PlayerAvatar;
            JFieldScene.ClientInstance.AddPawn(PlayerAvatar);
            JGameMode.ClientInstance.SetMyAvatar(PlayerAvatar);
        }

        /// <summary>
        /// Each slot's old monster is destroyed before its replacement loads, one slot at a time;
        /// empty slots are skipped by the null-conditional.
        /// </summary>
        public async void OnDropdown_MonsterType()
        {
            int i = 0;
            while (i < SpawnCount)
            {
                var alive = Monsters[i];
                alive?.Destroy();
                {
                    Monsters[i] = await JGameAssetManager.LoadMonsterAsync(AvatarKey, SpawnTM.position + JUtil.RandomVectorXZ(SpawnRandomRange), SpawnTM.rotation.eulerAngles.y);
                    if (null != Monsters[i])
                    {
                        Monsters[i].transform.parent = SpawnTM;
                        JFieldScene.ClientInstance.AddPawn(Monsters[i]);
                    }
                }
                ++i;
            }
       }
    }
}
