/*
 * Sound frame event that gathers one or more sound file names from a SoundFile attribute and from
 * SoundFile child nodes, then reads volume, attachment, loop count and distance settings. The
 * distance defaults come from the owning action script's effect settings at construction, and
 * LoadXML replaces them only with attributes it reads.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventSound : JActionFrameEvent
	{
		public List<string> lstSoundFile = new List<string>();

		public float Volume = 0.7f;

		public string BoneName;

		public bool Attach;

		public int LoopNum;

		public float MinDistance;

		public float MaxDistance;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.Sound;

		/// <summary>
		/// actionScript and its Effect must be non-null, or the constructor throws
		/// NullReferenceException.
		/// </summary>
		public JActionFrameEventSound(JActionScript actionScript)
		{
			MinDistance = actionScript.Effect.SoundMinDistance;
			MaxDistance = actionScript.Effect.SoundMaxDistance;
		}

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventSound"))
			{
				return false;
			}
			string attr = pXmlNode.GetAttr("SoundFile");
			if (!string.IsNullOrEmpty(attr))
			{
				lstSoundFile.Add(attr);
			}
			XmlNodeList childs = pXmlNode.GetChilds("SoundFile");
			for (int i = 0; i < childs.Count; i++)
			{
				attr = childs[i].GetAttr("value");
				if (!string.IsNullOrEmpty(attr))
				{
					lstSoundFile.Add(attr);
					lstPreloadSound.Add(attr);
				}
			}
			// Fails when neither the attribute nor any child node supplied a non-empty name.
			if (lstSoundFile.Count == 0)
			{
				JDebug.SetError(1, "등록된 SoundFile 이 없습니다. 최소 하나의 사운드는 등록 되어야 합니다.(Sound)\n");
				return false;
			}
			pXmlNode.GetAttrFloat("Volume", ref Volume);
			pXmlNode.GetAttrBool("Attach", ref Attach);
			pXmlNode.GetAttr("BoneName", ref BoneName);
			pXmlNode.GetAttrInt("LoopNum", ref LoopNum);
			// Negative loop counts are clamped to 0, so -3 becomes 0.
			if (LoopNum < 0)
			{
				LoopNum = 0;
			}
			pXmlNode.GetAttrFloat("MinDistance", ref MinDistance);
			pXmlNode.GetAttrFloat("MaxDistance", ref MaxDistance);
			return true;
		}
	}
}
