/*
 * Loads a grab setting event, reading an end frame and the bone to attach to after the base
 * settings; every load first writes a log line.
 */
using System.Xml;
using System.Collections.Generic;

namespace Zensator.Game
{
    public class JActionFrameEventGrab : JActionFrameEvent
    {
        public int EndFrame;
        public string GrabBoneName;

        public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
        {
            JLogger.WriteFormat("그랩 프레임 이벤트 로드");

            if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (pszClassName != null && pszClassName.Length > 0) ? pszClassName : "JActionFrameEventChangeBonePhysShapeType"))
            {
                return false;
            }

            // Unlike most loaders here, a missing or non-positive EndFrame and an empty
            // GrabBoneName only log an error. The method still returns true, so callers can
            // receive an event with EndFrame 0 or an empty bone name.
            EndFrame = pXmlNode.GetAttrInt("EndFrame", 0);
            if (EndFrame <= 0)
            {
                JLogger.WriteError("EndFrame이 입력되지 않았습니다.  [FrameEvent_{0}]", FrameEventType);
            }

            GrabBoneName = pXmlNode.GetAttr("GrabBoneName");
            if (string.IsNullOrEmpty(GrabBoneName))
            {
                JLogger.WriteError("부착할 뼈 이름을 입력하지 않았습니다.  [FrameEvent_{0}]", FrameEventType);
            }

            return true;
        }

        public override eActionScriptFrameEventType FrameEventType
        {
            get
            {
                return eActionScriptFrameEventType.AvatarGrabSetting;
            }
        }
    }
}
