/*
 * Serializable pair of drop item keys whose Level property always returns 1.
 */
using System;

namespace Zensator.Game
{
	[Serializable]
	public class IntruderDrop
    {
		public int IntruderDropItemKey;

		public int DefenderDropItemKey;

        public int Level
        {
            get { return 1; }
        }
    }
}
