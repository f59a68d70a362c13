/*
 * Loads a physics throw event that carries a single velocity value, read after the base settings.
 */
namespace Zensator.Game
{
    public class JActionFrameEventThrowPhysics : JActionFrameEvent
    {
        /// <summary>
        /// The 1000 stays only if the base load fails first; a successful load with no
        /// ThrowVelocity attribute sets the value to 0.
        /// </summary>
        public float ThrowVelocity = 1000f;

        public override bool LoadXML(System.Xml.XmlNode pXmlNode, System.Collections.Generic.List<string> lstPreloadEffect, System.Collections.Generic.List<string> lstPreloadSound, string pszClassName)
        {
            if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventThrowPhysics"))
            {
                return false;
            }

            ThrowVelocity = pXmlNode.GetAttrFloat("ThrowVelocity", 0f);
            return true;
        }

        public override eActionScriptFrameEventType FrameEventType
        {
            get
            {
                return eActionScriptFrameEventType.ThrowPhysics;
            }
        }
    }
}
