/*
 * Mesh slot show frame event. Its LoadXML returns true for any node without reading it, so
 * SlotIndex and Show keep their defaults of 0 and false.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventMeshSlotShow : JActionFrameEvent
	{
		public int SlotIndex;

		public bool Show;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.MeshSlotShow;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			return true;
		}
	}
}
