using System.IO;

namespace Zensator
{
    /// <summary>
    /// Handed to ISerializable.Serialize: the object writes its own state, value by value, in the
    /// JSerialization format (or raw through Writer).
    /// </summary>
    public class JTargetSerializer
    {
        public BinaryWriter Writer { get; }

        public JTargetSerializer(BinaryWriter writer)
        {
            Writer = writer;
        }

        public void Write<T>(T value)
        {
            JSerialization.Serialize(Writer, value, typeof(T));
        }
    }
}
