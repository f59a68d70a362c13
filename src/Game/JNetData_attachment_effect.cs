/*
 * Serializable effect payloads: a base with an asset name, position and rotation, and attachment
 * types that add a unit GUID and per-shape targeting fields. All are plain fields with no logic.
 */
using System;
using UnityEngine;

namespace Zensator.Game {
    [System.Serializable]
    public class JNetData_effect : JNetData
    {
        public String AssetName;
        public Vector3 Position;
        public Quaternion Rotation;
    }
    [System.Serializable]
    public class JNetData_attachment : JNetData_effect
    {
        public long AttachmentUnitGUID;
    }
    [System.Serializable]
    public class JNetData_attachment_aoe : JNetData_attachment
    {
        public long TargetGUID;
        public Vector3 TargetPosition;
        public int CasterTeamid;
        public float Range; 
        public float Scale;
        public float Width;
        public float Angle;
    }
    [System.Serializable]
    public class JNetData_attachment_ray : JNetData_attachment
    {
        public long TargetGUID;
        public Vector3 TargetPosition;
        public long CasterGUID;
        public int Team;
        public int Type; 
        public float Distance;
        public float Thickness;
    }
    /// <summary>
    /// Carries the same fields as JNetData_attachment_aoe but derives from JNetData_attachment
    /// directly, so a type test for the aoe class does not match it.
    /// </summary>
    [System.Serializable]
    public class JNetData_remote_area : JNetData_attachment
    {
        public long TargetGUID;
        public Vector3 TargetPosition;
        public int CasterTeamid;
        public float Range; 
        public float Scale;
        public float Width;
        public float Angle;
    }

    /// <summary>
    /// Adds only a target GUID to the attachment fields.
    /// </summary>
    [System.Serializable]
    public class JNetData_attachment_chain : JNetData_attachment {
        public long TargetGUID;
    }
}
