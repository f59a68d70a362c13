/*
 * Static, stateless helpers for reading action-script and action-chart data. Most turn a text
 * field into an enum value; others hash names, search lists of hash codes, unpack hex colors, pack
 * unit normals into colors and back, and turn directions into vectors or angles. Most parsers
 * compare exact, case-sensitive text, and every parser returns a fixed fallback value for
 * unrecognized text instead of throwing; all of them except StringToPhysicsMaterialType also
 * accept null. Some helpers pair up: StringToMoveDirection gives the enum that ToDirection turns
 * into a vector, FromNormal3D and ToNormal3D invert each other, and the physics-material and
 * compare-type converters map between text and enum in both directions.
 */
namespace Zensator.Game {
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    
    
    public class JGameUtil {
        
        /// <summary>
        /// The same code for the same string in every process (action codes travel in net messages;
        /// the runtime string hash differs from process to process). A null string throws.
        /// </summary>
        public static int ComputeHashCode(string pSzString) {
            // Starts at zero, so an empty string hashes to 0.
            int nRet = 0;
            // Polynomial hash with multiplier 31 over the UTF-16 code units; unchecked lets
            // overflow wrap instead of throwing even in a checked build. For "ab": 0*31+97 = 97,
            // then 97*31+98 = 3105. Changing the multiplier, the start value or the order would
            // make new codes disagree with codes computed by the unchanged formula on the other
            // side of a message.
            foreach (char c in pSzString) nRet = unchecked(nRet * 31 + c);
            return nRet;
        }
        
        /// <summary>
        /// Takes eight characters as pairs in the order A, R, G, B. Each pair is parsed as a
        /// hexadecimal number on a 0..255 scale, so "FF00AA80" gives a=1, r=0, g=170/255,
        /// b=128/255. A null string gives the
        /// default color with every channel set to 255. A string shorter than eight characters
        /// throws.
        /// </summary>
        public static Color StringHexToColor(string strValue) {
            Color col = new Color(255, 255, 255, 255);
            if ((strValue == null)) {
                return col;
            }
            // Each Substring takes one two-character pair; with base 16, Convert.ToInt32 reads
            // upper- and lower-case digits alike, so "ff" and "FF" both give 255, while a non-hex
            // character throws FormatException. Characters after the eighth are ignored.
            int iA = Convert.ToInt32(strValue.Substring(0, 2), 16);
            int iR = Convert.ToInt32(strValue.Substring(2, 2), 16);
            int iG = Convert.ToInt32(strValue.Substring(4, 2), 16);
            int iB = Convert.ToInt32(strValue.Substring(6, 2), 16);
            // Dividing by 255f rather than 255 keeps the division in floating point; integer
            // division would give 0 for every channel below 255 and 1 only for 255.
            col.a = iA / 255f;
            col.r = iR / 255f;
            col.g = iG / 255f;
            col.b = iB / 255f;
            return col;
        }
        
        /// <summary>
        /// Builds the rotation that turns Vector3.forward (+Z) onto direction and reads its Euler
        /// angles in degrees; the z (roll) angle is dropped. For direction (1, 0, 0) this gives x =
        /// 0 and y = 90.
        /// </summary>
        public static void GetRotationAngle(Vector3 direction, out float outRotationX, out float outRotationY) {
            Vector3 eulerRotation = Quaternion.FromToRotation(Vector3.forward, direction).eulerAngles;
            // eulerAngles reports each angle in 0..360, so an upward direction (0, 1, 0) gives x =
            // 270, not -90; callers comparing with negative angles must wrap them first.
            outRotationX = eulerRotation.x;
            outRotationY = eulerRotation.y;
        }
        
        /// <summary>
        /// Packs a unit normal into a color, one component per channel, so the components are
        /// expected to lie in -1..1; anything outside that leaves the 0..255 byte range before the
        /// cast. For n = (1, 0, -1): x gives 255, y gives 127 and z gives 0, so the result is
        /// Color32(0, 127, 255, 255).
        /// </summary>
        public static Color32 FromNormal3D(Vector3 n) {
            // 0.5f * 255f is 127.5, so -1 maps to 0 and 1 to 255; the byte cast truncates, so 0
            // maps to 127 rather than 128.
            byte x = ((byte)(((n.x + 1f) 
                        * (0.5f * 255f))));
            byte y = ((byte)(((n.y + 1f) 
                        * (0.5f * 255f))));
            byte z = ((byte)(((n.z + 1f) 
                        * (0.5f * 255f))));
            // Color32 takes r, g, b, a in that order, so z lands in red and x in blue, the reverse
            // of the argument order; alpha is always 255. ToNormal3D reads the channels back with
            // the same swap.
            return new Color32(z, y, x, 255);
        }
        
        /// <summary>
        /// Inverts FromNormal3D by computing c / 127.5 - 1 per channel, with blue read as x and red
        /// as z. The truncation done in packing is not undone, so a component of 0 packed as 127
        /// comes back as about -0.0039, and the vector is not renormalized.
        /// </summary>
        public static Vector3 ToNormal3D(Color32 c) {
            Vector3 n = default(Vector3);
            // Dividing by 127.5f undoes the packing scale: 255 gives 1 and 0 gives -1.
            n.x = ((float)(c.b) / 127.5f - 1f);
            n.y = ((float)(c.g) / 127.5f - 1f);
            n.z = ((float)(c.r) / 127.5f - 1f);
            return n;
        }
        
        /// <summary>
        /// Tells whether an action code is allowed by a list of codes; a null list throws
        /// NullReferenceException on Count.
        /// </summary>
        public static bool FindActionIndex(int uiActionIndexHashCode, List<int> lstActionIndexHashCode) {
            // An empty list means no restriction, so every code is accepted and true comes back
            // without searching.
            if ((lstActionIndexHashCode.Count == 0)) {
                return true;
            }
            // Linear search for an exact match; duplicates in the list make no difference to the
            // result.
            for (int i = 0; (i < lstActionIndexHashCode.Count); i = (i + 1)) {
                if ((uiActionIndexHashCode == lstActionIndexHashCode[i])) {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Turns the name into a code with string.GetHashCode and delegates the search to the int
        /// overload; a null name throws NullReferenceException before any search.
        /// </summary>
        public static bool FindVariableValue(List<JActionScriptVariable> varList, string pStrName, ref int iValue) {
            int uiCode = pStrName.GetHashCode();
            return JGameUtil.FindVariableValue(varList, uiCode, ref iValue);
        }
        
        /// <summary>
        /// Linear search that stops at the first entry whose HashCode equals uiCode, so with
        /// duplicate codes the earliest entry wins. An empty list returns false at once.
        /// </summary>
        public static bool FindVariableValue(List<JActionScriptVariable> varList, int uiCode, ref int iValue) {
            for (int i = 0; (i < varList.Count); i = (i + 1)) {
                if ((varList[i].HashCode == uiCode)) {
                    // iValue is written only on a match; on a miss the caller's value is left as
                    // it was, so callers must check the returned bool before trusting it.
                    iValue = varList[i].Value;
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Maps a move direction to a vector on the XZ plane, with +Z as front and +X as right; Y
        /// is always 0. Any value without a case falls back to front, (0, 0, 1).
        /// </summary>
        public static Vector3 ToDirection(eActionScriptMoveDirection dirType) {
            switch (dirType) {
                case eActionScriptMoveDirection.Front:
                return new Vector3(0f, 0f, ((float)(1)));
                case eActionScriptMoveDirection.Back:
                return new Vector3(0f, 0f, ((float)(-1)));
                case eActionScriptMoveDirection.Left:
                return new Vector3(((float)(-1)), 0f, 0f);
                case eActionScriptMoveDirection.Right:
                return new Vector3(((float)(1)), 0f, 0f);
                case eActionScriptMoveDirection.FrontLeft:
                // Diagonals are normalized so they have length 1 like the straight directions
                // instead of about 1.414: (-1, 0, 1) becomes about (-0.707, 0, 0.707).
                return new Vector3(((float)(-1)), 0f, ((float)(1))).normalized;
                case eActionScriptMoveDirection.FrontRight:
                return new Vector3(((float)(1)), 0f, ((float)(1))).normalized;
                case eActionScriptMoveDirection.BackLeft:
                return new Vector3(((float)(-1)), 0f, ((float)(-1))).normalized;
                case eActionScriptMoveDirection.BackRight:
                return new Vector3(((float)(1)), 0f, ((float)(-1))).normalized;
                default:
                return new Vector3(0f, 0f, ((float)(1)));
            }
        }
        
        /// <summary>
        /// Exact, case-sensitive match against eight joint names; "fixed" in lower case, for
        /// example, is not recognized.
        /// </summary>
        public static eActionScriptJointType StringToJointType(string strJointType) {
            if ((strJointType == "Fixed")) {
                return eActionScriptJointType.JOINT_FIXED;
            }
            else {
                if ((strJointType == "Cloth")) {
                    return eActionScriptJointType.JOINT_CLOTH;
                }
                else {
                    if ((strJointType == "RagDoll")) {
                        return eActionScriptJointType.JOINT_RAGDOLL;
                    }
                    else {
                        if ((strJointType == "Elbow")) {
                            return eActionScriptJointType.JOINT_ELBOW;
                        }
                        else {
                            if ((strJointType == "Knee")) {
                                return eActionScriptJointType.JOINT_KNEE;
                            }
                            else {
                                if ((strJointType == "LHip")) {
                                    return eActionScriptJointType.JOINT_LHIP;
                                }
                                else {
                                    if ((strJointType == "RHip")) {
                                        return eActionScriptJointType.JOINT_RHIP;
                                    }
                                    else {
                                        if ((strJointType == "Blade")) {
                                            return eActionScriptJointType.JOINT_BLADE;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached for null, empty and every unlisted name, since == on strings returns false
            // for null instead of throwing.
            return eActionScriptJointType.JOINT_NONE;
        }
        
        /// <summary>
        /// Maps a collision-group name to a layer by exact, case-sensitive match; bIsBigMonster
        /// matters for one name only.
        /// </summary>
        public static eGameObjectLayer StringToCollisionGroup(string pszCollisionGroup, bool bIsBigMonster = false) {
            if ((pszCollisionGroup == "PC")) {
                return eGameObjectLayer.CCG_CHARACTER_PC;
            }
            else {
                if ((pszCollisionGroup == "Monster")) {
                    return eGameObjectLayer.CCG_CHARACTER_MONSTER;
                }
                else {
                    if ((pszCollisionGroup == "NoCollision")) {
                        return eGameObjectLayer.CCG_CHARACTER_NO_COLLISION;
                    }
                    else {
                        if ((pszCollisionGroup == "BigMonster")) {
                            return eGameObjectLayer.CCG_CHARACTER_BIG_MONSTER;
                        }
                        else {
                            if ((pszCollisionGroup == "GMK")) {
                                return eGameObjectLayer.CCG_CHARACTER_GMK;
                            }
                            else {
                                if ((pszCollisionGroup == "VillagePC")) {
                                    return eGameObjectLayer.CCG_CHARACTER_VILLAGE_PC;
                                }
                                else {
                                    if ((pszCollisionGroup == "VillageNPC")) {
                                        return eGameObjectLayer.CCG_CHARACTER_VILLAGE_NPC;
                                    }
                                    else {
                                        // Plain "Collision" is the only name whose result depends
                                        // on bIsBigMonster: false gives CCG_COLLISIONOBJECT and
                                        // true gives CCG_COLLISIONMONSTER, the same layers that
                                        // "CollisionObject" and "CollisionMonster" select whatever
                                        // the flag.
                                        if ((pszCollisionGroup == "Collision")) {
                                            if ((bIsBigMonster == false)) {
                                                return eGameObjectLayer.CCG_COLLISIONOBJECT;
                                            }
                                            else {
                                                return eGameObjectLayer.CCG_COLLISIONMONSTER;
                                            }
                                        }
                                        else {
                                            if ((pszCollisionGroup == "CollisionMonster")) {
                                                return eGameObjectLayer.CCG_COLLISIONMONSTER;
                                            }
                                            else {
                                                if ((pszCollisionGroup == "CollisionObject")) {
                                                    return eGameObjectLayer.CCG_COLLISIONOBJECT;
                                                }
                                                else {
                                                    if ((pszCollisionGroup == "Ride")) {
                                                        return eGameObjectLayer.CCG_RIDEMONSTER;
                                                    }
                                                    else {
                                                        if ((pszCollisionGroup == "Bone")) {
                                                            return eGameObjectLayer.CCG_CHARACTERBONE;
                                                        }
                                                        else {
                                                            if ((pszCollisionGroup == "Dynamic")) {
                                                                return eGameObjectLayer.CCG_CHARACTERBONE_DYNAMIC;
                                                            }
                                                            else {
                                                                if ((pszCollisionGroup == "Rag_Bone")) {
                                                                    return eGameObjectLayer.CCG_RAGDOLLBONE;
                                                                }
                                                                else {
                                                                    if ((pszCollisionGroup == "Rag_Dynamic")) {
                                                                        return eGameObjectLayer.CCG_RAGDOLLBONE_DYNAMIC;
                                                                    }
                                                                    else {
                                                                        if ((pszCollisionGroup == "NoCollision_Dynamic")) {
                                                                            return eGameObjectLayer.CCG_NO_COLLISION_DYNAMIC;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Null, empty and unlisted names all end up here with CCG_NOTTHING.
            return eGameObjectLayer.CCG_NOTTHING;
        }
        
        /// <summary>
        /// Only "Frame" gives false; "Time", null and every other string give true, so unknown text
        /// is treated the same as "Time".
        /// </summary>
        public static bool StringToBoolTypeTimeStandard(string strValue) {
            switch (strValue) {
                case "Frame":
                return false;
                case "Time":
                return true;
                default:
                return true;
            }
        }
        
        public static eWeaponType ConvertToWeaponType(string XmlName) {
            return eWeaponType.TwoHandNear;
        }
        
        /// <summary>
        /// Exact match over fourteen movement names. Unrecognized or null text falls back to
        /// NormalMove, the same result as "NormalMove" itself, so a misspelt name cannot be told
        /// apart from an explicit NormalMove by the result.
        /// </summary>
        public static eActionChartMovementType StringToMovementType(string pszType) {
            if ((pszType == "NormalMove")) {
                return eActionChartMovementType.NormalMove;
            }
            else {
                if ((pszType == "RootMotion")) {
                    return eActionChartMovementType.RootMotion;
                }
                else {
                    if ((pszType == "NormalJump")) {
                        return eActionChartMovementType.NormalJump;
                    }
                    else {
                        if ((pszType == "AimRotation")) {
                            return eActionChartMovementType.AimRotation;
                        }
                        else {
                            if ((pszType == "AimRotationMove")) {
                                return eActionChartMovementType.AimRotationMove;
                            }
                            else {
                                if ((pszType == "AimRange")) {
                                    return eActionChartMovementType.AimRange;
                                }
                                else {
                                    if ((pszType == "Jump")) {
                                        return eActionChartMovementType.Jump;
                                    }
                                    else {
                                        if ((pszType == "ShortJump")) {
                                            return eActionChartMovementType.ShortJump;
                                        }
                                        else {
                                            if ((pszType == "UpRotation")) {
                                                return eActionChartMovementType.UpRotation;
                                            }
                                            else {
                                                if ((pszType == "NoneFlyRotation")) {
                                                    return eActionChartMovementType.NoneFlyRotation;
                                                }
                                                else {
                                                    if ((pszType == "FlyRotation")) {
                                                        return eActionChartMovementType.FlyRotation;
                                                    }
                                                    else {
                                                        if ((pszType == "FlyUpRotation")) {
                                                            return eActionChartMovementType.FlyUpRotation;
                                                        }
                                                        else {
                                                            if ((pszType == "FromAnimation")) {
                                                                return eActionChartMovementType.FromAnimation;
                                                            }
                                                            else {
                                                                if ((pszType == "FromCamera")) {
                                                                    return eActionChartMovementType.FromCamera;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return eActionChartMovementType.NormalMove;
        }
        
        /// <summary>
        /// The text is the member name without the Rotation suffix for most entries, e.g. "Camera"
        /// gives CameraRotation. The fallback for unknown text is CharacterRotation, not
        /// NoneRotation; only the exact string "None" gives NoneRotation.
        /// </summary>
        public static eActionChartRotationType StringToRotationType(string pszType) {
            if ((pszType == "None")) {
                return eActionChartRotationType.NoneRotation;
            }
            else {
                if ((pszType == "Camera")) {
                    return eActionChartRotationType.CameraRotation;
                }
                else {
                    if ((pszType == "Character")) {
                        return eActionChartRotationType.CharacterRotation;
                    }
                    else {
                        if ((pszType == "SlowCharacter")) {
                            return eActionChartRotationType.SlowCharacterRotation;
                        }
                        else {
                            if ((pszType == "FirstRotation")) {
                                return eActionChartRotationType.FirstRotation;
                            }
                            else {
                                if ((pszType == "FirstSetCamera")) {
                                    return eActionChartRotationType.FirstSetCamera;
                                }
                                else {
                                    if ((pszType == "QuarterView")) {
                                        return eActionChartRotationType.QuarterView;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return eActionChartRotationType.CharacterRotation;
        }
        
        /// <summary>
        /// Apart from "None", each name maps to the LEFTRIGHT_ member spelled in upper case, e.g.
        /// "Toward_NoRotate" gives LEFTRIGHT_TOWARD_NOROTATE. Unknown text and null give None, the
        /// same as "None".
        /// </summary>
        public static eActionChartMoveDirectionType StringToAddDirection(string pszType) {
            if ((pszType == "None")) {
                return eActionChartMoveDirectionType.None;
            }
            else {
                if ((pszType == "Toward")) {
                    return eActionChartMoveDirectionType.LEFTRIGHT_TOWARD;
                }
                else {
                    if ((pszType == "Back")) {
                        return eActionChartMoveDirectionType.LEFTRIGHT_BACK;
                    }
                    else {
                        if ((pszType == "TowardFixed")) {
                            return eActionChartMoveDirectionType.LEFTRIGHT_TOWARDFIXED;
                        }
                        else {
                            if ((pszType == "BackFixed")) {
                                return eActionChartMoveDirectionType.LEFTRIGHT_BACKFIXED;
                            }
                            else {
                                if ((pszType == "AllFixed")) {
                                    return eActionChartMoveDirectionType.LEFTRIGHT_ALLFIXED;
                                }
                                else {
                                    if ((pszType == "Toward_NoRotate")) {
                                        return eActionChartMoveDirectionType.LEFTRIGHT_TOWARD_NOROTATE;
                                    }
                                    else {
                                        if ((pszType == "Back_NoRotate")) {
                                            return eActionChartMoveDirectionType.LEFTRIGHT_BACK_NOROTATE;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return eActionChartMoveDirectionType.None;
        }
        
        /// <summary>
        /// Compares the text with the names of the eAvatarBodyState values 0 through 11 and returns
        /// the first match; unknown text gives Normal. A member whose value is 12 or higher is
        /// never matched.
        /// </summary>
        public static eAvatarBodyState StringToActionSituation(string pszType) {
            int types = 12;
            for (int i = 0; (i < types); i = (i + 1)) {
                eAvatarBodyState state = ((eAvatarBodyState)(i));
                // Casting an int to an enum never fails, and ToString gives the member name for a
                // defined value, so the loop needs no name table of its own.
                if ((pszType == state.ToString())) {
                    return state;
                }
            }
            return eAvatarBodyState.Normal;
        }
        
        /// <summary>
        /// The "Fall" names map to the JumpFall members with the same suffix, e.g. "FallLeft" gives
        /// JumpFallLeft. "None", unknown text and null all give None.
        /// </summary>
        public static eAvatarFlyState StringToActionFallCancelType(string pszType) {
            if ((pszType == "Fall")) {
                return eAvatarFlyState.JumpFall;
            }
            else {
                if ((pszType == "FallFront")) {
                    return eAvatarFlyState.JumpFallFront;
                }
                else {
                    if ((pszType == "FallLeft")) {
                        return eAvatarFlyState.JumpFallLeft;
                    }
                    else {
                        if ((pszType == "FallRight")) {
                            return eAvatarFlyState.JumpFallRight;
                        }
                        else {
                            if ((pszType == "FallBack")) {
                                return eAvatarFlyState.JumpFallBack;
                            }
                            else {
                                if ((pszType == "None")) {
                                    return eAvatarFlyState.None;
                                }
                                else {
                                    if ((pszType == "Fly")) {
                                        return eAvatarFlyState.Fly;
                                    }
                                    else {
                                        if ((pszType == "Swim")) {
                                            return eAvatarFlyState.Swim;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return eAvatarFlyState.None;
        }
        
        /// <summary>
        /// Exact match on three names; anything else, null included, gives None.
        /// </summary>
        public static eActionChartAddSpeedRate StringToActionAddSpeedRateType(string pszType) {
            if ((pszType == "None")) {
                return eActionChartAddSpeedRate.None;
            }
            else {
                if ((pszType == "Move")) {
                    return eActionChartAddSpeedRate.Move;
                }
                else {
                    if ((pszType == "Attack")) {
                        return eActionChartAddSpeedRate.Attack;
                    }
                }
            }
            return eActionChartAddSpeedRate.None;
        }
        
        /// <summary>
        /// Six names are recognized; the text "LeftCrossbow" maps to LeftCrossBow. Anything else
        /// gives Default.
        /// </summary>
        public static eActionChartBranch_ItemCheck StringToActionChackItemType(string pszType) {
            if ((pszType == "Right")) {
                return eActionChartBranch_ItemCheck.Right;
            }
            else {
                if ((pszType == "Left")) {
                    return eActionChartBranch_ItemCheck.Left;
                }
                else {
                    if ((pszType == "TwoHand")) {
                        return eActionChartBranch_ItemCheck.TwoHand;
                    }
                    else {
                        if ((pszType == "Both")) {
                            return eActionChartBranch_ItemCheck.Both;
                        }
                        else {
                            if ((pszType == "LeftBow")) {
                                return eActionChartBranch_ItemCheck.LeftBow;
                            }
                            else {
                                if ((pszType == "LeftCrossbow")) {
                                    return eActionChartBranch_ItemCheck.LeftCrossBow;
                                }
                            }
                        }
                    }
                }
            }
            return eActionChartBranch_ItemCheck.Default;
        }
        
        /// <summary>
        /// Only "Normal" and "CancelSkill" are recognized; other text, null included, gives None.
        /// </summary>
        public static eActionChartSkillUsable StringToActionUseSkillType(string pszType) {
            if ((pszType == "Normal")) {
                return eActionChartSkillUsable.Normal;
            }
            else {
                if ((pszType == "CancelSkill")) {
                    return eActionChartSkillUsable.CancelSkill;
                }
            }
            return eActionChartSkillUsable.None;
        }
        
        /// <summary>
        /// The text "FlyAttack" maps to FlyInAttack while the other cases use the member's own
        /// name. A null switch value goes to the default, so null and unknown text give Normal, the
        /// same as "Normal".
        /// </summary>
        public static eAvatarAttackType StringToActionAttackType(string strType) {
            switch (strType) {
                case "Normal":
                return eAvatarAttackType.Normal;
                case "Push":
                return eAvatarAttackType.Push;
                case "Down":
                return eAvatarAttackType.Down;
                case "Catch":
                return eAvatarAttackType.Catch;
                case "KnockDown":
                return eAvatarAttackType.KnockDown;
                case "FlyAttack":
                return eAvatarAttackType.FlyInAttack;
                case "Ice":
                return eAvatarAttackType.Ice;
                case "Rigid":
                return eAvatarAttackType.Rigid;
                case "DownFly":
                return eAvatarAttackType.DownFly;
                case "Fire":
                return eAvatarAttackType.Fire;
                case "TagetCatch":
                return eAvatarAttackType.TagetCatch;
                default:
                return eAvatarAttackType.Normal;
            }
        }
        
        /// <summary>
        /// "Toward" is accepted as a second name for Front, and unknown text and null also give
        /// Front. ToDirection turns the result into a vector, Front becoming (0, 0, 1).
        /// </summary>
        public static eActionScriptMoveDirection StringToMoveDirection(string strValue) {
            switch (strValue) {
                case "Toward":
                case "Front":
                return eActionScriptMoveDirection.Front;
                case "Left":
                return eActionScriptMoveDirection.Left;
                case "Right":
                return eActionScriptMoveDirection.Right;
                case "Back":
                return eActionScriptMoveDirection.Back;
                case "FrontLeft":
                return eActionScriptMoveDirection.FrontLeft;
                case "FrontRight":
                return eActionScriptMoveDirection.FrontRight;
                case "BackLeft":
                return eActionScriptMoveDirection.BackLeft;
                case "BackRight":
                return eActionScriptMoveDirection.BackRight;
                default:
                return eActionScriptMoveDirection.Front;
            }
        }
        
        /// <summary>
        /// Seven camera names map to the C9CCM_ member of the same name; unknown text and null fall
        /// back to C9CCM_Normal, the same as "Normal".
        /// </summary>
        public static eGameCameraSubMode_FieldAvatar StringToClientCameraMode(string strClientCameraMode) {
            if ((strClientCameraMode == "Normal")) {
                return eGameCameraSubMode_FieldAvatar.C9CCM_Normal;
            }
            else {
                if ((strClientCameraMode == "Shot")) {
                    return eGameCameraSubMode_FieldAvatar.C9CCM_Shot;
                }
                else {
                    if ((strClientCameraMode == "RangeShot")) {
                        return eGameCameraSubMode_FieldAvatar.C9CCM_RangeShot;
                    }
                    else {
                        if ((strClientCameraMode == "Bone")) {
                            return eGameCameraSubMode_FieldAvatar.C9CCM_Bone;
                        }
                        else {
                            if ((strClientCameraMode == "MaxCamera")) {
                                return eGameCameraSubMode_FieldAvatar.C9CCM_MaxCamera;
                            }
                            else {
                                if ((strClientCameraMode == "CheckOneAttack")) {
                                    return eGameCameraSubMode_FieldAvatar.C9CCM_CheckOneAttack;
                                }
                                else {
                                    if ((strClientCameraMode == "CheckFrameAttack")) {
                                        return eGameCameraSubMode_FieldAvatar.C9CCM_CheckFrameAttack;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return eGameCameraSubMode_FieldAvatar.C9CCM_Normal;
        }
        
        /// <summary>
        /// Only "Inc" and "Dec" have cases; "Set", null and any other text give Set.
        /// </summary>
        public static eActionScriptVariableOperation StringToSetValueType(string strValue) {
            switch (strValue) {
                case "Inc":
                return eActionScriptVariableOperation.Inc;
                case "Dec":
                return eActionScriptVariableOperation.Dec;
                default:
                return eActionScriptVariableOperation.Set;
            }
        }
        
        /// <summary>
        /// Any text other than the four named operations, "Set" and null included, gives Set.
        /// </summary>
        public static eActionScriptTimerOperation StringToPlayerTimerControlType(string strValue) {
            switch (strValue) {
                case "Delete":
                return eActionScriptTimerOperation.Delete;
                case "Run":
                return eActionScriptTimerOperation.Run;
                case "Stop":
                return eActionScriptTimerOperation.Stop;
                case "Toggle":
                return eActionScriptTimerOperation.Toggle;
                default:
                return eActionScriptTimerOperation.Set;
            }
        }
        
        /// <summary>
        /// "TwoLine" is the only text that changes the result; "OneLine", null and everything else
        /// give ONELINE.
        /// </summary>
        public static eActionScriptBowLineShowType StringToBowLineShowType(string pszBowLineShowType) {
            switch (pszBowLineShowType) {
                case "OneLine":
                return eActionScriptBowLineShowType.ONELINE;
                case "TwoLine":
                return eActionScriptBowLineShowType.TWOLINE;
                default:
                return eActionScriptBowLineShowType.ONELINE;
            }
        }
        
        /// <summary>
        /// Returns the material whose name occurs anywhere in the text, e.g. "Rock_Cliff02" gives
        /// the value named "Rock" if that value lies in 0..8. Text that contains no name gives
        /// Default.
        /// </summary>
        public static ePhysicsMaterialType StringToPhysicsMaterialType(string pszType) {
            // Tries the values 0 through 8 in order, so when the text holds two names the lower
            // enum value wins; values above 8 are never tested.
            for (int i = 0; (i < 9); i = (i + 1)) {
                // A case-sensitive substring test, not an exact match. A null string throws here
                // because Contains is called on it, and a value with no case in
                // PhysicsMaterialTypeToString is tested as "Default".
                if (pszType.Contains(JGameUtil.PhysicsMaterialTypeToString(((ePhysicsMaterialType)(i))))) {
                    return ((ePhysicsMaterialType)(i));
                }
            }
            return ePhysicsMaterialType.Default;
        }
        
        /// <summary>
        /// Recognizes "Entire" and "Section"; other text and null give None.
        /// </summary>
        public static eActionChartBranch_InputTiming StringToActionInputTiming(string pszType) {
            if ((pszType == "Entire")) {
                return eActionChartBranch_InputTiming.Entire;
            }
            else {
                if ((pszType == "Section")) {
                    return eActionChartBranch_InputTiming.Section;
                }
            }
            return eActionChartBranch_InputTiming.None;
        }
        
        /// <summary>
        /// Parses a comparison operator. "!=" has only its raw form; unknown text and null give
        /// Equal.
        /// </summary>
        public static eActionScriptVariableCompare StringToValueCompareType(string pszCompareType) {
            if ((pszCompareType == "!=")) {
                return eActionScriptVariableCompare.NotEqual;
            }
            else {
                // "&lt;" and "&gt;" are the XML escapes of "<" and ">", so each ordering operator
                // is accepted in both its raw and its escaped spelling: "<" and "&lt;" both give
                // LessThan.
                if (((pszCompareType == "<") 
                            || (pszCompareType == "&lt;"))) {
                    return eActionScriptVariableCompare.LessThan;
                }
                else {
                    if (((pszCompareType == ">") 
                                || (pszCompareType == "&gt;"))) {
                        return eActionScriptVariableCompare.BiggerThan;
                    }
                    else {
                        if (((pszCompareType == "<=") 
                                    || (pszCompareType == "&lt;="))) {
                            return eActionScriptVariableCompare.LessEqual;
                        }
                        else {
                            if (((pszCompareType == ">=") 
                                        || (pszCompareType == "&gt;="))) {
                                return eActionScriptVariableCompare.BiggerEqual;
                            }
                        }
                    }
                }
            }
            // "==" has no case of its own and reaches this fallback like any unknown text.
            // ValueCompareTypeToString writes the raw forms, so each of its outputs parses back to
            // the value it came from.
            return eActionScriptVariableCompare.Equal;
        }
        
        /// <summary>
        /// Direction names gain a Normal prefix, "Left" giving NormalLeft; "None", "DownDamage" and
        /// "Rigid" keep their own names. Unknown text gives NormalDown, the same as "Down".
        /// </summary>
        public static eAvatarDamageDirection StringToActionDamageDirection(string strValue) {
            switch (strValue) {
                case "Down":
                return eAvatarDamageDirection.NormalDown;
                case "Left":
                return eAvatarDamageDirection.NormalLeft;
                case "Right":
                return eAvatarDamageDirection.NormalRight;
                case "Up":
                return eAvatarDamageDirection.NormalUp;
                case "None":
                return eAvatarDamageDirection.None;
                case "DownDamage":
                return eAvatarDamageDirection.DownDamage;
                case "Rigid":
                return eAvatarDamageDirection.Rigid;
                default:
                return eAvatarDamageDirection.NormalDown;
            }
        }
        
        /// <summary>
        /// HitDirFront has no case of its own: it is the default, so the text "HitDirFront",
        /// unknown text and null all give HitDirFront.
        /// </summary>
        public static eAvatarReactDirection StringToReactDirectionType(string strValue) {
            switch (strValue) {
                case "HitDirBack":
                return eAvatarReactDirection.HitDirBack;
                case "AttackerFront":
                return eAvatarReactDirection.AttackerFront;
                case "AttackerBack":
                return eAvatarReactDirection.AttackerBack;
                case "SuffererFront":
                return eAvatarReactDirection.SuffererFront;
                case "SuffererBack":
                return eAvatarReactDirection.SuffererBack;
                default:
                return eAvatarReactDirection.HitDirFront;
            }
        }
        
        /// <summary>
        /// Only "Enemy" and "All" are recognized; anything else, "None" and null included, gives
        /// None.
        /// </summary>
        public static eAvatarKnockDownTargetType StringToKnockDownOtherType(string strValue) {
            switch (strValue) {
                case "Enemy":
                return eAvatarKnockDownTargetType.Enemy;
                case "All":
                return eAvatarKnockDownTargetType.All;
                default:
                return eAvatarKnockDownTargetType.None;
            }
        }
        
        /// <summary>
        /// "Our" gives Alliance and "All" gives Any; every other string, "Enemy" and null included,
        /// gives Enemy.
        /// </summary>
        public static eActionTargetType StringToAttackTargetType(string strValue) {
            switch (strValue) {
                case "Our":
                return eActionTargetType.Alliance;
                case "All":
                return eActionTargetType.Any;
                default:
                return eActionTargetType.Enemy;
            }
        }
        
        /// <summary>
        /// Only "Left" changes the result; "Right", null and other text give Right.
        /// </summary>
        public static eHandType StringToHandType(string strValue) {
            switch (strValue) {
                case "Right":
                return eHandType.Right;
                case "Left":
                return eHandType.Left;
                default:
                return eHandType.Right;
            }
        }
        
        /// <summary>
        /// Each name is the enum member with its Ease prefix dropped, e.g. "InOutBack" gives
        /// EaseInOutBack. Unknown text and null fall back to EaseInCubic, the same as "InCubic".
        /// </summary>
        public static eEaseCurveType StringToEaseCurveType(string strValue) {
            switch (strValue) {
                case "InSine":
                return eEaseCurveType.EaseInSine;
                case "OutSine":
                return eEaseCurveType.EaseOutSine;
                case "InOutSine":
                return eEaseCurveType.EaseInOutSine;
                case "InQuad":
                return eEaseCurveType.EaseInQuad;
                case "OutQuad":
                return eEaseCurveType.EaseOutQuad;
                case "InOutQuad":
                return eEaseCurveType.EaseInOutQuad;
                case "InCubic":
                return eEaseCurveType.EaseInCubic;
                case "OutCubic":
                return eEaseCurveType.EaseOutCubic;
                case "InOutCubic":
                return eEaseCurveType.EaseInOutCubic;
                case "InQuart":
                return eEaseCurveType.EaseInQuart;
                case "OutQuart":
                return eEaseCurveType.EaseOutQuart;
                case "InOutQuart":
                return eEaseCurveType.EaseInOutQuart;
                case "InQuint":
                return eEaseCurveType.EaseInQuint;
                case "OutQuint":
                return eEaseCurveType.EaseOutQuint;
                case "InOutQuint":
                return eEaseCurveType.EaseInOutQuint;
                case "InExpo":
                return eEaseCurveType.EaseInExpo;
                case "OutExpo":
                return eEaseCurveType.EaseOutExpo;
                case "InOutExpo":
                return eEaseCurveType.EaseInOutExpo;
                case "InCric":
                return eEaseCurveType.EaseInCric;
                case "OutCric":
                return eEaseCurveType.EaseOutCric;
                case "InOutCric":
                return eEaseCurveType.EaseInOutCric;
                case "InBack":
                return eEaseCurveType.EaseInBack;
                case "OutBack":
                return eEaseCurveType.EaseOutBack;
                case "InOutBack":
                return eEaseCurveType.EaseInOutBack;
                case "InElastic":
                return eEaseCurveType.EaseInElastic;
                case "OutElastic":
                return eEaseCurveType.EaseOutElastic;
                case "InOutElastic":
                return eEaseCurveType.EaseInOutElastic;
                case "InBounce":
                return eEaseCurveType.EaseInBounce;
                case "OutBounce":
                return eEaseCurveType.EaseOutBounce;
                case "InOutBounce":
                return eEaseCurveType.EaseInOutBounce;
                default:
                return eEaseCurveType.EaseInCubic;
            }
        }
        
        /// <summary>
        /// "Fov" is the only text that changes the result; unknown text gives Shake.
        /// </summary>
        public static eActionScriptCameraEventType StringToCameraEventType(string strType) {
            switch (strType) {
                case "Shake":
                return eActionScriptCameraEventType.Shake;
                case "Fov":
                return eActionScriptCameraEventType.Fov;
                default:
                return eActionScriptCameraEventType.Shake;
            }
        }
        
        /// <summary>
        /// Unknown text gives Normal. "Fov" is also a name in StringToCameraEventType but here maps
        /// into a different enum.
        /// </summary>
        public static eActionScriptShakeEventType StringToShakeEventType(string strType) {
            switch (strType) {
                case "Normal":
                return eActionScriptShakeEventType.Normal;
                case "Fov":
                return eActionScriptShakeEventType.Fov;
                default:
                return eActionScriptShakeEventType.Normal;
            }
        }
        
        /// <summary>
        /// Names are upper case and matched exactly, so "front" is not recognized. BACK has no case
        /// of its own: "BACK", unknown text and null all reach the default.
        /// </summary>
        public static eActionScriptEvasionDirection StringToEvasionDirection(string strDir) {
            switch (strDir) {
                case "FRONT":
                return eActionScriptEvasionDirection.FRONT;
                case "FRONT_L":
                return eActionScriptEvasionDirection.FRONT_L;
                case "FRONT_R":
                return eActionScriptEvasionDirection.FRONT_R;
                case "BACK_L":
                return eActionScriptEvasionDirection.BACK_L;
                case "BACK_R":
                return eActionScriptEvasionDirection.BACK_R;
                case "LEFT":
                return eActionScriptEvasionDirection.LEFT;
                case "RIGHT":
                return eActionScriptEvasionDirection.RIGHT;
                default:
                return eActionScriptEvasionDirection.BACK;
            }
        }
        
        /// <summary>
        /// Null and empty text skip the comparisons and give Single, as does unknown text.
        /// "MultiAutoTarget" maps to MultiShot_AutoTarget; the other names match their members.
        /// </summary>
        public static eActionScriptArrowFireType StringToFireType(string strFireType) {
            if (string.IsNullOrEmpty(strFireType) == false) {
                if ((strFireType == "Single")) {
                    return eActionScriptArrowFireType.Single;
                }
                else {
                    if ((strFireType == "Shotgun")) {
                        return eActionScriptArrowFireType.Shotgun;
                    }
                    else {
                        if ((strFireType == "MultiShot")) {
                            return eActionScriptArrowFireType.MultiShot;
                        }
                        else {
                            if ((strFireType == "MultiShotV")) {
                                return eActionScriptArrowFireType.MultiShotV;
                            }
                            else {
                                if ((strFireType == "ArrayShot")) {
                                    return eActionScriptArrowFireType.ArrayShot;
                                }
                                else {
                                    if ((strFireType == "ArrayShotV")) {
                                        return eActionScriptArrowFireType.ArrayShotV;
                                    }
                                    else {
                                        if ((strFireType == "MultiAutoTarget")) {
                                            return eActionScriptArrowFireType.MultiShot_AutoTarget;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return eActionScriptArrowFireType.Single;
        }
        
        /// <summary>
        /// Null, empty and unknown text all give Off, the same as "Off".
        /// </summary>
        public static eActionScriptArrowLockOnType StringToLockOnType(string strLockOnType) {
            if (string.IsNullOrEmpty(strLockOnType) == false) {
                if ((strLockOnType == "Off")) {
                    return eActionScriptArrowLockOnType.Off;
                }
                else {
                    if ((strLockOnType == "Current")) {
                        return eActionScriptArrowLockOnType.Current;
                    }
                    else {
                        if ((strLockOnType == "Locked")) {
                            return eActionScriptArrowLockOnType.Locked;
                        }
                        else {
                            if ((strLockOnType == "Bone")) {
                                return eActionScriptArrowLockOnType.Bone;
                            }
                        }
                    }
                }
            }
            return eActionScriptArrowLockOnType.Off;
        }
        
        /// <summary>
        /// Null, empty and unknown text all give Normal, the same as "Normal".
        /// </summary>
        public static eActionScriptArrowFlyType StringToFlyType(string strFlyType) {
            if (string.IsNullOrEmpty(strFlyType) == false) {
                if ((strFlyType == "Normal")) {
                    return eActionScriptArrowFlyType.Normal;
                }
                else {
                    if ((strFlyType == "Guided")) {
                        return eActionScriptArrowFlyType.Guided;
                    }
                    else {
                        if ((strFlyType == "Ground")) {
                            return eActionScriptArrowFlyType.Ground;
                        }
                        else {
                            if ((strFlyType == "GroundGuided")) {
                                return eActionScriptArrowFlyType.GroundGuided;
                            }
                        }
                    }
                }
            }
            return eActionScriptArrowFlyType.Normal;
        }
        
        /// <summary>
        /// Null, empty and unknown text all give Normal, the same as "Normal".
        /// </summary>
        public static eActionScriptArrowEndType StringToEndType(string strEndType) {
            if (string.IsNullOrEmpty(strEndType) == false) {
                if ((strEndType == "Normal")) {
                    return eActionScriptArrowEndType.Normal;
                }
                else {
                    if ((strEndType == "RandomTarget")) {
                        return eActionScriptArrowEndType.RandomTarget;
                    }
                    else {
                        if ((strEndType == "RandomDirection")) {
                            return eActionScriptArrowEndType.RandomDirection;
                        }
                        else {
                            if ((strEndType == "Direction")) {
                                return eActionScriptArrowEndType.Direction;
                            }
                        }
                    }
                }
            }
            return eActionScriptArrowEndType.Normal;
        }
        
        /// <summary>
        /// Only "Terrain" changes the result; null, empty, "All" and unknown text give All.
        /// </summary>
        public static eActionScriptArrowHitType StringToHitType(string strHitType) {
            if (string.IsNullOrEmpty(strHitType) == false) {
                if ((strHitType == "All")) {
                    return eActionScriptArrowHitType.All;
                }
                else {
                    if ((strHitType == "Terrain")) {
                        return eActionScriptArrowHitType.Terrain;
                    }
                }
            }
            return eActionScriptArrowHitType.All;
        }
        
        /// <summary>
        /// Writes the raw operator forms that StringToValueCompareType also accepts. Equal and any
        /// value without a case give "==", which that parser maps back to Equal through its
        /// fallback.
        /// </summary>
        public static string ValueCompareTypeToString(eActionScriptVariableCompare compareType) {
            switch (compareType) {
                case eActionScriptVariableCompare.NotEqual:
                return "!=";
                case eActionScriptVariableCompare.LessThan:
                return "<";
                case eActionScriptVariableCompare.BiggerThan:
                return ">";
                case eActionScriptVariableCompare.LessEqual:
                return "<=";
                case eActionScriptVariableCompare.BiggerEqual:
                return ">=";
                default:
                return "==";
            }
        }
        
        /// <summary>
        /// Gives the name that StringToPhysicsMaterialType looks for inside its text. Any value
        /// without a case, Default included, gives "Default".
        /// </summary>
        public static string PhysicsMaterialTypeToString(ePhysicsMaterialType MaterialType) {
            switch (MaterialType) {
                case ePhysicsMaterialType.Sand:
                return "Sand";
                case ePhysicsMaterialType.Grass:
                return "Grass";
                case ePhysicsMaterialType.FallenLeaf:
                return "FallenLeaf";
                case ePhysicsMaterialType.Rock:
                return "Rock";
                case ePhysicsMaterialType.Soil:
                return "Soil";
                case ePhysicsMaterialType.Snow:
                return "Snow";
                case ePhysicsMaterialType.Wood:
                return "Wood";
                case ePhysicsMaterialType.Lava:
                return "Lava";
                default:
                return "Default";
            }
        }
    }
}
