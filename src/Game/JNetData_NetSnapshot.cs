/*
 * Two serializable network records. One holds a frame of a player's input: its sequence number,
 * frame time, target pawn, mouse, key lists and camera. The other holds a pawn's state: position,
 * rotation and action code, plus the last processed input number.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Zensator.Game
{
    [Serializable]
    public class JNetData_NetSnapshotInput : JNetData
    {
        public int InputSequenceNumber;
        public float DeltaTime;
        public long GamePawnID;

        // Keyboard and Mouse Input
        public Vector3 MousePosition;
        public Vector2 MouseMovement;
        public int MouseWheel;
        public int MouseLeftTouch;
        public int MouseRightTouch;

        // Keyboard Input
        public List<KeyCode> PressedKeys = new List<KeyCode>();
        public List<KeyCode> HoldKeys = new List<KeyCode>();
        public List<KeyCode> ReleasedKeys = new List<KeyCode>();
        public List<KeyCode> DoubleKeys = new List<KeyCode>();

        // Camera Transform
        public Vector3 CameraPosition;
        public Quaternion CameraRotation;
        public float CameraRotationYAxis;
        public float CameraAddRotationXAxis;
    }

    [Serializable]
    public class JNetData_NetSnapshotGamePawn : JNetData
    {
        public long GamePawnID;
        public int LastProcessedInput;
        public Vector3 Position;
        public Quaternion Rotation;
        public int ActionCode;        // Action Chart Code
    }
}
