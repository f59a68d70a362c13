/*
 * Loads an attack frame event tied to a named rigid body. The normal attack loader runs first,
 * then an end frame and a required rigid body name are read from the same XML node.
 */
using System.Collections.Generic;
using System.Xml;

using Zensator.Network;

using PlayNCSDK;

using UnityEngine;

namespace Zensator.Game
{
    public class JActionFrameEventAttackRigidBody : JActionFrameEventAttackNormal
    {
        [@T8(Name = "RigidBody 이름")]
        public string AttackRigidBodyName = "";

        /// <summary>
        /// Starts at -1 and is not set by LoadXML.
        /// </summary>
        [@T8(Name = "Ignore", Ignore = true)]
        public int RigidBodyIndex = -1;

        [@T8(Name = "EndFrame")]
        public int EndFrame;

        [@T8(Name = "FrameAttack", Ignore = true)]
        public bool FrameAttack;

        #region
        public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.AttackRigidBody;
        #endregion

        public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
        {
            if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty(pszClassName) ? "JActionFrameEventAttackRigidBody" : pszClassName))
                return false;

            EndFrame = pXmlNode.GetAttrInt("EndFrame", 0);
            // EndFrame and FrameAttack are set before the name check, so a failed load still
            // leaves them updated.
            if (EndFrame != 0) FrameAttack = true;

            AttackRigidBodyName = pXmlNode.GetAttr("AttackRigidBodyName");

            // An empty or missing rigid body name logs an error and fails the load.
            if (string.IsNullOrEmpty(AttackRigidBodyName))
            {
                JLogger.WriteError(string.Format("AttackRigidBodyName 값이 없습니다.(AttackRigidBody)\n"));
                return false;
            }

            return true;
        }
    }
}
