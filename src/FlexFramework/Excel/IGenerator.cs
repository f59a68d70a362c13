/*
 * Contracts for building one object from a Row, either untyped or as T.
 */
using FlexFramework.Excel;

namespace FlexFramework.Excel
{
    public interface IGenerator
    {
        object Instantiate(Row row);
    }

    public interface IGenerator<T>
    {
        T Instantiate(Row row);
    }
}
