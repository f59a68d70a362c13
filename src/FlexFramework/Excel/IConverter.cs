/*
 * Contract for turning a string into an object, paired with a Type value.
 */
#region namespaces

using System;
using FlexFramework.Excel;

#endregion

namespace FlexFramework.Excel
{
    public interface IConverter
    {
        object Convert(string input);

        Type Type { get; }
    }
}
