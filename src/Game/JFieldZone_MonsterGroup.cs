/*
 * Keeps a group of spawned monsters topped up, spawning one at a time while the group is below the
 * DataInfo cap and the interval has passed. Update drives the timer, SpawnMonster loads a random
 * monster asynchronously and adds it to the group and field, and a global pawn-removed event
 * shrinks the group. The group id is copied into net data on Awake and sync and read back on
 * apply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game
{
    public class JFieldZone_MonsterGroup : JFieldZone
    {
        public enum eTriggerType
        {
            MonsterCount = 0,
        }

        public JFieldZone_MonsterGroup.eTriggerType TriggerType;
        public int MonsterGroupId;
        public float SpawnInterval = 5;
        private float _spawnTimer;
        private JGamePawnGroup _monsters = new JGamePawnGroup();
        private bool _monsterSpawnRequest = false;

        public JNetData_FieldZone_MonsterGroup NetData => _netdata_value as JNetData_FieldZone_MonsterGroup;
        public JDataInfo_FieldZone_MonsterGroup DataInfo => NetData.DataInfo;

        public override void Awake()
        {
            _netdata_value = new JNetData_FieldZone_MonsterGroup();
            NetData.MonsterGroupId = MonsterGroupId;
            base.Awake();
            // Backdating by one interval lets the first Update spawn at once: with SpawnInterval 5
            // at time 12 the timer becomes 7, and 12 − 7 = 5 passes the >= test.
            _spawnTimer = Time.time - SpawnInterval;
            RegisterGlobalEvent<JGamePawn>(JGameEvents.OnField_PawnRemoved, OnField_RemovePawn, eEntityEventAutoRemove.Destroy);

            // The zone turns itself off on a networked client outside single mode, so Update, and
            // with it spawning, does not run there.
            if (JEngineBase.IsNetClient && JEngineBase.IsSingleMode == false)
            {
                this.gameObject.SetActive(false);
            }
        }

        public override void SyncNetData()
        {
            if (NetData == null)
            {
                _netdata_value = new JNetData_FieldZone_MonsterGroup();
            }
            base.SyncNetData();

            NetData.MonsterGroupId = MonsterGroupId;
        }

        public override void ApplyNetData(JNetData_FieldZone netdata)
        {
            base.ApplyNetData(netdata);

            MonsterGroupId = NetData.MonsterGroupId;
        }

        public void Update()
        {
            if ((Time.time - _spawnTimer) >= SpawnInterval)
            {
                if (_monsters.Count < DataInfo.MaxSpawnCount)
                {
                    // The timer resets only when a spawn starts, so after a kill drops the count
                    // below the cap, a spawn can start on the next frame once the interval has
                    // passed.
                    _spawnTimer = Time.time;
                    SpawnMonster();
                }
            }
        }

        public void OnField_RemovePawn(JGamePawn pawn)
        {
            JAvatar avatar = pawn as JAvatar;
            // Only non-player avatars leave the group; player characters and pawns that are not
            // avatars are ignored.
            if (avatar == null || avatar.IsPCCharacter)
            {
                return;
            }

            _monsters.Remove(avatar);
        }

        public async void SpawnMonster()
        {
            // Prevents overlapping loads: the flag is set before the await and cleared only after
            // the loaded monster is added.
            if (_monsterSpawnRequest)
            {
                return;
            }

            // A null result returns before the flag is set, and because Update has already reset
            // the timer, the next try waits a full interval.
            var info = DataInfo.GetMonsterDataInfo(JUtil.RandomRange(0, DataInfo.MonsterKeys.Length));
            if (info == null)
            {
                return;
            }
            _monsterSpawnRequest = true;

            // The monster belongs to the server user on a server and to the local user otherwise.
            var user = JEngineBase.IsNetServer ? JServerRoot.Instance.ServerUser : JClientRoot.Instance.MyUser;
            var randomPos = GetRandomPosition(true);
            var randomRot = GetRandomRotation();
            var avatar = await JGameAssetManager.LoadMonsterAsync(info.Key, randomPos, randomRot.eulerAngles.y, user);
            _monsters.Add(avatar);
            CurrentField.AddPawn(avatar, true);
            _monsterSpawnRequest = false;
        }
    }
}
