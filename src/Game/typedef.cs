/*
 * Defines three table row types whose fields the FlexFramework.Excel Column attributes bind to
 * numbered sheet columns, and derives runtime data from them in OnDeserialized after loading. The
 * skill type row starts each load with an empty Skills list, and other code fills and edits it
 * through index, name, key and reference helpers. The drop group row turns its percentage columns
 * into fractions and pairs parsed package keys with parsed probabilities. The drop package row
 * parses its item key text into an integer array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator.Game
{
    #region 데이터 테이블 : 스킬 타입
    /// <summary>
    /// Skill type row: Skills is NonSerialized, so it holds only what is added after OnDeserialized
    /// creates it, and every list helper below needs that call to have run first.
    /// </summary>
    [Serializable]
    [FlexFramework.Excel.Table(0)]
    public class JDataInfo_SkillType : JDataInfo_CategoryBase
    {
        #region 필드
        [FlexFramework.Excel.Column(6)]
        public int Order = 999;
        [FlexFramework.Excel.Column(7)]
        public int LearnLimitLevel = 1;
        [FlexFramework.Excel.Column(8)]
        public int CancelSkillType;
        [FlexFramework.Excel.Column(9)]
        public int AvatarClass;
        [FlexFramework.Excel.Column(10)]
        public eActionTargetType eUseType = eActionTargetType.Target;
        [FlexFramework.Excel.Column(11)]
        public eHandType HandType;
        [FlexFramework.Excel.Column(12)]
        public float DurabilityDecreaseRate = 0.5f;
        [FlexFramework.Excel.Column(13)]
        public bool IsScore;
        [FlexFramework.Excel.Column(14)]
        public bool SlotEnable = true;
        [FlexFramework.Excel.Column(15)]
        public bool CommandLockable;
        [FlexFramework.Excel.Column(16)]
        public float PvpDamageRate = 1f;
        [FlexFramework.Excel.Column(17)]
        public float PvpCoolTimeRate = 1f;
        [FlexFramework.Excel.Column(18)]
        public float PvpKeepTimeRate = 1f;
        [FlexFramework.Excel.Column(19)]
        public float DamageReduceRange;
        [FlexFramework.Excel.Column(20)]
        public float DamageReduceRate = 1f;
        [FlexFramework.Excel.Column(21)]
        public string IconName = "";
        [FlexFramework.Excel.Column(22)]
        public string Desc = "";
        [NonSerialized]
        public List<JDataInfo_Skill> Skills;
        #endregion
        
        #region 속성
        public override eDataInfoType DataInfoType => eDataInfoType.SkillType;
        /// <summary>
        /// Each category test compares LargeCategory with the eSkillType value cast to int, so a
        /// row belongs to at most one of these categories.
        /// </summary>
        public bool IsStanceSkill => LargeCategory == (int)eSkillType.Stance;
        public bool IsActionSkill => LargeCategory == (int)eSkillType.Action;
        public bool IsGuildSkill => LargeCategory == (int)eSkillType.Guild;
        #endregion
        #region 함수
        /// <summary> 슬롯에 등록 가능한 스킬 타입 확인. 제외 스킬 타입 및 슬롯 사용 가능 유무 확인 </summary>
        public bool IsSetSlotSkill()
        {
            // Dash, JumpAttack and Buff categories are refused even when SlotEnable is true; any
            // other category is allowed exactly when SlotEnable is true.
            if (LargeCategory == (int)eSkillType.Dash || LargeCategory == (int)eSkillType.JumpAttack
                || LargeCategory == (int)eSkillType.Buff || SlotEnable == false)
                return false;

            return true;
        }

        public override void OnDeserialized()
        {
            base.OnDeserialized();

            // A fresh empty list replaces any previous one on every deserialize, so skills linked
            // before a reload are dropped.
            Skills = new List<JDataInfo_Skill>();
        }


        /// <summary> 인덱스 범위 검사 </summary>
        public bool CheckSkillListContainerIndex(int iIndex)
        {
            // True means the index is invalid: with 3 skills, indices 0 to 2 give false, while -1
            // or 3 give true, and callers return early on true.
            if (iIndex < 0 || iIndex >= Skills.Count)
                return true;
            else
                return false;
        }
        /// <summary> 존재 여부 검사 </summary>
        public bool CheckSkillListData(JDataInfo_Skill CheckData)
        {
            return Skills.Contains(CheckData);
        }

        /// <summary> 리스트 갯수 검사 </summary>
        public int FindSkillListDataCount()
        {
            return Skills.Count;
        }
        /// <summary> 리스트 인덱스 검색 </summary>
        public int FindSkillListData_ContainerIndex(JDataInfo_Skill FindData)
        {
            // Gives -1 when FindData is not in the list.
            return Skills.FindIndex(x => x == FindData);
        }
        /// <summary> 리스트 검색 </summary>
        public JDataInfo_Skill FindSkillListData_ContainerIndex(int iIndex)
        {
            // An out-of-range index returns null rather than letting Skills[iIndex] throw.
            if (CheckSkillListContainerIndex(iIndex))
                return null;

            return Skills[iIndex];
        }
        /// <summary> 리스트 검색 : 이름 비교 </summary>
        public JDataInfo_Skill FindSkillListData_Name(string strSkillName)
        {
            // Only the empty string is rejected up front; otherwise the first skill whose Name
            // matches is returned, or null if none does.
            if (strSkillName == "")
                return null;

            foreach (JDataInfo_Skill it in Skills)
            {
                if (it.Name == strSkillName)
                    return it;
            }

            return null;
        }
        /// <summary> 리스트 검색 : 키 비교 </summary>
        public JDataInfo_Skill FindSkillListData_Key(int SkillKey)
        {
            // Negative keys return null without a search; among equal keys the earliest skill in
            // the list wins.
            if (SkillKey < 0)
                return null;

            foreach (JDataInfo_Skill it in Skills)
            {
                if (it.Key == SkillKey)
                    return it;
            }

            return null;
        }


        /// <summary> 리스트 대입 : 컨테이너 인덱스 위치 </summary>
        public void SetSkillListData(int iIndex, JDataInfo_Skill SetData)
        {
            // Skipped for a bad index, a null SetData, or a SetData already in the list, so this
            // overload cannot put the same skill in two slots.
            if (CheckSkillListContainerIndex(iIndex) || SetData == null || CheckSkillListData(SetData))
                return;

            Skills[iIndex] = SetData;
        }
        /// <summary> 리스트 대입 : 컨테이너 데이터 </summary>
        public void SetSkillListData(JDataInfo_Skill FindData, JDataInfo_Skill SetData)
        {
            if (FindData == null || SetData == null || !CheckSkillListData(FindData))
                return;

            // Only the first position holding FindData is overwritten.
            Skills[FindSkillListData_ContainerIndex(FindData)] = SetData;
        }


        /// <summary> 리스트 추가 </summary>
        public bool AddSkillListData(JDataInfo_Skill AddData)
        {
            // Refuses a skill already in the list and reports that with false; the new skill goes
            // at the end.
            if (CheckSkillListData(AddData))
                return false;

            Skills.Add(AddData);
            return true;
        }


        /// <summary> 리스트 삭제 : 컨테이너 인덱스 위치 </summary>
        public bool RemoveSkillListData(int iIndex)
        {
            if (CheckSkillListContainerIndex(iIndex))
                return false;

            Skills.RemoveAt(iIndex);
            return true;
        }
        /// <summary> 리스트 삭제 : 이름 비교 </summary>
        public bool RemoveSkillListData(string strName)
        {
            JDataInfo_Skill skill = null;

            // The loop stops at the first name match, so only one skill is removed even when
            // several share the name.
            foreach (JDataInfo_Skill it in Skills)
            {
                if (strName == it.Name)
                {
                    skill = it;
                    break;
                }
            }

            if (skill == null)
                return false;

            return Skills.Remove(skill);
        }
        /// <summary> 리스트 삭제 : 직접 지정 </summary>
        public bool RemoveSkillListData(JDataInfo_Skill RemoveData)
        {
            // False when RemoveData is not in the list; only its first occurrence is removed.
            return Skills.Remove(RemoveData);
        }
        #endregion
    }
    #endregion

    
    #region 데이터 테이블 : 아이템 드랍 그룹
    /// <summary>
    /// Drop group row: the gold and item ranges stay as loaded, while the probability columns and
    /// the package list are rebuilt in OnDeserialized.
    /// </summary>
    [Serializable]
    public class JDataInfo_DropItemGroup : JDataInfo_CategoryBase
    {
        #region 필드
        [FlexFramework.Excel.Column(6)]
        public int GoldDropMin;
        [FlexFramework.Excel.Column(7)]
        public int GoldDropMax;
        [FlexFramework.Excel.Column(8)]
        public int GoldStackMin;
        [FlexFramework.Excel.Column(9)]
        public int GoldStackMax;
        [FlexFramework.Excel.Column(10)]
        public float GoldProbability;
        [FlexFramework.Excel.Column(11)]
        public int ItemDropMin;
        [FlexFramework.Excel.Column(12)]
        public int ItemDropMax;
        [FlexFramework.Excel.Column(13)]
        public float ItemProbability;
        [FlexFramework.Excel.Column(14)]
        public string TextDropPackageKeys;
        [FlexFramework.Excel.Column(15)]
        public string TextDropPackageProbabilities;
        [NonSerialized]
        public List<NDropPackage> DropPackages;

        #endregion


        #region 속성
        public override eDataInfoType DataInfoType => eDataInfoType.DropItemGroup;
        #endregion

        #region 함수
        public override void OnDeserialized()
        {
            base.OnDeserialized();

            // The sheet stores percentages, so these become fractions, e.g. 25 becomes 0.25; a
            // second call on the same object would scale them again.
            GoldProbability *= 0.01f;
            ItemProbability *= 0.01f;

            DropPackages = new List<NDropPackage>();

            var keys = ParseIntArray(TextDropPackageKeys);
            var probabilities = ParseFloatArray(TextDropPackageProbabilities);
            // Keys and probabilities pair up by position, and any extra entries in the longer list
            // are ignored, e.g. 3 keys with 2 probabilities give 2 packages.
            int count = Mathf.Min(keys.Length, probabilities.Length);

            for (int i = 0; i < count; i++)
            {
                // The package probability is scaled the same way, e.g. 40 becomes 0.4.
                DropPackages.Add(new NDropPackage
                {
                    DropPackageKey = keys[i],
                    Probability = probabilities[i] * 0.01f,
                });
            }
        }
        #endregion

        #region NDropPackage
        /// <summary>
        /// Pairs a drop package key with its chance, already stored as a fraction.
        /// </summary>
        public class NDropPackage
        {
            public int DropPackageKey;
            public float Probability;
        }
        #endregion
    }
    #endregion


    #region 데이터 테이블 : 아이템 드랍 패키지
    /// <summary>
    /// Drop package row: its item list is read from the text column and kept only in the
    /// NonSerialized ItemKeys array.
    /// </summary>
    [Serializable]
    public class JDataInfo_DropItemPackage : JDataInfo_CategoryBase
    {
        #region 필드
        [FlexFramework.Excel.Column(6)]
        public string TextItemKeys;
        [NonSerialized]
        public int[] ItemKeys;

        #endregion


        #region 속성
        public override eDataInfoType DataInfoType => eDataInfoType.DropItemPackage;
        #endregion

        #region 함수
        public override void OnDeserialized()
        {
            base.OnDeserialized();

            // ItemKeys is rebuilt from TextItemKeys on each deserialize, so the text column
            // remains the stored source.
            ItemKeys = ParseIntArray(TextItemKeys);
        }
        #endregion
    }
    #endregion
}
