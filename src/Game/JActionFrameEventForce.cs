/*
 * Loads a force frame event: a push flag, strength, range band, angle limits, targeting flags and
 * end frame. When the event is copied, LoadXMLCopyActionValue reads per-level increments into
 * Copy_ActionValue, and CopyActionValue later adds them, multiplied by the level, to Force and
 * Range.
 */
namespace Zensator.Game
{
    public class JActionFrameEventForce : JActionFrameEvent
    {
        public float Force;

        public bool Push;
        public float Range;

        public float MinRange;

        public bool AllTarget;
        public bool FriendlyFire;
        public int EndFrame;
        public float MinAngle;
        public float MaxAngle;

        public class C9CopyActionValue
        {
            public float Force;
            public float Range;
        }
        public C9CopyActionValue Copy_ActionValue = new C9CopyActionValue();

        public JActionFrameEventForce()
        {
        }

        public override bool LoadXML(System.Xml.XmlNode pXmlNode, System.Collections.Generic.List<string> lstPreloadEffect, System.Collections.Generic.List<string> lstPreloadSound, string pszClassName)
        {
            if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventForce"))
            {
                return false;
            }

            Push = pXmlNode.GetAttrBool("Push", false);
            Force = pXmlNode.GetAttrFloat("Force", 0f);
            // A missing Force attribute and an explicit 0 both read as 0 and fail the load, so
            // every force event needs a non-zero Force; negative values pass.
            if (Force == 0f)
            {
                JLogger.WriteError("Force 값이 없습니다.(JActionFrameEventForce)\n");
                return false;
            }

            Range = pXmlNode.GetAttrFloat("Range", 0f);
            MinRange = pXmlNode.GetAttrFloat("MinRange", 0f);
            AllTarget = pXmlNode.GetAttrBool("AllTarget", false);
            FriendlyFire = pXmlNode.GetAttrBool("FriendlyFire", false);
            // These attributes are optional, so an omitted EndFrame, MinAngle or MaxAngle is 0.
            EndFrame = pXmlNode.GetAttrInt("EndFrame", 0);
            MinAngle = pXmlNode.GetAttrFloat("MinAngle", 0f);
            MaxAngle = pXmlNode.GetAttrFloat("MaxAngle", 0f);
            return true;
        }

        public override void LoadXMLCopyActionValue(System.Xml.XmlNode pXmlNode)
        {
            if (CopyCount > 1)
            {
                Copy_ActionValue.Force = pXmlNode.GetAttrFloat("CopyAddForce", (float)0f);
                Copy_ActionValue.Range = pXmlNode.GetAttrFloat("CopyAddRange", (float)0f);
            }
        }

        /// <summary>
        /// Adds each increment times the level in place: Force 5 with CopyAddForce 2 at level 3
        /// becomes 11, and Range is unchanged when CopyAddRange was absent. pFrameEvent must be a
        /// force event, or the cast throws. Single copies and levels of 0 or below keep their
        /// loaded values.
        /// </summary>
        public override void CopyActionValue(JActionFrameEvent pFrameEvent, int iLevel)
        {
            base.CopyActionValue(pFrameEvent, iLevel);
            JActionFrameEventForce pActionForce = (JActionFrameEventForce)pFrameEvent;
            if (CopyCount > 1 && iLevel > 0)
            {
                Force = Force + Copy_ActionValue.Force * iLevel;
                Range = Range + Copy_ActionValue.Range * iLevel;
            }
        }

        public override eActionScriptFrameEventType FrameEventType
        {
            get
            {
                return eActionScriptFrameEventType.Force;
            }
        }
    }
}
