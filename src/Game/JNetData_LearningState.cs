/*
 * Serializable per-user record with two six-element float arrays, both allocated up front and
 * starting as zeros.
 */
using System;

namespace Zensator.Game
{
    [Serializable]
    public class JNetData_LearningState : JNetData
    {
        public long LearningStateID;
        public long UserID;
        public float[] LearningValues = new float[6];
        public float[] CorrectRates = new float[6];
    }
}
