/*
 * Serializable holder of a name, a stored hash code and an integer value, kept as independent
 * public fields.
 */
using System;

namespace Zensator.Game
{
	[Serializable]
	public class JActionScriptVariable
    {
        public string Name;

        public int HashCode;

        public int Value;
	}
}
