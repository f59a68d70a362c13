/*
 * Handles animation frame events for a pawn. Each OnFrame_ method gets a string parameter, splits
 * it into tokens and then spawns effects, plays a sound, shakes the camera, raises a
 * collision-volume or named event, or reads trail settings. The camera handlers act only for the
 * local player, and OnFrame_ExecuteEvent acts only from the AutonomousProxy role upward. Numbers
 * are read with TryParse, so a malformed field becomes 0 instead of throwing; several handlers
 * return when the token count is wrong. PauseMoment freezes the Unity animator for a given time
 * and then restores its earlier speed.
 */
using DG.Tweening;
using UnityEngine;
using Zensator;
using Zensator.Network;

namespace Zensator
{
        public class JPawnAnimator : JAnimator
        {
                public virtual JPawn Pawn { get { return LegacyEntity as JPawn; } set { LegacyEntity = value; } }

                public virtual void OnFrame_Effect(string effect_name)
                {
                        JLogger.Write("[OnFrame_Effect]" + effect_name);
                        // Spawns at the animator's own position and rotation.
                        JEffectManager.Instance.SpawnAsync(effect_name, Position, Rotation);
                }

                public virtual void OnFrame_EffectBone(string param)
                {
                        // The format is effectName#boneName. Any other number of '#' parts is
                        // ignored.
                        string[] arrSpawners = param.Split('#');
                        if (arrSpawners.Length != 2)
                                return;

                        string strEffectName = arrSpawners[0];
                        string bone_name = arrSpawners[1];
                        // FindCustomSocket returns the pawn's transform when no child has that
                        // name. The null check below also falls back to this animator's transform.
                        Transform tmBone = Pawn.AttachmentController.FindCustomSocket(bone_name);
                        if (tmBone == null)
                                tmBone = transform;

                        // The bone is passed as the last argument, along with its world position
                        // and rotation.
                        JEffectManager.Instance.SpawnAsync(strEffectName, tmBone.position, tmBone.rotation, tmBone);
                }

                public virtual void OnFrame_EffectPos(string param)
                {
                        // The format is name#x#y#z#rx#ry#rz, exactly seven parts. For example,
                        // Fire#0#1#2#0#90#0 places the effect 1 up and 2 forward of the animator,
                        // turned 90 degrees about its up axis.
                        string[] arrSpawners = param.Split('#');
                        if (arrSpawners.Length != 7)
                                return;

                        string strEffectName = arrSpawners[0];

                        Vector3 offsetPos = Vector3.zero;
                        Vector3 offsetRot = Vector3.zero;
                        float.TryParse(arrSpawners[1], out offsetPos.x);
                        float.TryParse(arrSpawners[2], out offsetPos.y);
                        float.TryParse(arrSpawners[3], out offsetPos.z);
                        float.TryParse(arrSpawners[4], out offsetRot.x);
                        float.TryParse(arrSpawners[5], out offsetRot.y);
                        float.TryParse(arrSpawners[6], out offsetRot.z);

                        // Offsets are along the animator's right, up and forward axes, not the
                        // world axes.
                        Vector3 pos = Position + (RightDirection * offsetPos.x + UpDirection * offsetPos.y + ForwardDirection * offsetPos.z);
                        Quaternion rot = Rotation * Quaternion.Euler(offsetRot);

                        JEffectManager.Instance.SpawnAsync(strEffectName, pos, rot);
                }

                public virtual void OnFrame_Sound(string message)
                {
                        if (null == JSoundManager.Instance)
                                return;

                        // The format is name volume minDist maxDist, separated by spaces. Fewer
                        // than four tokens makes the method return.
                        string[] tokens = message.Split(' ');
                        if (tokens.Length <= 3)
                                return;

                        string soundName = tokens[0];
                        float volume = 0;
                        float minDist = 0, maxDist = 0;
                        float.TryParse(tokens[1], out volume);
                        float.TryParse(tokens[2], out minDist);
                        float.TryParse(tokens[3], out maxDist);
                        // The distances are passed before the volume, and the sound plays at the
                        // pawn's position. WrapErrors is applied to the returned task.
                        JSoundManager.Instance.PlayEffectAsync(soundName, Pawn.Position, minDist, maxDist, volume).WrapErrors();
                }

                public virtual void OnFrame_Camera(int shake_type)
                {
                        if (Pawn.IsLocalPlayer == false) //클라에서만 호출하세요.
                                return;

                        JCameraController.Current.ShakePosition();
                }

                public virtual void OnFrame_CameraShake(string message)
                {
                        if (Pawn.IsLocalPlayer == false)
                                return;

                        // The format is type [time [vibrato [randomness]]], and each later field
                        // is optional. An omitted field keeps its default (0.1, 1, 1), but a field
                        // that fails to parse becomes 0.
                        string[] tokens = message.Split(' ');
                        if (tokens.Length == 0)
                                return;

                        int shake_type = 0;
                        float time = 0.1f;
                        float vibrato = 1.0f;
                        float randomness = 1.0f;
                        int.TryParse(tokens[0], out shake_type);

                        if (tokens.Length > 1)
                        {
                                float.TryParse(tokens[1], out time);
                                if (tokens.Length > 2)
                                {
                                        float.TryParse(tokens[2], out vibrato);
                                        if (tokens.Length > 3)
                                                float.TryParse(tokens[3], out randomness);
                                }
                        }
                }

                public virtual void OnFrame_CameraZoom(string message)
                {
                        if (Pawn.IsLocalPlayer == false)
                                return;

                        // The format is time [fovOffset]. fovOffset stays 1.0 when it is omitted.
                        string[] tokens = message.Split(' ');
                        if (tokens.Length == 0)
                                return;

                        float time = 0f;
                        float fov_offset = 1.0f;
                        float.TryParse(tokens[0], out time);
                        if (tokens.Length > 1)
                        {
                                float.TryParse(tokens[1], out fov_offset);
                        }
                }

                public virtual void OnFrame_CollisionVolume(string message)
                {
                        // The format is id,power,activeFrame,hitDelay,reactDelay. Extra fields are
                        // ignored and fewer than five makes the method return. For example,
                        // 3,10,6,0.1,0.2 gives volume 3, power 10 and ActiveDuration =
                        // JUtil.FrameToTime(6).
                        string[] tokens = message.Split(',');
                        if (tokens.Length < 5)
                                return;

                        var frame_data = new JAttackFrameData();
                        int ActiveFrame = 0;
                        int.TryParse(tokens[0], out frame_data.CollisionVolumeId);
                        float.TryParse(tokens[1], out frame_data.AttackPower);
                        int.TryParse(tokens[2], out ActiveFrame);
                        float.TryParse(tokens[3], out frame_data.HitDelay);
                        float.TryParse(tokens[4], out frame_data.ReactDelay);
                        frame_data.ActiveDuration = JUtil.FrameToTime(ActiveFrame);

                        OnFrame_CollisionVolumeImpl(frame_data);
                }

                /// <summary>
                /// Virtual, so subclasses can handle the data themselves. The base logs the id and
                /// sends OnAttackCollisionVolume with the data to this GameObject.
                /// </summary>
                public virtual void OnFrame_CollisionVolumeImpl(JAttackFrameData col_data)
                {
                        JLogger.Write("OnFrame_CollisionVolumeImpl:" + col_data.CollisionVolumeId.ToString());

                        JEventHandler.ExecuteEvent(gameObject, "OnAttackCollisionVolume", col_data);
                }

                public virtual void OnFrame_MotionTrail(string data)
                {
                        // Only the first space-separated token is read. It holds '#'-separated
                        // key:value entries with case-insensitive keys, and entries without ':' or
                        // with unknown keys are skipped.
                        string[] tokens = data.Split(' ');
                        if (tokens.Length == 0)
                                return;

                        string[] infos = tokens[0].Split('#');
                        float fGhostDelay = 0.05f; //간격
                        int nGhostCount = 0;//몇개 까지 만들지?
                        float fGhostTime = 1;// 개당 출력시간
                        Color extraColor1 = Color.white;
                        Color extraColor2 = Color.white;
                        float fLifeTime = 0;
                        float fRimMul = 0;
                        float fRimPow = 0;
                        foreach (var info in infos)
                        {
                                string[] infoSub = info.Split(':');
                                if (infoSub.Length >= 2)
                                {
                                        switch (infoSub[0].ToLower())
                                        {
                                                case "ghostdelay":
                                                        float.TryParse(infoSub[1], out fGhostDelay);
                                                        break;
                                                case "ghostcount":
                                                        int.TryParse(infoSub[1], out nGhostCount);
                                                        break;
                                                case "ghosttime":
                                                        float.TryParse(infoSub[1], out fGhostTime);
                                                        break;
                                                case "color1":
                                                case "color2":
                                                        // Colors are written r_g_b_a and filled in that
                                                        // order through the Color indexer. Components left
                                                        // out stay 0 from new Color(), so color1:1_0.5 gives
                                                        // (1, 0.5, 0, 0).
                                                        string[] strRGBA = infoSub[1].Split('_');
                                                        Color color = new Color();
                                                        for (int i = 0; i < strRGBA.Length; i++)
                                                        {
                                                                float colorValue = 0;
                                                                float.TryParse(strRGBA[i], out colorValue);
                                                                color[i] = colorValue;
                                                        }

                                                        if (infoSub[0].ToLower() == "color1")
                                                        {
                                                                extraColor1 = new Color(color.r, color.g, color.b, color.a);
                                                        }
                                                        else
                                                        {
                                                                extraColor2 = new Color(color.r, color.g, color.b, color.a);
                                                        }
                                                        break;
                                                case "lifetime":
                                                        float.TryParse(infoSub[1], out fLifeTime);
                                                        break;
                                                case "rimmul":
                                                        fRimMul = 0;
                                                        float.TryParse(infoSub[1], out fRimMul);
                                                        break;
                                                case "rimpow":
                                                        fRimPow = 0;
                                                        float.TryParse(infoSub[1], out fRimPow);
                                                        break;
                                        }
                                }
                        }
                }

                public virtual void OnFrame_Movement(string sequence_id)
                {
                        eNetRole currentRole = NetRole;
                }

                public virtual void OnFrame_ExecuteEvent(string event_name)
                {
                        // Relies on the ordering of eNetRole values: any role below
                        // AutonomousProxy returns without raising the event.
                        if (NetRole < eNetRole.AutonomousProxy)
                                return;
                        // The event is sent to the pawn's GameObject.
                        JEventHandler.ExecuteEvent(Pawn.gameObject, event_name);
                }

                public virtual void OnFrame_Projectile(string strEventParams)
                {
                }
                public virtual void OnFrame_ProjectileDataInfo(JDataInfo_MotionFrameEvent frameEvent)
                {
                }
                public virtual void OnFrame_LookAtTarget(string strEventParams)
                {
                }

                #region BlendTree at OnFrame
                /// <summary>
                /// Each call schedules its own restore through DelayRun after the given duration.
                /// For example, at speed 1.5, PauseMoment(0.2) sets the speed to 0 and restores 1.5
                /// after 0.2.
                /// </summary>
                public void PauseMoment(float duration)
                {
                        // A pause started during another keeps the speed from before the first.
                        if (_unityAnimator.speed != 0)
                                _speedBeforePause = _unityAnimator.speed;
                        _unityAnimator.speed = 0;

                        DelayRun(duration, () =>
                        {
                            _unityAnimator.speed = _speedBeforePause;
                        });
                }
                /// <summary>
                /// Starts at 1, so if the animator is already at speed 0 on the first call, the
                /// restore sets the speed to 1.
                /// </summary>
                protected float _speedBeforePause = 1;
                
                public void SetBlendTime(float fBlendTime)
                {
                }

                public void SetBlendTime(int nBlendTime)
                {
                }
                #endregion

                /// <summary>
                /// Carries one collision-volume event from OnFrame_CollisionVolume. ActiveDuration
                /// is converted from frames by JUtil.FrameToTime.
                /// </summary>
                public class JAttackFrameData
                {
                        public int CollisionVolumeId;
                        public float ActiveDuration;
                        public float AttackPower;
                        public float HitDelay;
                        public float ReactDelay;
                }
        }
}
