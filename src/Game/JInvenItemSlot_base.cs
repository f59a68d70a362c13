/*
 * Abstract slot base; its static Selected field is shared by every subclass.
 */
namespace Zensator.Game
{
	public abstract class JInvenItemSlot_base : JObject
	{
		public static JInvenItemSlot_base Selected;

	}
}
