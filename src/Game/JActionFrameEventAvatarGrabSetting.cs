/*
 * Loads an avatar grab setting frame event. After the base loader, it reads an end frame, a
 * reference bone name and a hang distance, and logs an error for each value that is invalid.
 */
using System.Collections.Generic;
using System.Xml;

using Zensator.Network;

using PlayNCSDK;

using UnityEngine;

namespace Zensator.Game
{
    public class JActionFrameEventAvatarGrabSetting : JActionFrameEvent
    {
        [@T8(Name = "EndFrame")]
        public int EndFrame;

        [@T8(Name = "잡는 뼈 이름", Desc = "해당 뼈를 기준으로 움직인다.")]
        public string BoneName;

        [@T8(Name = "매달리는 거리", Desc = "기준 뼈에서 해당 거리로 매달린다.")]
        public float Distance;

        #region
        public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.AvatarGrabSetting;
        #endregion

        public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
        {
            if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty(pszClassName) ? "JActionFrameEventOpenChest" : pszClassName))
                return false;

            // EndFrame passes -1 as the default; with Frame 10, an EndFrame of 5, of 0, or a
            // missing attribute each log the error.
            EndFrame = pXmlNode.GetAttrInt("EndFrame", -1);
            if (EndFrame < Frame || EndFrame <= 0)
            {
                JLogger.WriteError("[FrameEvent {0}] : EndFrame은 Frame({1}) 보다 크게 설정해야합니다.", FrameEventType, Frame);
            }

            BoneName = pXmlNode.GetAttr("BoneName");
            if (string.IsNullOrEmpty(BoneName))
            {
                JLogger.WriteError("[FrameEvent {0}] : 기준 뼈 이름이 등록되지 않았습니다.", FrameEventType);
            }

            // Distance passes -1 as the default, so a missing attribute logs the same error as a
            // zero or negative value.
            Distance = pXmlNode.GetAttrFloat("Distance", -1f);
            if (Distance <= 0f)
            {
                JLogger.WriteError("[FrameEvent {0} : 거리를 설정해야 합니다.]", FrameEventType);
            }

            // The checks above only log, so once the base loader succeeds this returns true even
            // when values are invalid.
            return true;
        }

    }
}
