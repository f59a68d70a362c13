/*
 * Pick-item frame event that overrides only the event type and keeps all loading from the base
 * class.
 */
namespace Zensator.Game
{
	public class JActionFrameEventPickItem : JActionFrameEvent
	{
		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.PickItem;
	}
}
