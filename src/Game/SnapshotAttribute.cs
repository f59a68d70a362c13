using System;

namespace Zensator.Game
{
    /// <summary>
    /// Marks a property whose value belongs to the state snapshot of a component, the values to
    /// save and restore together.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class SnapshotAttribute : Attribute
    {
    }
}
