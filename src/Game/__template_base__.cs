/*
 * An empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

namespace Zensator.Game
{
	public class __template_base__ : MonoBehaviour
	{
	}
}
