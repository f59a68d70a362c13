/*
 * Base network record for anything placed in a field: id, owner, position, yaw, field and team,
 * with Guid mapped to GamePawnID. Rotation is stored only as the Y angle, so setting a rotation
 * keeps its yaw and drops pitch and roll.
 */
using System;
using UnityEngine;

namespace Zensator.Game
{
    [Serializable]
    public class JNetData_GamePawn : JNetData
    {
        public long GamePawnID         = 0;
        public long NetworkOwnerID = 0;

        public Vector3 Position        = Vector3.zero;
        public float RotationY         = 0.0f;
        public long FieldID            = 0;
        public int TeamID              = 0;

        public override long Guid
        {
            get => GamePawnID;
            set => GamePawnID = value;
        }

        public virtual JDataInfo DataInfo       { get; set; }
        public Quaternion Rotation
        {
            get => Quaternion.Euler( 0.0f, RotationY, 0.0f );
            set => RotationY = value.eulerAngles.y;
        }

        public virtual string   Name            { get; set; } = "Name";
    }
}
