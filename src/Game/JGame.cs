using log4net;
using Zensator;
using Zensator.Game;
using Zensator.Network;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Zensator.Game
{
    /// <summary>
    /// Each bit is a Unity layer index shifted into a layer mask (Ground is layer 3, Character is
    /// layer 10). Composites: Host = 8 | 16 = 24. Avatar = 24 + 1024 + 2048 = 3096. GameObject = 24
    /// + 4096 = 4120. Physics sets every bit except Disabled and Immovable, so it includes layers
    /// not named here. There is no [Flags] attribute, so ToString on a composite prints the number.
    /// </summary>
#if false // duplicate: eCollisionGroupMask in EDefine.cs (CCGM_* members) is the one built and used
    public enum eCollisionGroupMask
    {
        Default = 0,
        Ground = 1 << 3, // 8
        Water = 1 << 4, // 16
        Character = 1 << 10, // 1024
        Item = 1 << 11, // 2048
        Hitbox = 1 << 12, // 4096
        Disabled = 1 << 13, // 8192
        Immovable = 1 << 14, // 16384
        /// <summary>
        /// Default is 0 and adds no bit.
        /// </summary>
        Host = Default | Ground | Water, // 24
        Avatar = Host | Character | Item, // 3096
        GameObject = Host | Hitbox, // 4120
        Physics = ~(Disabled | Immovable), // -24577
    }
#endif

    public delegate void OnTriggerEnterCollisionHandler(JTriggerCollider collider, UnityEngine.Collider collision);

    /// <summary>
    /// LayerMask selects the layers to test. ExceptionsAvatars lists ids to leave out of the
    /// result.
    /// </summary>
    public struct JCollisionDetectOption
    {
        public eCollisionGroupMask LayerMask;
        public long[] ExceptionsAvatars;
    }

    public interface IForceObject
    {
        void AddForce(Vector3 force);
        void AddForce(Vector3 force, int frames);
    }

    internal interface IGamePawnComponent
    {
        JPawn Pawn { get; set; }
        JGameScene CurrentScene { get; set; }
        JPawnAnimator PawnAnimation { get; }
        JPawnAttachmentController AttachmentController { get; }
        JGamePawn GamePawn { get; }
        JFieldScene CurrentField { get; }
        JFieldTile CurrentFieldTile { get; }
        JNetData_GamePawn NetData { get; }
        JGamePawn NetworkOwner { get; }
        long NetworkOwnerGuid { get; }
        JGamePawnRigidbody PawnRigidbody { get; }
        JGameInstance GameInstance { get; }
    }

    public interface IHitboxItem
    {
        void HitboxCollision(UnityEngine.Collision other);
    }

    public interface IInteractable
    {
        int GetInteractableID();
        bool CanInteract();
        void Interact();
        bool RequiresTargetInteractorPosition();
        Quaternion GetTargetInteractorRotation();
        Vector3 GetTargetInteractorPosition(Transform interactorTransform);
    }

    public interface IInteractableTarget
    {
        bool CanInteract(UnityEngine.GameObject character);
        void Interact(UnityEngine.GameObject character);
    }

    public interface ILookSource
    {
        UnityEngine.GameObject GameObject { get; }
        Transform Transform { get; }
        float LookDirectionDistance { get; }
        float Pitch { get; }
        Vector3 LookPosition();
        Vector3 LookDirection(bool characterLookDirection);
        Vector3 LookDirection(Vector3 lookPosition, bool characterLookDirection, int layerMask, bool useRecoil);
    }

    /// <summary>
    /// LastInputSequenceNumber records the last input sequence applied, which lets a snapshot be
    /// matched against the inputs that produced it.
    /// </summary>
    public interface INetSnapshotPawn
    {
        void ApplyNetSnapshotInput(JNetData_NetSnapshotInput netSyncInput);
        JNetData_NetSnapshotGamePawn GetNetSnapshotState();
        int LastInputSequenceNumber { get; set; }
        void ApplyNetSnapshot(JNetData_NetSnapshotGamePawn netSnapshot);
    }

    /// <summary>
    /// Members are addressed by a long guid. Add and Remove return bool to report whether the group
    /// changed.
    /// </summary>
    public interface IObjectGroup<T> where T : JObject
    {
        bool Add(T item);
        bool Remove(T item);
        bool Remove(long guid);
        void Clear();
        IEnumerable<T> ToEnumerable();
        T Find(long guid);
        bool Contains(long guid);
    }

    public interface IThrownObject
    {
        void ApplyThrowForce(UnityEngine.GameObject originator, Vector3 force, Vector3 torque);
    }

    public interface IUseableItem
    {
        string GetUseInputName(bool dualWield);
        bool TryUse();
        bool CanUse();
        bool InUse();
        void TryStopUse();
        void Used();
    }

    /// <summary>
    /// These codes overlap JNetworkProtocol numerically (1001 to 1004 exist in both tables), so a
    /// code identifies a message only together with the table it was sent under.
    /// </summary>
    public static class JNetMessageType
    {
        public const int SYNC_TRANSFORM = 1000;
        public const int SYNC_PARAMS = 1001;
        public const int SYNC_EFFECT_CREATE = 1002;
        public const int SYNC_EFFECT_DESTROY = 1003;
        public const int SYNC_FIELD_UNIT_DESTORY = 1004;
    }

    /// <summary>
    /// Notification codes run from 1001 upward. Client and field-server sync codes use the 2000
    /// range.
    /// </summary>
    public static class JNetworkProtocol
    {
        public const int Noti_EnterFieldAvatar = 1001;
        public const int Noti_FieldRemovePawn = 1002;
        public const int Noti_FieldTalk = 1003;
        public const int Noti_Movement = 1004;
        public const int Noti_PlayerAction = 1005;
        public const int Noti_AvatarDamage = 1006;
        public const int Noti_FieldItem = 1007;
        public const int C2FS_SyncInput = 2005;
        public const int FS2Noti_NetSnapshot = 2006;
    }
}
