/*
 * Test types with a JSerializeField int defaulting to 10: one a plain MonoBehaviour marked
 * JSerializable, the other an entity component.
 */
using UnityEngine;

namespace Zensator
{
    [JSerializable]
    public class TestSerializationComponent : MonoBehaviour
    {
        [JSerializeField]
        public int _data1 = 10;
    }
    public class TestSerializationEntityComponent : JEntityComponent
    {
        [JSerializeField]
        public int _data1 = 10;

        /// <summary>
        /// Filled by JEntity.NewDefaultEntity in the JEntity serialization test.
        /// </summary>
        [JSerializeField]
        public TestEntity _testEntity;

        public override void Awake()
        {
            base.Awake();
        }
    }
}
