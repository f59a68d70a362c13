/*
 * JEntity subclass for tests; its Awake only calls the base.
 */
using UnityEngine;

namespace Zensator
{
    public class TestEntity : JEntity
    {
        public override void Awake()
        {
            base.Awake();
        }
    }
}
