/*
 * Defines the collision layer mask and the delegate type for trigger-enter callbacks. Each
 * single-bit member is a Unity layer index shifted into a mask, and the composite members OR those
 * bits together so one physics query can test several groups at once.
 */
using Cysharp.Threading.Tasks;
using log4net;
using Zensator;
using Zensator.Animation;

using Zensator.Contents;
using Zensator.ContentsFilter;
using Zensator.Game;
using Zensator.Interface.UI;
using Zensator.LL;
using Zensator.Movement;
using Zensator.Network;
using Zensator.NetworkInput;
using Zensator.LowPacket;
using Zensator.Sound;
using Zensator.Playables;
using Calrovex.Surfaces;
using Calrovex.UI;
using Zensator.Extension;
using Zensator.FilePackManage;
using Zensator.Quest;
using Zensator.Pooling;
using Calrovex.Shader;
using Zensator.Shader;
using Zensator.Weather;
using Calrovex.MethodCaller;
using Calrovex.Reflection;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using UnityEngine.Video;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Zensator.Intrusion;
using Zensator.RPG;
using Zensator.DataContainer;
using UnityEngine.AI;
using Zensator.UDP;

namespace Zensator.Game
{
    [Flags]
    public enum eCollisionGroupMask
    {
        Default = 0,
        Ground = 1 << 3,    // 8
        Water = 1 << 4, // 16
        Character = 1 << 10,    // 1024
        Item = 1 << 11, // 2048
        Hitbox = 1 << 12,   // 4096
        Disabled = 1 << 13, // 8192
        Immovable = 1 << 14,    // 16384
        /// <summary>
        /// Default is 0 and adds no bit, so Host is just Ground | Water = 8 + 16 = 24.
        /// </summary>
        Host = Default | Ground | Water,  // 24
        /// <summary>
        /// Avatar = 24 + 1024 + 2048 = 3096, which adds the character and item layers to ground and
        /// water.
        /// </summary>
        Avatar = Host | Character | Item,   // 3096
        GameObject = Host | Hitbox,   // 4120
        /// <summary>
        /// Physics sets every bit except 8192 and 16384, including layers not named here. As a
        /// signed int it is ~24576 = -24577.
        /// </summary>
        Physics = ~(Disabled | Immovable),  // -24577
    }

    /// <summary>
    /// Receives the JTriggerCollider that fired and the Unity Collider that entered it.
    /// </summary>
    public delegate void OnTriggerEnterCollisionHandler(JTriggerCollider collider, Collider collision);
}
