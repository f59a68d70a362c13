using System;

namespace Zensator.Utility
{
    /// <summary>
    /// Marks a field or property that is not to be saved, e.g. a property that only exposes a
    /// field which is saved already (JStateEntity.States over m_States).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class NonSerialized : Attribute
    {
    }
}
