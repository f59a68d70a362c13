#region namespaces

using System;
using FlexFramework.Excel;
using Object = System.Object;

#endregion // namespaces

namespace Zensator
{
    /// <summary>
    ///     interface IDataInfoManager be made from referencing interface KDataInfoManager
    ///     It have keep enable to original function plus added some more function for Excel data load from FlexFramework
    /// </summary>
    public interface IDataInfoManager
    {
        void Clear();

        void WriteAllBinaryDataInfos(string filename);

        /// <summary>
        /// Returns object, so callers must cast to the concrete container the implementation wrote
        /// with WriteAllBinaryDataInfos.
        /// </summary>
        object ReadAllBinaryDataInfos(string filename);

        /// <summary>
        /// Loads table data from a FlexFramework workbook as an alternative to the binary read
        /// path.
        /// </summary>
        void ImportExcelDatas(WorkBook workBook);
    }
}
