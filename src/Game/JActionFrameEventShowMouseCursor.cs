/*
 * A frame event with no data of its own beyond its ShowMouseCursor type.
 */
namespace Zensator.Game
{
	public class JActionFrameEventShowMouseCursor : JActionFrameEvent
	{
		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.ShowMouseCursor;
	}
}
