/*
 * Contract for deep and shallow copies, typed as the reference type T.
 */
using System;
using FlexFramework.Excel;

namespace FlexFramework.Excel
{
    public interface ICloneable<T>
        where T : class
    {
        T DeepClone();

        T ShallowClone();
    }
}
