/*
 * An empty MonoBehaviour with no fields or methods.
 */
namespace Zensator.Game.DreamCity
{
	public class __template_base__ : UnityEngine.MonoBehaviour
    {
    }
}
