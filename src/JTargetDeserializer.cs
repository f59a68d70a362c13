using System.IO;

namespace Zensator
{
    /// <summary>
    /// Handed to ISerializable.Deserialize: the object reads back, in the same order, what its
    /// Serialize wrote.
    /// </summary>
    public class JTargetDeserializer
    {
        public BinaryReader Reader { get; }

        public JTargetDeserializer(BinaryReader reader)
        {
            Reader = reader;
        }

        public T Read<T>()
        {
            return (T)JSerialization.Deserialize(Reader, typeof(T));
        }
    }
}
