/*
 * Models an item lying in a field that spins in place and, after two seconds, flies as an effect
 * to its owning avatar and disappears. Awake seeds the network data from the inspector key and the
 * object ID. Update then runs a two-state machine: on network clients it resolves the owner from
 * NetData.OwnerID, spawns the pickup effects, and reports the item to storage when that avatar is
 * locally controlled. On arrival it raises the get-item quest event, leaves the field and is
 * destroyed.
 */
using Zensator.Network;
using System;
using UnityEngine;

namespace Zensator.Game
{
    public class JFieldItem : JFieldObject
    {
        [JSerializeField]
        public JNetData_Item NetData {
            get
            {
                // Typed view of the base network data; it yields null if the stored object is not
                // a JNetData_Item.
                return _netdata_value as JNetData_Item;
            }
            set
            {
                SetNetData(value);
            }
        }

        public int ItemKey;
        public bool AutoAcquisition = true;
        public float AutoRotateSpeed;

        protected float _autoAcquisitionTimer;
        protected JAvatar _ownerAvatar;
        protected eState _state = eState.Normal;
        protected JEffect _acquisitionEffect;

        public JDataInfo_Item DataInfo
        {
            get { return NetData.DataInfo; }
        }

        public override void Awake()
        {
            base.Awake();

            // Only ItemKey and ItemID are set here, so ItemCount and OwnerID keep their defaults,
            // and ItemID reuses the field object ID.
            NetData = new JNetData_Item() {
                ItemKey = ItemKey,
                ItemID = FieldObjectID               
            };
        }

        public void Update()
        {
            // 항시 회전...
            switch (_state)
            {
                case eState.Normal:
                    if (AutoRotateSpeed != 0)
                        transform.Rotate(new Vector3(0, AutoRotateSpeed * Time.deltaTime, 0));

                    // 2초 후에 사라지는 것은 내가 먹은 것이다.
                    _autoAcquisitionTimer += Time.deltaTime;
                    // Seconds accumulate from Time.deltaTime, so the switch happens on the first
                    // frame after two seconds have passed, whatever the frame rate.
                    if (_autoAcquisitionTimer > 2)
                    {
                        _state = eState.AutoAcquisition;
                        MoveSpeed = 5;

                        if (JEngineBase.IsNetClient) 
                        {   
                            // Off network clients the owner is never looked up, so on the next
                            // frame the null check below removes the item at once.
                            _ownerAvatar = JFieldScene.ClientInstance.FindAvatar(NetData.OwnerID);

                            if (_ownerAvatar != null)
                                SpawnAcquisitionEffect();

                            // 내가 컨트롤 할 수 있는 아바타의 아이템이라면, 최종결정권 갱신해줌.
                            if (_ownerAvatar != null && _ownerAvatar.HasControlAuthority)
                            {
                                JGameNetClient.AddStorageItem(NetData.OwnerID, NetData.ItemKey, (int)NetData.ItemCount, true).WrapErrors();
                            }
                        }
                    }                   
                    break;
                case eState.AutoAcquisition:
                    if (null == _ownerAvatar)
                    {
                        CurrentField.RemovePawn(this);
                        Destroy();
                        return;
                    }
                    // The effect arrives asynchronously, so until SpawnAcquisitionEffect assigns
                    // it, this state waits without removing the item.
                    if (_acquisitionEffect != null)
                    {
                        Vector3 target = _ownerAvatar.Position + new Vector3(0, 1.5f, 0);
                        // Each frame the effect moves a fixed fraction of the remaining gap: with
                        // MoveSpeed 5 and a 1/60 s frame that is about 8%, so the approach slows
                        // near the owner and finishes through the 0.1 threshold below.
                        _acquisitionEffect.Position = Vector3.Lerp(_acquisitionEffect.Position, target, Time.deltaTime * MoveSpeed);

                        // 소유자에게 도달했다면 제거
                        if (JUtil.DistanceXZ(target, _acquisitionEffect.Position) < 0.1f)
                        {
                            _acquisitionEffect.Destroy();
                            ExecuteQuestEvent_GetItem();
                            CurrentField.RemovePawn(this);
                            Destroy();
                        }
                    }
                    break;
            }           
        }

        public async void SpawnAcquisitionEffect()
        {
            string assetPath = "Assets/Data/30. DinoAdventure/14. Effects/00. Common/ItemAcquisition.prefab"; 
            // The first effect starts 1.5 units above the item, the same height offset Update aims
            // for above the owner; the second effect is parented to the owner avatar.
            _acquisitionEffect = await JEffectManager.Instance.SpawnAsync(assetPath, Position + new Vector3(0, 1.5f, 0), Quaternion.identity); 
 
            assetPath = "Assets/Data/30. DinoAdventure/14. Effects/00. Common/HealOnce.prefab";
            await JEffectManager.Instance.SpawnAsync(assetPath, Position, Quaternion.identity, _ownerAvatar.transform); 
        }

        public void ExecuteQuestEvent_GetItem()
        {
            if (_ownerAvatar.HasControlAuthority)
            {
                JQuestSystem.Instance.OnEvent(eQuestEvent.GetItem, _ownerAvatar, this);
            }
        }

        public bool CollisionDetection(JAvatar avatar)
        {
            return FieldPhysics.OverlapGamePawn(avatar, this);
        }

        public enum eState
        {
            Normal,
            AutoAcquisition,
        }
    }
}
