/*
 * Drives an AI-controlled avatar, holding its monster group, target avatar and movement
 * destination behind plain get/set properties. On Start, when the TestSkillInventory setting is
 * on, it builds a skill inventory and an empty item inventory and hands both to the avatar's
 * InitNetData along with the controller's NetData. Movement requests go through MoveToDestination,
 * and the overload that takes a position stores it before delegating.
 */
using UnityEngine;
using System;


namespace Zensator.Game
{
    public class JAvatarAIController : JAvatarController
    {
        /// <summary>
        /// Serializable so Unity stores these flags as part of the component. AISetting is created
        /// by its field initializer, so Start can read it without a null check.
        /// </summary>
        [Serializable]
        public class NAISetting
        {
            public bool UseBehaviorTree;
            public bool TestSkillInventory;
        }

        public NAISetting AISetting = new();

        protected JFieldZone_MonsterGroup _monsterGroup;
        protected JAvatar _targetAvatar;
        protected Vector3 _moveDestinationPosition;

        public void Start()
        {
            // With the flag off, Start leaves the avatar's net data untouched.
            if (AISetting.TestSkillInventory)
            {
                JNetData_SkillInventory inventory = new JNetData_SkillInventory();
                // Each of the five skills gets its own fresh Guid and level 1. Only the key
                // differs, running from 10010000 through 10010004.
                inventory.AddSkill(new JNetData_Skill
                {
                    Guid = JUniqueID.NewID(),
                    SkillKey = 10010000, // 10000번대 기본 스킬
                    SkillLevelSet = 1,
                });
                inventory.AddSkill(new JNetData_Skill
                {
                    Guid = JUniqueID.NewID(),
                    SkillKey = 10010001, // 10000번대 기본 스킬
                    SkillLevelSet = 1,
                });
                inventory.AddSkill(new JNetData_Skill
                {
                    Guid = JUniqueID.NewID(),
                    SkillKey = 10010002, // 10000번대 기본 스킬
                    SkillLevelSet = 1,
                });
                inventory.AddSkill(new JNetData_Skill
                {
                    Guid = JUniqueID.NewID(),
                    SkillKey = 10010003, // 10000번대 기본 스킬
                    SkillLevelSet = 1,
                });
                inventory.AddSkill(new JNetData_Skill
                {
                    Guid = JUniqueID.NewID(),
                    SkillKey = 10010004, // 10000번대 기본 스킬
                    SkillLevelSet = 1,
                });
                JNetData_ItemInventory itemInventory = new JNetData_ItemInventory();

                Avatar.InitNetData(NetData, inventory, itemInventory);
            }
        }

        public JFieldZone_MonsterGroup MonsterGroup
        {
            get => _monsterGroup;
            set => _monsterGroup = value;
        }

        public JAvatar TargetAvatar
        {
            get => _targetAvatar;
            set => _targetAvatar = value;
        }

        public Vector3 MoveDestinationPosition
        {
            get => _moveDestinationPosition;
            set => _moveDestinationPosition = value;
        }

        public void MoveToDestination(Vector3 moveDestinationPosition, Action<bool> funArrived)
        {
            // The destination is written to the field before delegating, because the one-argument
            // overload takes no position and MoveDestinationPosition then reports the new target.
            _moveDestinationPosition = moveDestinationPosition;
            MoveToDestination(funArrived);
        }

        public void MoveToDestination(Action<bool> funArrived)
        {
        }

        public void OnAction_Attack(int skillSlot, bool startComboIndex)
        {
        }
    }
}
