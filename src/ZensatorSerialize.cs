/*
 * Declares the serializer's contracts and reserved keys. Types implement ISerializable to write
 * and read themselves through JTargetSerializer and JTargetDeserializer, and JSerializeHelper
 * holds the reserved key strings and a maximum field-name length of 28.
 */
using UnityEngine;

namespace Zensator
{
    public interface ISerializeState
    {
    }

    public enum eSerializeClassStateFlags
    {
        NullPointer,
        Normal,
        UnityNative,
    }

    public enum eSerializeCreateMethod
    {
        NewInstance,
        ActorAsset,
        Unknown,
    };

    /// <summary>
    /// Members are bits, so they combine: AllFields | AllProperties is 3, and Default (0) sets
    /// none.
    /// </summary>
    public enum eSerializeFlags
    {
        Default = 0,
        AllFields = 1 << 0,
        AllProperties = 1 << 1,
        Reference = 1 << 2,
    };

    public interface ISerializable
    {
        void Serialize(JTargetSerializer serializer);
        void Deserialize(JTargetDeserializer deserializer);
    }

    class JSerializeHelper
    {
        public static readonly string xReferenceKeyword = "__REF__";
        public static readonly string xGuidKeyword = "__GUID__";
        public static readonly string xValueKeyword = "__VALUE__";
        public static readonly string xStateFlagsKeyword = "__ClassFlags__";
        public static readonly string xActorAssetGuidKeyword = "__ActorAsset__";
        public static readonly string xCreateMethodKeyword = "__Create__";

        public static readonly int xMaximumFieldNameLength = 28;
    }
}
