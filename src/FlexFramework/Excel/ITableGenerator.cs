/*
 * Table-level versions of the Row generators, each returning a sequence rather than one object.
 */
using System.Collections;
using System.Collections.Generic;
using FlexFramework.Excel;

namespace FlexFramework.Excel
{
    /// <summary>
    /// シートのインスタンスを生成する generator のインターフェース
    /// </summary>
    public interface ITableGenerator
    {
        IEnumerable<object> Instantiate(Table table);
    }

    public interface ITableGenerator<T>
    {
        /// <summary>
        /// The generic form yields T directly, so callers need no cast from object.
        /// </summary>
        IEnumerable<T> Instantiate(Table table);
    }
}
