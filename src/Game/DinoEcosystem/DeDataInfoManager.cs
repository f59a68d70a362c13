/*
 * Game-specific data info manager that installs itself as the shared JGameDataInfoManager
 * instance, reads the FieldObject sheet into the Avatar table, and runs each entry's post-load
 * step.
 */
using FlexFramework.Excel;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
    [Serializable]
    public class DeDataInfoManager : JGameDataInfoManager
    {
        static public new DeDataInfoManager Instance { get { return JGameDataInfoManager._instance as DeDataInfoManager; } }

        static public new void LoadAll(string excelFilename = "", string binaryFilename = "")
        {
            // Creating the instance first lets the base LoadAll work on this subclass; an instance
            // that is already present is kept as is.
            if (JGameDataInfoManager._instance == null)
            {
                JGameDataInfoManager._instance = new DeDataInfoManager();
            }

            JGameDataInfoManager.LoadAll(excelFilename, binaryFilename);
        }

        public override void ImportExcelDatas(WorkBook workBook)
        {
            JDataInfoManager.LoadExcelSheet<DeDataInfo_FieldObject>(workBook, "FieldObject")
                .ForEach(c => { _allDatas[(int)eDataInfoType.Avatar].TryAdd(c.Key, c); });
        }

        public override void OnLoad()
        {
            foreach(var iDatas in _allDatas)
            {
                foreach(var iData in iDatas.Values)
                {
                    iData.OnDeserialized();
                }
            }
        }

        static public DeDataInfo_FieldObject FindFieldObject(int key)
        {
            // The as cast yields null for an entry of another type.
            return JGameDataInfoManager.Find(eDataInfoType.Avatar, key) as DeDataInfo_FieldObject;
        }
    }
}
