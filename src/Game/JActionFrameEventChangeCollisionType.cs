/*
 * Declares a collision-type change event whose loader adds nothing to the base frame-event
 * settings and passes "JActionFrameEventCollisionDetect" as the fallback class name; CollisionType
 * is not read from XML.
 */
namespace Zensator.Game
{
    public class JActionFrameEventChangeCollisionType : JActionFrameEvent
    {
        public eGameObjectLayer CollisionType;

        /// <summary>
        /// The only constructor takes an action script and ignores it; because there is no
        /// parameterless constructor, callers must supply an argument.
        /// </summary>
        public JActionFrameEventChangeCollisionType(JActionScript actionData)
        {
        }

        public override bool LoadXML(System.Xml.XmlNode pXmlNode, System.Collections.Generic.List<string> lstPreloadEffect, System.Collections.Generic.List<string> lstPreloadSound, string pszClassName)
        {
            if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventCollisionDetect"))
            {
                return false;
            }
            return true;
        }

        public override eActionScriptFrameEventType FrameEventType
        {
            get
            {
                return eActionScriptFrameEventType.ChangeCollisionType;
            }
        }
    }
}
