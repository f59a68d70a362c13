/*
 * Loads an event that names a bone physics shape: after the base settings it reads only ShapeName,
 * and fails when that value is missing or empty.
 */
namespace Zensator.Game
{
    public class JActionFrameEventChangeBonePhysShapeType : JActionFrameEvent
	{
        /// <summary>
        /// CollisionType, JointType, DamageRate and NxActorIndex are not filled by this loader and
        /// keep their default values after LoadXML.
        /// </summary>
        public string BoneShapeName;
        public eGameObjectLayer CollisionType;
        public eActionScriptJointType JointType;
        public float DamageRate;
        public int NxActorIndex;

        public override bool LoadXML(System.Xml.XmlNode pXmlNode, System.Collections.Generic.List<string> lstPreloadEffect, System.Collections.Generic.List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventChangeBonePhysShapeType"))
			{
				return false;
			}

			BoneShapeName = pXmlNode.GetAttr("ShapeName");
			if (string.IsNullOrEmpty(BoneShapeName))
			{
				JLogger.WriteError("ShapeName값이 없습니다.(ChangeBoneCollisionType)\n");
				return false;
			}

			return true;
		}

		public override eActionScriptFrameEventType FrameEventType
		{
			get
			{
				return eActionScriptFrameEventType.ChangeBonePhysShape;
			}
		}
	}
}
