/*
 * Serializable record of a school name with Grade, Class1 and an identifier.
 */
using System;

namespace Zensator.Game
{
    [Serializable]
    public class JNetData_School : JNetData
    {
        public long SchoolClassID;
        public string School;
        public int Grade;
        public int Class1;
    }
}
