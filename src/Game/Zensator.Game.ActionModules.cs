/*
 * Plain data holders for action scripts: a frame-event record and an action module that groups its
 * motion and name, branches, frame events and function names. The module's lists start out empty
 * rather than null.
 */
using System.Collections.Generic;

namespace Zensator.Game
{
	public class JActionScript_ActionFrameEvent : JActionBaseNode
	{
		public string Event;

		public int Frame;

		public string FileNameAttach;

		public int Column;
	}

	public class JActionModule : JActionBaseNode
	{
		public string MotionName;
		
		public string Name;
		
		public int NameHashCode;
		
		/// <summary>
		/// Starts empty; nothing in this class fills it, so the lists are populated by whatever
		/// builds the module.
		/// </summary>
		public List<JActionBranch> ActionBranches = new List<JActionBranch>();
		
		public List<JActionFrameEvent> FrameEvents = new List<JActionFrameEvent>();
		
		public List<string> UseFunctions = new List<string>();
	}
}
