using System;

namespace Zensator.Game
{
    /// <summary>
    /// Marks a member the inspector shows without letting it be edited.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ReadOnlyAttribute : Attribute
    {
    }
}
