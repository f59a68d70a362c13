using Zensator.Network;
using System;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// 게임 폰이 가지는 모든 컴포넌트들의 베이스 클래스입니다.
    /// </summary>
    [RequireComponent(typeof(JGamePawn))]
    public class JGamePawnComponent : JPawnComponent, IGamePawnComponent
    {
        /// <summary>
        /// 대상이 되는 게임 폰을 리턴합니다.
        /// </summary>
        public virtual JGamePawn GamePawn
        {
            // The 'as' cast yields null when LegacyEntity holds something other than a JGamePawn.
            // The setter writes the same field, so both views always share one reference.
            get
            {
                return LegacyEntity as JGamePawn;
            }
            set
            {
                LegacyEntity = value;
            }
        }

        /// <summary>
        /// 현재 이 폰이 존재하는 필드를 리턴합니다.
        /// </summary>
        public virtual JFieldScene CurrentField
        {
            // Every pass-through from here on dereferences GamePawn, so it must be set first.
            get { return GamePawn.CurrentField; }
        }

        /// <summary>
        /// 현재 이 폰이 존재하는 필드의 피직스 시스템을 리턴합니다.
        /// </summary>
        public virtual JFieldPhysics FieldPhysics
        {
            get
            {
                // CurrentField is read once, so the check and the access see the same field. With
                // no field this returns null instead of throwing.
                var field = CurrentField;
                return field == null ? null : field.FieldPhysics;
            }
        }

        /// <summary>
        /// 현재 필드 내의 위치 타일을 리턴합니다.
        /// </summary>
        public virtual JFieldTile CurrentFieldTile
        {
            get { return GamePawn.CurrentFieldTile; }
        }

        /// <summary>
        /// 캐릭터의 공통 데이터에 엑세스 합니다.
        /// </summary>
        public JNetData_GamePawn NetData
        {
            get { return GamePawn.NetData; }
        }
       
        /// <summary>
        /// 대상이 되는 폰의 네트워크 주체를 리턴합니다.
        /// </summary>
        public virtual JGamePawn NetworkOwner
        {
            get { return GamePawn.NetworkOwner; }
        }

        /// <summary>
        /// 대상이 되는 폰의 네트워크 주체의 Guid 를 리턴합니다.
        /// </summary>
        public virtual long NetworkOwnerGuid
        {
            get { return GamePawn.NetworkOwnerGuid; }
        }      

        /// <summary>
        /// 대상이 되는 폰이 사용하는 피직스 시스템을 리턴합니다.
        /// </summary>
        public virtual JGamePawnRigidbody PawnRigidbody
        {
            get { return GamePawn.PawnRigidbody; }
        }

        /// <summary>
        /// 대상이 되는 폰의 네트워크 데이터를 처리하는 오브젝트를 리턴합니다.
        /// </summary>
        public virtual JGameInstance GameInstance
        {
            get { return GamePawn.GameInstance; }
        }

        public virtual JNetDataCenter NetDataCenter
        {
            get { return GameInstance.NetDataCenter; }
        }

        /// <summary>
        /// 자신의 대상 폰에 네트워킹 메시지를 전달합니다.
        /// </summary>
        public override JNetSendResult NetSendMessage(JObject sender, eNetPeerType targetPeer, eNetMulticastType multicastType, JNetMessage message)
        {
            // With no pawn attached, the message goes through the base implementation instead of
            // being dropped.
            if (GamePawn == null)
                return base.NetSendMessage(sender, targetPeer, multicastType, message);

            return GamePawn.NetSendMessage(sender, targetPeer, multicastType, message);
        }
    }
}
