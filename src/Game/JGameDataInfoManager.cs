/*
 * Keeps the game's static data tables in one singleton and answers lookups and rule checks against
 * them. ImportExcelDatas reads workbook sheets into _allDatas, which holds one key-to-record
 * dictionary per eDataInfoType, and into a few side collections. OnLoad then drops key-0 rows,
 * calls OnDeserialized on every record and links records to each other: evolution chains, default
 * items and skills, stats, skill levels, abnormal effects and NPC indexes. DoAfterLoad builds
 * class trees, item options and quest groups. The static Find helpers, cost formulas and
 * eligibility checks all read through Instance, so the singleton must be loaded first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using log4net;
using UnityEngine;
using System.Xml.Serialization;
using FlexFramework.Excel;

namespace Zensator.Game
{
    [Serializable]
    public class JGameDataInfoManager : JDataInfoManager
    {

        #region Instance 관련 (싱글톤)

        /// <summary>
        /// Re-reads the inherited _instance and downcasts it with as. It is null until LoadAll, or
        /// other code, stores a JGameDataInfoManager there, and every static member below that goes
        /// through Instance throws NullReferenceException until then.
        /// </summary>
        public static new JGameDataInfoManager Instance
        {
            get { return _instance as JGameDataInfoManager; }
        }
        #endregion


        #region Member Field
        /// <summary>
        /// Fixed length of _allDatas. Every eDataInfoType used as an index must convert to an int
        /// from 0 to 29, or the array access throws IndexOutOfRangeException.
        /// </summary>
        private const int DataInfoTypeCount = 30;

        /// <summary>
        /// Shared global settings record. The BaseSounds, BaseEffects, IntruderDrops, PCLevelMax
        /// and ExtendableWarehouseSlot values used by the helpers below come from it, and
        /// CloneDataInfos hands this same object to the copy.
        /// </summary>
        protected JDataInfo_GameBase _gameBase = new();
        // 실제 데이터 인포
        protected Dictionary<int, JDataInfo>[] _allDatas = new Dictionary<int, JDataInfo>[DataInfoTypeCount];

        /// <summary>
        /// Rows of the ItemGroup sheet keyed by group key. They are used only as a staging table:
        /// onLoadLink_SetClassBaseItem expands each class's group into DefaultItems.
        /// </summary>
        protected Dictionary<int, JDataInfo_AvatarClass.NBaseItemInfo> _baseItemInfos = new();
        
        /// <summary>
        /// Stat rows keyed by stat key. onLoadLink_SetCharacterState assigns them to avatars by
        /// reference, so avatars sharing a key share one stat object.
        /// </summary>
        protected Dictionary<int, JNetData_AvatarStat> _avatarStats = new();
        /// <summary>
        /// All SkillData rows in sheet order, duplicates kept. onLoadLink_SetSkillData appends
        /// their custom variables to the matching skills.
        /// </summary>
        protected List<JDataInfo_SkillData> _skillDatas = new();
        /// <summary>
        /// SkillIndex rows keyed by index key. onLoadLink_SetSkillIndex expands each row into
        /// per-step SkillIndex entries on the skills that reference it.
        /// </summary>
        protected Dictionary<int, JDataInfo_SkillIndexExcel> _skillIndices = new();
        /// <summary>
        /// Every AbnormalEffect row. onLoadLink_SetAbnormalEffects distributes them to abnormal
        /// types by AbnormalTypeKey.
        /// </summary>
        protected List<JDataInfo_AbnormalEffect> _abnormalEffects = new();

        /// <summary>
        /// NPC id to the dialogs spoken by that NPC. It is built only by onLoadLink_SetNpcDialog
        /// and reset by Clear.
        /// </summary>
        private Dictionary<long, List<JDataInfo_NpcDialog>> _npcDialogs = new ();
        /// <summary>
        /// NPC id to the quests that NPC starts or completes. A quest is listed under both NPCs,
        /// and twice under one NPC that does both.
        /// </summary>
        private Dictionary<long, List<JDataInfo_Quest>> _npcQuests = new ();

        /// <summary>
        /// Both properties cast lazily over the live tables. Enumerating them after rows of another
        /// class were added to these tables throws InvalidCastException.
        /// </summary>
        public IEnumerable<JDataInfo_Quest> Quests => GetDataInfos<JDataInfo_Quest>(eDataInfoType.Quest);
        public IEnumerable<JDataInfo_NpcDialog> AllNpcDialogs => GetDataInfos<JDataInfo_NpcDialog>(eDataInfoType.NpcDialog);

        /// <summary>
        /// When the lookup yields null, a fresh empty list is returned. That list is not stored, so
        /// adding to it does not register anything for the NPC.
        /// </summary>
        public List<JDataInfo_NpcDialog> GetNpcDialogs(long npcID) => _npcDialogs.GetValue(npcID) ?? new();
        public List<JDataInfo_Quest> GetNpcQuests(long npcID) => _npcQuests.GetValue(npcID) ?? new();

        public JDataInfo_GameBase GameBaseInfo => _gameBase;
        public static List<BaseSound> BaseSounds => GameBase.BaseSounds;
        public static List<BaseEffect> BaseEffects => GameBase.BaseEffects;
        /// <summary>
        /// These static properties read the singleton's fields on every access, so they always
        /// reflect the current Instance rather than a snapshot.
        /// </summary>
        public static C9EquipmentMaterial[,] EquipmentMaterials => Instance._equipmentMaterials;
        public static string[,,] FootstepSoundFileNames => Instance._footstepSoundFileNames;
        public static JDataInfo_Guild GuildInfo => Instance._guildInfo;
        public static List<JDataInfo_AvatarCreateInfo> AvatarCreateInfos => Instance._avatarCreateInfos;
        public static JNetData_AvatarStatRate[] AvatarStatRates => Instance._avatarStatRates;

        public int BlackStone_OpenSlotRate;
        public List<JDataInfo_AvatarCreateInfo> _avatarCreateInfos = new();
        /// <summary>
        /// Three-element array whose entries start null. AvatarStatRates exposes this same array.
        /// </summary>
        public JNetData_AvatarStatRate[] _avatarStatRates = new JNetData_AvatarStatRate[3];

        /// <summary>
        /// Level tables indexed directly by level number and read through the GetLevel helpers.
        /// They stay empty until filled elsewhere.
        /// </summary>
        protected List<int> _levelUpExps = new();
        protected List<int> _levelUpTotalExps = new();
        protected List<int> _levelSkillPoints = new();
        protected List<int> _artisanLevelUpExps = new();
        
        /// <summary>
        /// Four-slot array. FindDataCheckSum returns it by reference, so a caller's writes land
        /// here.
        /// </summary>
        public int[] DataCheckSum = new int[4];
        public string Buffer;
        public string DataFile;

        /// <summary>
        /// The customization lookup tables below are all keyed by customization index and read
        /// through the FindCustom helpers.
        /// </summary>
        public Dictionary<int, CUSTOM_COLOR_TABLE> CustomColorTable = new();

        // Key : 커스텀 Index, Value : Hair Color
        public Dictionary<int, int> HairColor = new();

        // Key : 커스텀 Index, Value : Hair Specular Color
        public Dictionary<int, int> HairSpColor = new();

        // Key : 커스텀 Index, Value : Eye Color
        public Dictionary<int, int> EyeColor = new();

        // Key : 커스텀 Index, Value : Lip Color
        public Dictionary<int, int> LipColor = new();

        // Key : 커스텀 Index, Value : Skin Color
        public Dictionary<int, int> SkinColor = new();

        // Key : 커스텀 Index, Value : Tatoo Color
        public Dictionary<int, int> TattoColor = new();

        // Key : 커스텀 Index, Value : Tatoo Texture
        public Dictionary<int, string> TatooTexture = new();

        // Key : 커스텀 Index, Value : Tatoo Name
        public Dictionary<int, string> TatooName = new();

        /// <summary>
        /// Mesh file names for each customization index. FindCustomHairMeshFile and its siblings
        /// read them through GetValue.
        /// </summary>
        public Dictionary<int, string> CreateCustomHairMesh = new();

        public Dictionary<int, string> CreateCustomFaceMesh = new();

        public Dictionary<int, string> CreateCustomEyeMesh = new();

        public Dictionary<int, string> CreateCustomEyeLineMesh = new();

        /// <summary>
        /// Indexed [armor material, weapon material] through FindEquipmentMaterial. Cells start
        /// null, and FindPreloadSoundFilename skips null cells.
        /// </summary>
        protected C9EquipmentMaterial[,] _equipmentMaterials = new C9EquipmentMaterial[7, 8];

        // 아이템 강화 기본 정보
        public List<JDataInfo_ItemEnchantForceBaseInfo>[] lstItemEnchantForceBaseInfo =
            new List<JDataInfo_ItemEnchantForceBaseInfo>[2];

        // 아이템 강화 기본 비용 정보
        public List<JDataInfo_ItemEnchantForceCostMoneyInfo>[] lstItemEnchantForceCostMoneyInfo =
            new List<JDataInfo_ItemEnchantForceCostMoneyInfo>[2];

        // 아이템 강화 기본 재료 정보
        public List<JDataInfo_ItemEnchantForceCostItemInfo>[] lstItemEnchantForceCostItemInfo =
            new List<JDataInfo_ItemEnchantForceCostItemInfo>[2];

        // 아이템 강화 속성 기본 정보
        public List<JDataInfo_ItemEnchantAttrBaseInfo>[] lstItemEnchantAttrBaseInfo =
            new List<JDataInfo_ItemEnchantAttrBaseInfo>[2];

        // 아이템 강화 속성 확률 정보
        public List<int> lstItemEnchantAttrOddsInfo = new List<int>();

        /// <summary>
        /// Guild settings object. The ChangeGuild helpers write into it in place, so every reader
        /// sees the change.
        /// </summary>
        protected JDataInfo_Guild _guildInfo = new JDataInfo_Guild();

        // 미션 랭크 점수
        public JDataInfo_MissionRankInfo[] ArrayMissionRankInfo = new JDataInfo_MissionRankInfo[6];
        /// <summary>
        /// Both mission arrays have fixed lengths (6 rank entries, 10 score entries) with null
        /// elements until filled. The Find helpers return the arrays themselves, not copies.
        /// </summary>
        public JDataInfo_MissionScoreInfo[] ArrayMissionScoreInfo = new JDataInfo_MissionScoreInfo[10];
        public List<JDataInfo_MissionScoreRate> lstClassMissionScoreRate = new List<JDataInfo_MissionScoreRate>();

        /// <summary>
        /// Nine entries indexed by ePhysicsMaterialType. Entries start null, and
        /// FindPreloadSoundFilename and FindTerrainHitEffect read them without null checks.
        /// </summary>
        protected JDataInfo_TerrainHitEffect[] _terrainHitEffect = new JDataInfo_TerrainHitEffect[9];
        /// <summary>
        /// Indexed [armor material, physics material, variant], 7 by 9 by 3. Unset entries are null
        /// and are skipped by the preload scan.
        /// </summary>
        protected string[,,] _footstepSoundFileNames = new string[7, 9, 3];

        // 용병 레벨업 경험치
        public List<int> lstMercenaryLevelUpExp = new List<int>();
        public List<int> lstMercenaryLevelUpTotalExp = new List<int>();
        
        // 용병 친밀도 레벨업 정보
        public List<float> lstSympathyLevelValue = new List<float>();

        // 용병 레벨업 판정 비용별 보정치 정보
        public List<float> lstMercenaryLevelDiffTypeValue = new List<float>();
        public JDataInfo_MercenaryLevelUpInfo ApMercenaryLevelUpInfo = new JDataInfo_MercenaryLevelUpInfo();
        #endregion

        /// <summary>
        /// Protected so instances come from LoadAll. Each of the 30 slots gets an empty dictionary,
        /// so a type with no rows is an empty table rather than null.
        /// </summary>
        protected JGameDataInfoManager()
        {
            for (int i = 0; i < DataInfoTypeCount; i++)
            {
                _allDatas[i] = new Dictionary<int, JDataInfo>();
            }
        }
        
        /// <summary>
        /// Swaps in fresh dictionaries instead of emptying the old ones, so a table already
        /// returned by GetDataInfos keeps its records. The NPC indexes are reset because
        /// onLoadLink_SetNpcDialog only appends; without this a reload would list every dialog and
        /// quest twice. The side collections such as _avatarStats are replaced by ImportExcelDatas
        /// instead.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            for (int i = 0; i < DataInfoTypeCount; i++)
            {
                _allDatas[i] = new Dictionary<int, JDataInfo>();
            }
            _npcDialogs = new();
            _npcQuests = new();
        }
        
        /// <summary>
        ///     엑셀 데이터 파일을 읽어서 바이너리 형식으로 변환한 녀석을 읽는다. (엑셀 읽기가 없지는 않지만 느림.)
        /// </summary>
        public static void LoadAll(string excelFilename = "", string binaryFilename = "")
        {
            // Creates the singleton on the first call only. Later calls reuse the existing object
            // and load into it.
            if (_instance == null)
            {
                _instance = new JGameDataInfoManager();
            }

            // The JGameBase variant flags are tested in this order and the first true one wins.
            // Each picks a workbook under Application.dataPath and a .jbt binary under
            // Application.streamingAssetsPath, overwriting the names the caller passed. When no
            // flag is set, the caller's names, empty ones included, go through unchanged.
            if (JGameBase.IsDivergent)
            {
                excelFilename = Path.Combine(Application.dataPath, "Data/20. Divergent/01. DataInfo/DivergentTable.xlsx");
                binaryFilename = Path.Combine(Application.streamingAssetsPath, "DataInfo/DivergentTable.jbt");
            }
            else if (JGameBase.IsJOne)
            {
                excelFilename = Path.Combine(Application.dataPath, "Data/10. JOne/01. DataInfo/JOneDataTable.xlsx");
                binaryFilename = Path.Combine(Application.streamingAssetsPath, "DataInfo/JOneTable.jbt");
            }
            else if (JGameBase.IsDinoAdventure)
            {
                excelFilename = Path.Combine(Application.dataPath, "Data/30. DinoAdventure/01. DataInfo/DinoAdventureTable.xlsx");
                binaryFilename = Path.Combine(Application.streamingAssetsPath, "DataInfo/DinoAdventureTable.jbt");

                // On an Android device build the binary lives inside the application package, so
                // the path becomes a jar:file URL into the package's assets folder. In the editor,
                // the streaming-assets path above is kept.
                if (!Application.isEditor && Application.platform == RuntimePlatform.Android)
                {
                    binaryFilename = "jar:file://" + Application.dataPath + "!/assets/DataInfo/DinoAdventureTable.jbt";
                }
            }
            else if (JGameBase.IsDinoEcosystem)
            {
                excelFilename = Path.Combine(Application.dataPath, "Data/01. DataInfo/HelloLucaTable.xlsx");
                binaryFilename = Path.Combine(Application.streamingAssetsPath, "DataInfo/HelloLucaTable.jbt");

                if (!Application.isEditor && Application.platform == RuntimePlatform.Android)
                {
                    binaryFilename = "jar:file://" + Application.dataPath + "!/assets/DataInfo/HelloLucaTable.jbt";
                }
            }
            else if (JGameBase.IsDreamFantasia)
            {
                excelFilename = Path.Combine(Application.dataPath, "Data/41. DreamFantasia/01. DataInfo/DreamFantasiaTable.xlsx");
                binaryFilename = Path.Combine(Application.streamingAssetsPath, "DataInfo/DreamFantasiaTable.jbt");
                if (!Application.isEditor && Application.platform == RuntimePlatform.Android)
                {
                    binaryFilename = "jar:file://" + Application.dataPath + "!/assets/DataInfo/DreamFantasiaTable.jbt";
                }
            }
            else if (JGameBase.IsMetaCampus)
            {
                excelFilename = Path.Combine(Application.dataPath, "Data/51. MetaCampus/01. DataInfo/MetaCampusTable.xlsx");
                binaryFilename = Path.Combine(Application.streamingAssetsPath, "DataInfo/MetaCampusTable.jbt");
                if (!Application.isEditor && Application.platform == RuntimePlatform.Android)
                {
                    binaryFilename = "jar:file://" + Application.dataPath + "!/assets/DataInfo/MetaCampusTable.jbt";
                }
            }
            else if (JGameBase.IsMetaOffce)
            {
                excelFilename = Path.Combine(Application.dataPath, "Data/53. MetaOffice/01. DataInfo/MetaOfficeTable.xlsx");
                binaryFilename = Path.Combine(Application.streamingAssetsPath, "DataInfo/MetaOfficeTable.jbt");
                if (!Application.isEditor && Application.platform == RuntimePlatform.Android)
                {
                    binaryFilename = "jar:file://" + Application.dataPath + "!/assets/DataInfo/MetaOfficeTable.jbt";
                }
            }
            else if (JGameBase.IsDreamCity)
            {
                // This variant returns before any loading, leaving the singleton with the empty
                // tables from its constructor.
                return;
            }

            _instance.LoadExcelDataInfos(excelFilename, binaryFilename);
        }

        public static JDataInfo_GameBase GameBase => Instance._gameBase;

        /// <summary>
        /// Uses Dictionary.Add, so a second record with an existing key throws ArgumentException.
        /// ImportExcelDatas, by contrast, keeps the first row and skips later duplicates through
        /// TryAdd.
        /// </summary>
        public static void AddDataInfo(eDataInfoType di, JDataInfo_CategoryBase data)
        {
            AllDatas[(int)di].Add(data.Key, data);
        }

        public static Dictionary<int, JDataInfo>[] AllDatas => Instance._allDatas;

        /// <summary>
        /// Key 0 means "no record": it returns null without a lookup, and OnLoad removes any row
        /// stored under 0. Other keys go through the GetValue helper on the chosen table.
        /// </summary>
        public static JDataInfo Find(eDataInfoType di, int key)
        {
            return key == 0 ? null : AllDatas[(int)di].GetValue(key);
        }

        /// <summary>
        /// When several records share the name, the result depends on the dictionary's enumeration
        /// order. When none matches, the result is null.
        /// </summary>
        public static JDataInfo_CategoryBase Find(eDataInfoType di, string name)
        {
            // A linear scan that returns the first record with this exact name. Records that are
            // not a JDataInfo_CategoryBase (quest, NPC dialog, skill group rows) have no name.
            return AllDatas[(int)di].Values.OfType<JDataInfo_CategoryBase>().FirstOrDefault(d => d.Name == name);
        }

        /// <summary>
        /// Returns the live table, not a copy. Adding or removing entries through it changes what
        /// Find sees, and changing it while someone enumerates it makes that enumeration throw
        /// InvalidOperationException.
        /// </summary>
        public static Dictionary<int, JDataInfo> GetDataInfos(eDataInfoType di)
        {
            return AllDatas[(int)di];
        }

        public static IEnumerable<JDataInfo_Avatar> GetAvatars()
        {
            return GetDataInfos<JDataInfo_Avatar>(eDataInfoType.Avatar);
        }

        /// <summary>
        /// Cast&lt;T&gt; is lazy. Nothing is checked until enumeration, and then a record in the
        /// table that is not a T throws InvalidCastException; each enumeration reads the dictionary
        /// as it is at that moment.
        /// </summary>
        public static IEnumerable<T> GetDataInfos<T>(eDataInfoType di) where T : JDataInfo
        {
            return AllDatas[(int)di].Values.Cast<T>();
        }

        public static int GetDataInfoCount(eDataInfoType di)
        {
            return AllDatas[(int)di].Count;

        }

        public static string GetDataFileName()
        {
            return Instance.DataFile;
        }
        
        /// <summary>
        /// Filters avatars lazily on IsDinosaur. The overload below relies on EvolutionLevel, which
        /// onLoadLink_AvatarEvolution sets to 1 or 2 for linked descendants and leaves as loaded
        /// for chain roots.
        /// </summary>
        public static IEnumerable<JDataInfo_Avatar> GetDinosaurs()
        {
            return GetAvatars().Where(m => m.IsDinosaur);
        }

        public static IEnumerable<JDataInfo_Avatar> GetDinosaurs(int evolutionLevel)
        {
            return GetDinosaurs().Where(m => m.EvolutionLevel == evolutionLevel);
        }

        /// <summary>
        /// All the typed wrappers follow one pattern: Find by key (0 gives null), then an as cast.
        /// A missing key and a record of another class both come back as null.
        /// </summary>
        public static JDataInfo_AvatarClass FindAvatarClass(int key)
        {
            return Find(eDataInfoType.AvatarClass, key) as JDataInfo_AvatarClass; 
        }

        public static JDataInfo_Avatar FindAvatar(int key)
        {
            return Find(eDataInfoType.Avatar, key) as JDataInfo_Avatar; 
        }

        public static JDataInfo_Item FindItem(int key)
        {
            return Find(eDataInfoType.Item, key) as JDataInfo_Item;
        }

        public static JDataInfo_ItemOption FindItemOption(int key)
        {
            return Find(eDataInfoType.ItemOption, key) as JDataInfo_ItemOption;
        }

        public static JDataInfo_ItemOptionPackage FindItemOptionPackage(int key)
        {
            return Find(eDataInfoType.ItemOptionPackage, key) as JDataInfo_ItemOptionPackage;
        }

        public static JDataInfo_ItemOptionGroup FindItemOptionGroup(int key)
        {
            return Find(eDataInfoType.ItemOptionGroup, key) as JDataInfo_ItemOptionGroup;
        }

        public static JDataInfo_ItemSet FindItemSet(int key)
        {
            return Find(eDataInfoType.ItemSet, key) as JDataInfo_ItemSet;
        }

        public static JDataInfo_SpecialOption FindSpecialOption(int key)
        {
            return Find(eDataInfoType.SpecialOption, key) as JDataInfo_SpecialOption;
        }

        /// <summary>
        /// The enum value is cast to int and used as the key, so the AbnormalType table's keys must
        /// equal the eAbnormalStateType values.
        /// </summary>
        public static JDataInfo_AbnormalType FindAbnormalType(eAbnormalStateType key)
        {
            return Find(eDataInfoType.AbnormalType, (int)key) as JDataInfo_AbnormalType;
        }

        public static JDataInfo_Abnormal FindAbnormal(int key)
        {
            return Find(eDataInfoType.Abnormal, key) as JDataInfo_Abnormal;
        }

        public static JDataInfo_SkillType FindSkillType(int key)
        {
            return Find(eDataInfoType.SkillType, key) as JDataInfo_SkillType;
        }

        public static JDataInfo_Skill FindSkill(int key)
        {
            return Find(eDataInfoType.Skill, key) as JDataInfo_Skill;
        }

        public static JDataInfo_SkillGroup FindSkillGroup(int key)
        {
            return Find(eDataInfoType.SkillGroup, key) as JDataInfo_SkillGroup;
        }

        public static JDataInfo_DropItemGroup FindDropItempGroup(int key)
        {
            return Find(eDataInfoType.DropItemGroup, key) as JDataInfo_DropItemGroup;
        }

        public static JDataInfo_DropItemPackage FindDropPackage(int key)
        {
            return Find(eDataInfoType.DropItemPackage, key) as JDataInfo_DropItemPackage;
        }

        public static JDataInfo_Field FindMap(int key)
        {
            return Find(eDataInfoType.Field, key) as JDataInfo_Field;
        }

        public static C9DataInfoQuestGroup FindQuestGroup(int key)
        {
            return Find(eDataInfoType.QuestGroup, key) as C9DataInfoQuestGroup;
        }

        public static JDataInfo_Quest FindQuest(int key)
        {
            return Find(eDataInfoType.Quest, key) as JDataInfo_Quest;
        }

        public static JDataInfo_SaleGroup FindSaleGroup(int key)
        {
            return Find(eDataInfoType.SaleGroup, key) as JDataInfo_SaleGroup;
        }
        
        public static C9DataInfoSaleProduct FindSaleProduct(int key)
        {
            return Find(eDataInfoType.SaleProduct, key) as C9DataInfoSaleProduct;
        }
        
        public static JDataInfo_Combination FindCombination(int key)
        {
            return Find(eDataInfoType.Combination, key) as JDataInfo_Combination;
        }

        public static JDataInfo_Artisan FindArtisan(int key)
        {
            return Find(eDataInfoType.Artisan, key) as JDataInfo_Artisan;
        }

        public static JDataInfo_CombinationTool FindCombinationTool(int key)
        {
            return Find(eDataInfoType.CombinationTool, key) as JDataInfo_CombinationTool;
        }
        
        public static JDataInfo_ItemCombination FindItemCombination(int key)
        {
            return Find(eDataInfoType.ItemConbination, key) as JDataInfo_ItemCombination;
        }

        public static JDataInfo_ItemCombinationNpc FindItemCombinationNpc(int key)
        {
            return Find(eDataInfoType.ItemConbinationNpc, key) as JDataInfo_ItemCombinationNpc;
        }

        public static JDataInfo_Legend FindLegend(int key)
        {
            return Find(eDataInfoType.Legend, key) as JDataInfo_Legend;
        }

        public static JDataInfo_WeeklyRealy FindWeeklyRelay(int key)
        {
            return Find(eDataInfoType.WeeklyRelay, key) as JDataInfo_WeeklyRealy;
        }
        
        /// <summary>
        /// The name overloads from here on wrap the linear name scan. Only records deriving from
        /// JDataInfo_CategoryBase can match, and the as cast again turns a record of another class
        /// into null.
        /// </summary>
        public static JDataInfo_AvatarClass FindAvatarClass(string name)
        {
            return Find(eDataInfoType.AvatarClass, name) as JDataInfo_AvatarClass;
        }

        public static JDataInfo_Avatar FindAvatar(string name)
        {
            return Find(eDataInfoType.Avatar, name) as JDataInfo_Avatar;
        }

        public static JDataInfo_Item FindItem(string name)
        {
            return Find(eDataInfoType.Item, name) as JDataInfo_Item;
        }

        public static JDataInfo_ItemOption FindItemOption(string name)
        {
            return Find(eDataInfoType.ItemOption, name) as JDataInfo_ItemOption;
        }

        public static JDataInfo_ItemOptionPackage FindItemOptionPackage(string name)
        {
            return Find(eDataInfoType.ItemOptionPackage, name) as JDataInfo_ItemOptionPackage;
        }

        public static JDataInfo_ItemOptionGroup FindItemOptionGroup(string name)
        {
            return Find(eDataInfoType.ItemOptionGroup, name) as JDataInfo_ItemOptionGroup;
        }

        public static JDataInfo_ItemSet FindItemSet(string name)
        {
            return Find(eDataInfoType.ItemSet, name) as JDataInfo_ItemSet;
        }

        public static JDataInfo_SpecialOption FindSpecialOption(string name)
        {
            return Find(eDataInfoType.SpecialOption, name) as JDataInfo_SpecialOption;
        }

        public static JDataInfo_AbnormalType FindAbnormalType(string name)
        {
            return Find(eDataInfoType.AbnormalType, name) as JDataInfo_AbnormalType;
        }

        public static JDataInfo_Abnormal FindAbnormal(string name)
        {
            return Find(eDataInfoType.Abnormal, name) as JDataInfo_Abnormal;
        }

        public static JDataInfo_SkillType FindSkillType(string name)
        {
            return Find(eDataInfoType.SkillType, name) as JDataInfo_SkillType;
        }

        public static JDataInfo_Skill FindSkill(string name)
        {
            return Find(eDataInfoType.Skill, name) as JDataInfo_Skill;
        }

        public static JDataInfo_DropItemGroup FindDropGroup(string name)
        {
            return Find(eDataInfoType.DropItemGroup, name) as JDataInfo_DropItemGroup;
        }

        public static JDataInfo_DropItemPackage FindDropPackage(string name)
        {
            return Find(eDataInfoType.DropItemPackage, name) as JDataInfo_DropItemPackage;
        }

        public static JDataInfo_Field FindMap(string name)
        {
            return Find(eDataInfoType.Field, name) as JDataInfo_Field;
        }

        public static C9DataInfoQuestGroup FindQuestGroup(string name)
        {
            return Find(eDataInfoType.QuestGroup, name) as C9DataInfoQuestGroup;
        }

        public static JDataInfo_QuestBak FindQuest(string name)
        {
            return Find(eDataInfoType.Quest, name) as JDataInfo_QuestBak;
        }

        public static JDataInfo_SaleGroup FindSaleGroup(string name)
        {
            return Find(eDataInfoType.SaleGroup, name) as JDataInfo_SaleGroup;
        }

        public static C9DataInfoSaleProduct FindSaleProduct(string name)
        {
            return Find(eDataInfoType.SaleProduct, name) as C9DataInfoSaleProduct;
        }

        public static JDataInfo_Combination FindCombination(string name)
        {
            return Find(eDataInfoType.Combination, name) as JDataInfo_Combination;
        }

        public static JDataInfo_Artisan FindArtisan(string name)
        {
            return Find(eDataInfoType.Artisan, name) as JDataInfo_Artisan;
        }

        public static JDataInfo_CombinationTool FindCombinationTool(string name)
        {
            return Find(eDataInfoType.CombinationTool, name) as JDataInfo_CombinationTool;
        }

        public static JDataInfo_ItemCombination FindItemCombination(string name)
        {
            return Find(eDataInfoType.ItemConbination, name) as JDataInfo_ItemCombination;
        }
        
        public static JDataInfo_ItemCombinationNpc FindItemCombinationNpc(string name)
        {
            return Find(eDataInfoType.ItemConbinationNpc, name) as JDataInfo_ItemCombinationNpc;
        }

        public static JDataInfo_Legend FindLegend(string name)
        {
            return Find(eDataInfoType.Legend, name) as JDataInfo_Legend;
        }

        public static JDataInfo_WeeklyRealy FindWeeklyRelay(string name)
        {
            return Find(eDataInfoType.WeeklyRelay, name) as JDataInfo_WeeklyRealy;
        }
        
        /// <summary>
        /// Any index outside 0 to Count-1, negative ones included, returns null instead of
        /// throwing. A caller can therefore pass an unset index such as -1.
        /// </summary>
        public static string GetBaseEffect(int iIndex)
        {
            if (0 > iIndex || iIndex >= GameBase.BaseEffects.Count)
            {
                return null;
            }
            return GameBase.BaseEffects[iIndex].EffectFileName;
        }

        public static JDataInfo_TerrainHitEffect[] TerrainHitEffect => Instance._terrainHitEffect;
        /// <summary>
        /// There is no bounds check. The physics value cast to int must be 0 to 8, and the returned
        /// entry is null if it was never filled.
        /// </summary>
        public static JDataInfo_TerrainHitEffect FindTerrainHitEffect(ePhysicsMaterialType physicsType)
        {
            return TerrainHitEffect[(int)physicsType];
        }

        /// <summary>
        /// Same guard as GetBaseEffect: out-of-range indexes give null. Because
        /// FindPreloadSoundFilename loops only up to GetBaseSoundCount, the guard never fires
        /// there.
        /// </summary>
        public static string GetBaseSound(int iIndex)
        {
            if (0 > iIndex || iIndex >= GameBase.BaseSounds.Count)
            {
                return null;
            }
            return GameBase.BaseSounds[iIndex].SoundFileName;
        }

        public static int GetBaseSoundCount()
        {
            return GameBase.BaseSounds.Count;
        }
        
        /// <summary>
        /// Appends to the caller's list without clearing it or removing duplicates. The order is:
        /// base sounds, then five slots per armor-by-weapon material cell, then three slots per
        /// terrain hit effect, then footstep names. Null or empty names are skipped at every stage.
        /// </summary>
        public static void FindPreloadSoundFilename(ref List<string> lstPreloadSoundFilename)
        {
            for (int i = 0; i < GetBaseSoundCount(); i++)
            {
                string pStrName = GetBaseSound(i);
                if (!string.IsNullOrEmpty(pStrName))
                {
                    lstPreloadSoundFilename.Add(pStrName);
                }
            }

            for (int iArmor = 0; iArmor < 7; iArmor++)
            {
                for (int jWeapon = 0; jWeapon < 8; jWeapon++)
                {
                    for (int k = 0; k < 5; k++)
                    {
                        // Null material cells are skipped. A filled cell must hold at least five
                        // entries in ArrayStrSoundFile, because k runs from 0 to 4.
                        var mat = EquipmentMaterials[iArmor, jWeapon];
                        if (mat == null) continue;
                        string equipMaterialSoundFilename = mat.ArrayStrSoundFile[k];
                        if (!string.IsNullOrEmpty(equipMaterialSoundFilename))
                        {
                            lstPreloadSoundFilename.Add(equipMaterialSoundFilename);
                        }
                    }
                }
            }

            for (int j = 0; j < 9; j++)
            {
                for (int k = 0; k < 3; k++)
                {
                    // Unlike material cells, terrain entries are not null-checked. All nine must
                    // be filled, each with at least three sound slots, before this runs.
                    string physicsSoundFilename = TerrainHitEffect[j].ArrayStrSoundFile[k];
                    if (!string.IsNullOrEmpty(physicsSoundFilename))
                    {
                        lstPreloadSoundFilename.Add(physicsSoundFilename);
                    }
                }
            }
            for (int iArmor = 0; iArmor < 7; iArmor++)
            {
                for (int j = 0; j < 8; j++)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        string footstepFileName = FootstepSoundFileNames[iArmor, j, k];
                        if (!string.IsNullOrEmpty(footstepFileName))
                        {
                            lstPreloadSoundFilename.Add(footstepFileName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// All three indexes go straight into the 7 by 9 by 3 array with no checks. iIndex picks
        /// one of three variants and must be 0, 1 or 2, and an unset combination returns null.
        /// </summary>
        public static string FindFootstepSoundFileName(eArmorMaterialType armorType, ePhysicsMaterialType physicsType ,int iIndex)
        {
            return FootstepSoundFileNames[(int)armorType, (int)physicsType, iIndex];
        }

        /// <summary>
        /// classKey 와 일치하는 Avatar key를 찾음
        /// 만약 Avatar key가 여러개라면 값이 오브젝트마다 다를 수 있는데
        /// 가장 첫번째 오브젝트 key로 리턴
        /// </summary>
        /// <param name="classKey"></param>
        /// <returns></returns>
        public static int FindAvatarClassKey(int classKey)
        {
            // 처음 나오는 녀석을 찾는다..
            return GetDataInfos<JDataInfo_Avatar>(eDataInfoType.Avatar)
                .Where(d => d.AvatarClassKey == classKey)
                .Select(d => d.Key)
                .FirstOrDefault();
        }

        /// <summary>
        /// type 과 일치하는 Skill data 를 찾음
        /// 만약 skilldata가 여러개라면 값이 오브젝트마다 다를 수 있는데
        /// 가장 첫번째 오브젝트로 리턴
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static JDataInfo_Skill FindSkillByType(int key)
        {
            // Returns null when no skill has this SkillTypeKey. When several do, it returns the
            // first in dictionary enumeration order, which need not be the lowest level.
            return GetDataInfos<JDataInfo_Skill>(eDataInfoType.Skill)
                .FirstOrDefault(d => d.SkillTypeKey == key);
        }

        #region _levelUpExps 관련 함수

        /// <summary>
        /// unLevel 에 해당하는 레벨업 경험치 리턴
        /// </summary>
        /// <param name="unLevel"></param>
        /// <returns></returns>
        public static int GetLevelUpExp(int unLevel)
        {
            // Only the upper end is checked, so levels must be non-negative. A level at or past
            // the table length returns 0: with 50 entries, level 49 reads the last entry and level
            // 50 gives 0. The three helpers below follow the same rule with their own tables.
            if (LevelUpExps.Count > unLevel)
            {
                return LevelUpExps[unLevel];
            }
            return 0;
        }
        
        /// <summary>
        /// unLevel 에 해당하는 레벨업 경험치 리턴
        /// </summary>
        /// <param name="unLevel"></param>
        /// <returns></returns>
        public static int GetLevelUpTotalExp(int unLevel)
        {
            if (LevelUpTotalExps.Count > unLevel)
            {
                return LevelUpTotalExps[unLevel];
            }
            return 0;
        }

        /// <summary>
        /// unLevel 에서 받을 수 있는 스킬 기회 숫자
        /// </summary>
        /// <param name="unLevel"></param>
        /// <returns></returns>
        public static int GetLevelSkillPoint(int unLevel)
        {
            if (LevelSkillPoints.Count > unLevel)
            {
                return LevelSkillPoints[unLevel];
            }
            return 0;
        }

        /// <summary>
        /// unLevel 에 해당하는 장인 ExpRate 리턴
        /// </summary>
        /// <param name="unLevel"></param>
        /// <returns></returns>
        public static int GetArtisanLevelUpExp(int unLevel)
        {
            if (ArtisanLevelUpExps.Count > unLevel)
            {
                return ArtisanLevelUpExps[unLevel];
            }
            return 0;
        }
        #endregion
        #region 커스터마이즈 및 스크립트 리소스

        /// <summary>
        /// These properties hand out the singleton's lists themselves, so edits made through them
        /// change what the level helpers above return.
        /// </summary>
        public static List<int> LevelUpExps => Instance._levelUpExps;
        public static List<int> LevelUpTotalExps => Instance._levelUpTotalExps;
        public static List<int> LevelSkillPoints => Instance._levelSkillPoints;
        public static List<int> ArtisanLevelUpExps => Instance._artisanLevelUpExps;

        /// <summary>
        /// Each customization lookup reads its own index-keyed dictionary through GetValue. The
        /// colour lookups return int values; the mesh, texture and name lookups return strings.
        /// </summary>
        public static string FindCustomHairMeshFile(int nIndex)
        {
            return Instance.CreateCustomHairMesh.GetValue(nIndex);
        }

        public static string FindCustomFaceMeshFile(int nIndex)
        {
            return Instance.CreateCustomFaceMesh.GetValue(nIndex);
        }

        public static string FindCustomEyeMeshFile(int nIndex)
        {
            return Instance.CreateCustomEyeMesh.GetValue(nIndex);
        }

        public static string FindCustomEyeLineMeshFile(int nIndex)
        {
            return Instance.CreateCustomEyeLineMesh.GetValue(nIndex);
        }

        public static int FindCustomHairColor(int nIndex)
        {
            return Instance.HairColor.GetValue(nIndex);
        }

        public static int FindCustomHairSpColor(int nIndex)
        {
            return Instance.HairSpColor.GetValue(nIndex);
        }

        public static int FindCustomSkinColor(int nIndex)
        {
            return Instance.SkinColor.GetValue(nIndex);
        }

        public static int FindCustomTattooColor(int nIndex)
        {
            return Instance.TattoColor.GetValue(nIndex);
        }

        public static int FindCustomLipColor(int nIndex)
        {
            return Instance.LipColor.GetValue(nIndex);
        }

        public static int FindCustomEyeColor(int nIndex)
        {
            return Instance.EyeColor.GetValue(nIndex);
        }

        public static string FindCustomTatooTexture(int nIndex)
        {
            return Instance.TatooTexture.GetValue(nIndex);
        }

        /// <summary>
        /// Counts tattoo textures, not names. Code that walks names up to this count relies on
        /// TatooName holding the same indexes.
        /// </summary>
        public static int FindCustomTatooCount()
        {
            return Instance.TatooTexture.Count;
        }

        public static string FindCustomTatooName(int nIndex)
        {
            return Instance.TatooName.GetValue(nIndex);
        }

        public static CUSTOM_COLOR_TABLE FindCustomColorTable(int nKey)
        {
            return Instance.CustomColorTable.GetValue(nKey);
        }
        
        /// <summary>
        /// Both classes must exist, otherwise the answer is false. For different classes, the
        /// checked class must appear in the skill class's ChildClassKeyList, which DoAfterLoad
        /// fills with every descendant. Example: class 12 descends from class 10, so a class-10
        /// skill is allowed for class 12, provided iSkillLevel is -1 (no level check) or at most
        /// class 12's MaxLevel.
        /// </summary>
        public static bool CheckSkillClassEnable(int dwSkillClass, int iSkillLevel, int dwCheckClass)
        {
            JDataInfo_AvatarClass pDataSkillClass = FindAvatarClass(dwSkillClass);
            JDataInfo_AvatarClass pDataCheckClass = FindAvatarClass(dwCheckClass);
            if (pDataSkillClass == null || pDataCheckClass == null)
                return false;
            if (dwSkillClass != dwCheckClass)
            {
                if (!pDataSkillClass.ChildClassKeyList.ContainsKey(dwCheckClass))
                    return false;
            }

            if (iSkillLevel != -1 && iSkillLevel > pDataCheckClass.MaxLevel)
                return false;

            return true;
        }

        public bool Save(string pStrFileName, string pszCurrentTime)
        {
            return true;
        }

        public bool SaveXml(string pszSavePath, string pszCurrentTime)
        {
            return true;
        }

        public bool SaveScriptResInfo(string pszFilePath)
        {
            return true;
        }

        public bool SaveItemResInfo(string pszFilneName)
        {
            return true;
        }

        public bool SaveCharacterResInfo(string pszFileName)
        {
            return true;
        }

        public bool SaveAbnormalTypeResInfo(string pszFileName)
        {
            return true;
        }

        public bool SaveSkillResInfo(string pszFileName)
        {
            return true;
        }

        public void SaveDataVarList(XmlNode pNode, ref List<JActionScriptVariable> varList)
        {
            for (int i = 0; i < varList.Count; i++)
            {
                JActionScriptVariable pData = varList[i];

            }
        }

        public bool CheckData()
        {
            return true;
        }

        /// <summary>
        /// Returns the stored array itself, not a copy.
        /// </summary>
        public int[] FindDataCheckSum()
        {
            return DataCheckSum;
        }

        public bool Load(string pStrFileName)
        {
            return true;
        }

        /// <summary>
        /// Each loader runs only if every earlier one returned true, so the first failure skips all
        /// later ones. The skill variables load after the item, character and abnormal data, and
        /// LoadMercenaryDataInfo's result does not affect the return value.
        /// </summary>
        private bool LoadScriptResInfo()
        {
            if (LoadItemResInfo("ItemData.XMI") == false) 					return false;
            if (LoadCharacterResInfo("CharacterData.XMC") == false) 		    return false;
            if (LoadAbnormalTypeResInfo("AbnormalTypeData.XMB") == false) 	return false;
            if (LoadCreateCharacterResInfo("CreateCharacterData.XMCC") == false) 	return false;
            if (LoadCustomColorTable("CustomColorTable.XMCT") == false) 	return false;
            if (LoadSkillResInfo("SkillData.XMS") == false)					return false;

            LoadMercenaryDataInfo();
            
            return true;
        }

        public bool LoadItemResInfo(string pStrFileName)
        {
            return true;
        }

        public bool LoadCharacterResInfo(string pszFileName)
        {
            return true;
        }

        private bool LoadAbnormalTypeResInfo(string pszFileName)
        {
            return true;
        }
        
        /// <summary>
        /// Reads per-skill script variables from an XML file and attaches them to skills already in
        /// the Skill table. Skills must therefore be loaded before this runs.
        /// </summary>
        private bool LoadSkillResInfo(string pszFileName)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external entities and DTD references in the file are not fetched.
            xmlDoc.XmlResolver = null;
            // A missing file or malformed XML throws here rather than returning false.
            xmlDoc.Load(pszFileName);

            // Only a missing root element gives false. A root with no Skill children succeeds
            // without changing anything.
            XmlNode pRootNode = xmlDoc.SelectSingleNode("JOneSkillInfo");
            if (pRootNode == null)
                return false;

            XmlNodeList pAttrNodeList = pRootNode.SelectNodes("Skill");
            for (int i = 0; i < pAttrNodeList.Count; i++)
            {
                XmlNode pSkillNode = pAttrNodeList[i];
                // A Skill element without a Key reads as 0. OnLoad removes key 0 from the table,
                // so such an element matches no skill and is ignored.
                int dwKey = pSkillNode.GetAttrInt("Key", 0);
                string pStrName = pSkillNode.GetAttr("Name");

                XmlNodeList pVarNodeList = pSkillNode.SelectNodes("Var");
                List<JActionScriptVariable> lstScriptVariable = new List<JActionScriptVariable>();
                for (int j = 0; j < pVarNodeList.Count; j++)
                {
                    JActionScriptVariable pScriptVariable = new JActionScriptVariable();
                    XmlNode pVarNode = pVarNodeList[j];
                    pScriptVariable.Name = pVarNode.GetAttr("Name");
                    // Stores Name.GetHashCode() next to the name, so the name must be present
                    // before the hash is taken.
                    pScriptVariable.HashCode = pScriptVariable.Name.GetHashCode();
                    pScriptVariable.Value = pVarNode.GetAttrInt("Value", 0);
                    lstScriptVariable.Add(pScriptVariable);
                }

                // Elements without Var children leave the skill untouched. Otherwise DataVarList
                // is replaced, not appended to, and keys that are not in the Skill table are
                // silently skipped.
                if (lstScriptVariable.Count > 0)
                {
                    var dicSkill = _allDatas[(int)eDataInfoType.Skill];
                    if (dicSkill.ContainsKey(dwKey))
                    {
                        JDataInfo_Skill pDataSkill = dicSkill[dwKey] as JDataInfo_Skill;
                        if (pDataSkill != null)
                        {
                            pDataSkill.DataVarList = lstScriptVariable;
                        }
                    }
                }
            }

            return true;
        }

        private bool LoadCreateCharacterResInfo(string pszFileName)
        {
            return true;
        }

        private bool LoadCustomColorTable(string pszFileName)
        {
            return true;
        }

        private bool LoadMercenaryDataInfo()
        {
            return true;
        }
        #endregion

        public void LoadDataVarList(XmlNode pNode, ref List<JActionScriptVariable> varList)
        {
        }

        /// <summary>
        /// Scans every key and returns the largest plus one; an empty table gives 1. Example: keys
        /// 3, 7 and 5 give 8. Gaps below the maximum are never reused.
        /// </summary>
        public long FindDataNextKey(eDataInfoType di)
        {
            long dwMaxKey = 0L;
            foreach (var pair in _allDatas[(int)di])
            {
                if (dwMaxKey < pair.Key)
                    dwMaxKey = pair.Key;
            }

            return ++dwMaxKey;
        }

        /// <summary>
        /// Takes the raw table index rather than eDataInfoType, so the caller must pass a value
        /// from 0 to 29.
        /// </summary>
        public bool IsValidNewDataKey(int iInfoType, int dwKey)
        {
            return !_allDatas[iInfoType].ContainsKey(dwKey);
        }

        /// <summary>
        /// True when no name-bearing record in the table already uses this name. Records that are
        /// not JDataInfo_CategoryBase are never compared.
        /// </summary>
        public bool IsValidNewDataName(eDataInfoType di, string pwszName)
        {
            return Find(di, pwszName) == null;
        }

        /// <summary>
        /// Reads the value attribute of the child at pathName. When the read reports failure, value
        /// is set to the fallback, so the ref argument never keeps its old contents. The int, float
        /// and bool variants below follow the same pattern.
        /// </summary>
        public void GetAttrToSingleNode(XmlNode xmlNode, string pathName, ref string value, string fail = "")
        {
            XmlNode cNode = xmlNode.SelectSingleNode(pathName);
            if (!cNode.GetAttr("value", ref value))
            {
                value = fail;
            }
        }

        public void GetAttrIntToSingleNode(XmlNode xmlNode, string pathName, ref int value, int fail = 0)
        {
            XmlNode cNode = xmlNode.SelectSingleNode(pathName);
            if (!cNode.GetAttrInt("value", ref value))
            {
                value = fail;
            }
        }
        
        public void GetAttrFloatToSingleNode(XmlNode xmlNode, string pathName, ref float value, float fail = 0.0f)
        {
            XmlNode cNode = xmlNode.SelectSingleNode(pathName);
            if (!cNode.GetAttrFloat("value", ref value))
            {
                value = fail;
            }
        }

        public void GetAttrBoolToSingleNode(XmlNode xmlNode, string pathName, ref bool value, bool fail = false)
        {
            XmlNode cNode = xmlNode.SelectSingleNode(pathName);
            if (!cNode.GetAttrBool("value", ref value))
            {
                value = fail;
            }
        }

        /// <summary>
        /// Returns the guild info's own list, not a copy.
        /// </summary>
        public static List<JDataInfo_Guild.NGuildLevelExp> FindGuildLevExpList()
        {
            return GuildInfo.lstGuildLevExp;
        }

        public static long FindGuildCreate()
        {
            return GuildInfo.GuildCreate;
        }

        public static long FindGuildMarkPoint()
        {
            return GuildInfo.GuildMarkPoint;
        }

        /// <summary>
        /// Writes into the shared guild info, so FindGuildCreate returns the new value to every
        /// caller afterwards.
        /// </summary>
        public static void ChangeGuildCreate(int dw64GuildCreate)
        {
            GuildInfo.GuildCreate = dw64GuildCreate;
        }

        public static void ChangeGuildMarkPoint(int dw64GuildMarkPoint)
        {
            GuildInfo.GuildMarkPoint = dw64GuildMarkPoint;
        }

        #region 미션
        public static JDataInfo_MissionRankInfo[] FindMissionRankInfoArray()
        {
            return Instance.ArrayMissionRankInfo;
        }

        public static JDataInfo_MissionScoreInfo[] FindMissionScoreInfoArray()
        {
            return Instance.ArrayMissionScoreInfo;
        }

        public static List<JDataInfo_MissionScoreRate> FindClassMissionScoreRateList()
        {
            return Instance.lstClassMissionScoreRate;
        }

        /// <summary>
        /// bClassMaxLevel is reset first and set only on the class-cap refusal. Example: with
        /// PCLevelMax 60 and class MaxLevel 30, level 30 is refused and the flag is set, while
        /// level 60 passes because it is not below the global cap. pPlayerClass is read only when
        /// bCheckMaxLevel is true.
        /// </summary>
        public static bool CheckLevelEnterMission(int iPlayerLevel, JDataInfo_AvatarClass pPlayerClass, int iLimitLevel, bool bCheckMaxLevel, ref bool bClassMaxLevel) 
        {
            bClassMaxLevel = false;
            if(iPlayerLevel < iLimitLevel)
            {
                return false;
            }

            if (bCheckMaxLevel)		
            {
                if(iPlayerLevel >= pPlayerClass.MaxLevel && iPlayerLevel < GameBase.PCLevelMax)
                {
                    bClassMaxLevel = true;
                    return false;
                }
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Integer division by 100, clamped to the range 1 to 500. Examples: 250 gives 2, 99 gives
        /// 1 (0 raised to 1), 60000 gives 500, and negative costs give 1.
        /// </summary>
        public static int FindActionRegCost(int nCost)
        {
            if (nCost / 100 <= 500)
            {
                if (nCost / 100 >= 1)
                    return nCost / 100;
                else
                    return 1;
            }
            else
                return 500;
        }

        /// <summary>
        /// Sizes of 0 or less, or at or above the warehouse limit, give 0. Otherwise the size falls
        /// into 5-slot bands: anything up to 35 gives 101, 36 to 40 gives 102, and so on up to 91
        /// to 95, which gives 113.
        /// </summary>
        public static int FindStoreExtProductCode(int nSlotSize)
        {
            if ((nSlotSize <= 0) || (nSlotSize >= GameBase.ExtendableWarehouseSlot))
                return 0;
            else if (nSlotSize <= 35)
                return 101;
            else if (nSlotSize <= 40)
                return 102;
            else if (nSlotSize <= 45)
                return 103;
            else if (nSlotSize <= 50)
                return 104;
            else if (nSlotSize <= 55)
                return 105;
            else if (nSlotSize <= 60)
                return 106;
            else if (nSlotSize <= 65)
                return 107;
            else if (nSlotSize <= 70)
                return 108;
            else if (nSlotSize <= 75)
                return 109;
            else if (nSlotSize <= 80)
                return 110;
            else if (nSlotSize <= 85)
                return 111;
            else if (nSlotSize <= 90)
                return 112;
            else if (nSlotSize <= 95)
                return 113;
            // Reached by sizes above 95 that are still under the warehouse limit.
            return 0;
        }

        #region 상공인 관련 함수

        /// <summary>
        /// 확률 획득 함수
        /// </summary>
        public static int BlackStoneOpenSlotRate => Instance.BlackStone_OpenSlotRate;

        // 장비 재료 타입에 해당하는 데이터 얻기
        public static C9EquipmentMaterial FindEquipmentMaterial(eArmorMaterialType armorType, eWeaponMaterialType weaponType)
        {
            return EquipmentMaterials[(int)armorType, (int)weaponType];
        }

        /// <summary>
        /// itemKeys and itemCounts are parallel lists. Every branch appends to both in lockstep, so
        /// index i of one pairs with index i of the other.
        /// </summary>
        public static void FindDropItem(JDataInfo_DropItemGroup itemDropGroup, List<int> itemKeys, List<int> itemCounts, float addtionalDropRate = 0)
        {
            // 드랍그룹에서 골드 떨어질 것 생성
            float fGoldProb = itemDropGroup.GoldProbability + itemDropGroup.GoldProbability * addtionalDropRate;
            // The probability is scaled by 1 plus the extra rate; for example, 0.5 with
            // addtionalDropRate 0.2 gives 0.6. JUtil.RandomRate's result, given the GoldDropMin
            // and GoldDropMax bounds, becomes the number of gold entries.
            int iDropGoldNum = JUtil.RandomRate(itemDropGroup.GoldDropMin, itemDropGroup.GoldDropMax, fGoldProb);
            // Each gold entry appends the fixed key marked below and a stack size drawn by
            // JUtil.RandomRange from GoldStackMin and GoldStackMax.
            for (int i = 0; i < iDropGoldNum; i++)
            {
                // 골드 아이템 키
                itemKeys.Add(12);
                itemCounts.Add(JUtil.RandomRange(itemDropGroup.GoldStackMin, itemDropGroup.GoldStackMax));
            }

            // 드랍그룹에서 아이템 떨어질 것 생성
            float fItemProb = itemDropGroup.ItemProbability + itemDropGroup.ItemProbability* addtionalDropRate;
            // Item rolls use the same scaling, with ItemProbability and the ItemDropMin and
            // ItemDropMax bounds.
            int iDropItemNum = JUtil.RandomRate(itemDropGroup.ItemDropMin, itemDropGroup.ItemDropMax, fItemProb);
            List<JDataInfo_DropItemGroup.NDropPackage> packages = itemDropGroup.DropPackages;
            // Each round tries every package independently with its own Probability, so one round
            // can add several packages or none. A chosen package adds all its ItemKeys with count
            // 1 each, and a package key with no record is skipped.
            for (int i = 0; i < iDropItemNum; i++)
            {
                foreach (JDataInfo_DropItemGroup.NDropPackage package in packages)
                {
                    int iDropPackageKey = package.DropPackageKey;
                    float fPackageProb = package.Probability;
                    JDataInfo_DropItemPackage packageData = FindDropPackage(iDropPackageKey);
                    if (packageData == null || !JUtil.RandomRate(fPackageProb))
                        continue;

                    foreach (int itemKey in packageData.ItemKeys)
                    {
                        itemKeys.Add(itemKey);
                        itemCounts.Add(1);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the group roll once per party member, appending all results to the same lists. An
        /// unknown group key or a count of 0 or less leaves the lists unchanged.
        /// </summary>
        public static void FindDropItem(int dropItemGroupKey, ref List<int> itemKeys, ref List<int> itemCounts, int partyMemberCount, float addtionalDropRate = 0)
        {
            var itemDropGroup = FindDropItempGroup(dropItemGroupKey);
            if (itemDropGroup == null)
            {
                return;
            }
            
            for (int i = 0; i < partyMemberCount; i++)
            {
                FindDropItem(itemDropGroup, itemKeys, itemCounts, addtionalDropRate);
            }
        }

        /// <summary>
        /// Returns the first entry whose Level is at or above iLevel, so the result depends on list
        /// order. With levels 10, 20 and 30 in that order, level 15 gets the level-20 entry and
        /// level 35 gets 0.
        /// </summary>
        public static int FindIntruderDropItemKey(int iLevel)
        {
            for (int i = 0; i < GameBase.IntruderDrops.Count; i++)
            {
                IntruderDrop pIntruderDrop = GameBase.IntruderDrops[i];

                if (iLevel <= pIntruderDrop.Level)
                    return pIntruderDrop.IntruderDropItemKey;
            }
            return 0;
        }

        /// <summary>
        /// Walks the same IntruderDrops brackets as the intruder lookup but returns the defender
        /// key.
        /// </summary>
        public static int FindDefenderDropItemKey(int iLevel)
        {
            for (int i = 0; i < GameBase.IntruderDrops.Count; i++)
            {
                IntruderDrop pIntruderDrop = GameBase.IntruderDrops[i];

                if (iLevel <= pIntruderDrop.Level)
                    return pIntruderDrop.DefenderDropItemKey;
            }
            return 0;
        }
        
        #region 강화, 연마 관련 함수
        // 강화 비용 검색함수
        // 1. pTargetItem : 강화하고자 하는 아이템 정보
        // 2. pMeterItem : 강화 재료(강화석) 아이템 정보
        // 3. unEnchantLevel : 강화하고자 하는 레벨
        public static int FindEnchantCost(JDataInfo_Item pTargetItem, JDataInfo_Item pMeterItem, int unEnchantLevel)
        {
            if (pTargetItem == null || pMeterItem == null)
            {
                return 0;
            }

            // Non-weapons use the armor table. The material's MiddleCategory must equal the fixed
            // value tied to the chosen table, or the cost is 0.
            eItemEnchantForceType enchantForceType = (pTargetItem.IsWeapon ? eItemEnchantForceType.Weapon : eItemEnchantForceType.Armor);
            if (enchantForceType == eItemEnchantForceType.Weapon)
            {
                if (pMeterItem.MiddleCategory != 10)
                {
                    return 0;
                }
            }

            if (enchantForceType == eItemEnchantForceType.Armor)
            {
                if (pMeterItem.MiddleCategory != 11)
                {
                    return 0;
                }
            }

            List<JDataInfo_ItemEnchantForceCostMoneyInfo> lstJDataInfo_ItemEnchantForceCostMoneyInfo = FindListItemEnchantForceCostMoneyInfo(enchantForceType);
            int iItemListSize = lstJDataInfo_ItemEnchantForceCostMoneyInfo.Count;

            // Rows are scanned in list order. The first row with EquipLevel at or above the item's
            // UseLevel and a long enough ForceCostMoney list wins. Example: rows at levels 10, 20
            // and 30 with UseLevel 15 pick the level-20 row, and enchant level 3 reads
            // ForceCostMoney[3]. A row whose list is too short passes the search on to later rows.
            for (int iItemCtr = 0; iItemCtr < iItemListSize; ++iItemCtr)
            {
                if (lstJDataInfo_ItemEnchantForceCostMoneyInfo[iItemCtr].EquipLevel >= pTargetItem.UseLevel)
                {
                    var forceCostMoney = lstJDataInfo_ItemEnchantForceCostMoneyInfo[iItemCtr].ForceCostMoney;
                    if (forceCostMoney.Count > unEnchantLevel)
                    {
                        return lstJDataInfo_ItemEnchantForceCostMoneyInfo[iItemCtr].ForceCostMoney[unEnchantLevel];
                    }
                }
            }
            
            return 0;
        }

        // 연마 비용 검색함수 (추천 아이템)

        // 1. pTargetItem : 연마하고자 하는 아이템 정보
        // 2. pMeterItem : 연마 재료 아이템 정보
        // 3. unUseSocket : 연마하고자 하는 슬롯 번호
        public static int FindEnchantAttrCost(JDataInfo_Item pTargetItem, JDataInfo_Item pMeterItem, int unUseSocket)
        {
            if (pTargetItem == null || pMeterItem == null)
            {
                return 0;
            }

            eItemEnchantForceType enchantForceType = (pTargetItem.IsWeapon ? eItemEnchantForceType.Weapon : eItemEnchantForceType.Armor);

            // Attribute polishing accepts only one material category, for weapons and armor alike.
            // The per-type difference comes only from which cost table is searched.
            if (pMeterItem.MiddleCategory != 12)
            {
                return 0;
            }

            List<JDataInfo_ItemEnchantForceCostMoneyInfo> lstItemEnchantAttrCostMoney = FindListItemEnchantForceCostMoneyInfo(enchantForceType);
            int iSocketInfoSize = lstItemEnchantAttrCostMoney.Count;

            // Uses the same cost rows as FindEnchantCost but reads AttrCostMoney, indexed by the
            // 0-based socket number. The first row that covers the level and has enough entries
            // wins.
            for (int iSocketInfoCtr = 0; iSocketInfoCtr < iSocketInfoSize; ++iSocketInfoCtr)
            {
                if (lstItemEnchantAttrCostMoney[iSocketInfoCtr].EquipLevel >= pTargetItem.UseLevel)
                {
                    if (unUseSocket < lstItemEnchantAttrCostMoney[iSocketInfoCtr].AttrCostMoney.Count)
                    {
                        return lstItemEnchantAttrCostMoney[iSocketInfoCtr].AttrCostMoney[unUseSocket];
                    }
                }
            }

            return 0;
        }

        // 상공인 강화 비용 검색 함수
        public static int FindEnchantBlackStoneCost(JDataInfo_Item pTargetItem, JDataInfo_Item pMeterItem)
        {
            if (pTargetItem == null || pMeterItem == null)
            {
                return 0;
            }

            // The float cast comes first, so UseLevel squared is computed in float. Example:
            // UseLevel 30 with PCLevelMax 60 gives 15; item grade 4 raises it to 150, and a weapon
            // doubles it to 300.
            float fCost = (float)pTargetItem.UseLevel * pTargetItem.UseLevel / GameBase.PCLevelMax;

            switch (pTargetItem.Grade)
            {
                case 3:
                    { fCost *= 5; }
                    break;
                case 4:
                    { fCost *= 10; }
                    break;
                case 5:
                    { fCost *= 20; }
                    break;
                case 6:
                    { fCost *= 30; }
                    break;
                case 7:
                    { fCost *= 40; }
                    break;
            }

            fCost *= (pTargetItem.IsWeapon ? 2 : 1);

            // Material grades 3 to 7 multiply by 1 to 5, and any other grade leaves the value as
            // it is. Continuing the example, a grade-5 material turns 300 into 900.
            switch (pMeterItem.Grade)
            {
                case 3:
                    { fCost *= 1f; }
                    break;
                case 4:
                    { fCost *= 2f; }
                    break;
                case 5:
                    { fCost *= 3f; }
                    break;
                case 6:
                    { fCost *= 4f; }
                    break;
                case 7:
                    { fCost *= 5f; }
                    break;
            }

            // The final scaling and +1 turn 900 into 18001. The int cast truncates any fraction,
            // and there is no upper cap here.
            fCost *= 20;
            ++fCost;

            return (int)fCost;
        }

        // 상인 수리 비용 계산 함수
        public static int FindRepairCost(JDataInfo_Item pIteminfo, int nCurDur)
        {
            if (pIteminfo != null)
            {
                // Integer math: SellPrice / Durability is truncated before multiplying by the
                // missing durability. Example: 1000 / 30 = 33, and with current durability 10 the
                // cost is 33 × 20 = 660. Durability must be non-zero, and CheckRepairItem rejects
                // durability of 1 or less before calling here.
                int nCost = pIteminfo.SellPrice / pIteminfo.Durability * (pIteminfo.Durability - nCurDur);

                // A current durability above the maximum makes the product negative, and that is
                // clamped to 0.
                if (nCost < 0)
                {
                    nCost = 0;
                }

                return nCost;
            }
            else
            {
                return 0;
            }
            
        }

        // 장인 옵션 초기화 비용 계산 함수
        public static int FindResetOptionItemCost(JDataInfo_Item pItemData)
        {
            if (pItemData == null)
                return 0;

            // UseLevel is squared in int before the float division. Example: UseLevel 40 with
            // PCLevelMax 80 gives 20; grade 6 raises it to 40, armor keeps 40, and +1 gives 41.
            // The result is capped at 9999.
            float fCost = (float)(pItemData.UseLevel * pItemData.UseLevel) / GameBase.PCLevelMax;

            switch (pItemData.Grade)
            {
                case 3:
                    { fCost *= 0.25f; }
                    break;
                case 4:
                    { fCost *= 0.5f; }
                    break;
                case 5:
                    { fCost *= 1f; }
                    break;
                case 6:
                    { fCost *= 2f; }
                    break;
                case 7:
                    { fCost *= 3f; }
                    break;
            }

            fCost *= (pItemData.IsWeapon ? 2 : 1);
            ++fCost;
            fCost = (fCost > 9999) ? 9999 : fCost;

            return (int)fCost;
        }

        // 연마석 제거 비용	
        public static int FindEnchantReleaseItemCost(JDataInfo_Item pItemData)
        {
            if (pItemData == null)
                return 0;

            // The grade factors are 0.5, 2, 3 and 4 for grades 3, 5, 6 and 7; any other grade
            // leaves the base unscaled. Weapons double the value, then +1, then the cap at 9999.
            float fCost = (float)(pItemData.UseLevel * pItemData.UseLevel) / GameBase.PCLevelMax;

            switch (pItemData.Grade)
            {
                case 3:
                    { fCost *= 0.5f; }
                    break;
                case 5:
                    { fCost *= 2f; }
                    break;
                case 6:
                    { fCost *= 3f; }
                    break;
                case 7:
                    { fCost *= 4f; }
                    break;
            }

            fCost *= (pItemData.IsWeapon ? 2 : 1);
            ++fCost;
            fCost = (fCost > 9999) ? 9999 : fCost;

            return (int)fCost;
        }

        // 귀속 초기화 비용
        public static int FindBelongFreeItemCost(JDataInfo_Item pItemData, int nBelongFreeCnt)
        {
            if (pItemData == null)
                return 0;

            // Uses the same base and grade factors as FindEnchantReleaseItemCost, then grows with
            // the number of earlier resets.
            float fCost = (float)(pItemData.UseLevel * pItemData.UseLevel) / GameBase.PCLevelMax;

            switch (pItemData.Grade)
            {
                case 3:
                    { fCost *= 0.5f; }
                    break;
                case 5:
                    { fCost *= 2f; }
                    break;
                case 6:
                    { fCost *= 3f; }
                    break;
                case 7:
                    { fCost *= 4f; }
                    break;
            }

            fCost *= (pItemData.IsWeapon ? 2 : 1);
            // The multiplier is (1 + 0.1 × count) squared. Example: three earlier resets give
            // 1.69, so a base of 10 at grade 5 on a weapon becomes 40 × 1.69 = 67.6, and +1 gives
            // 68 after truncation. Past the cap, every count costs 9999.
            float fMulti = 1.0f + nBelongFreeCnt * 0.1f;
            fMulti *= fMulti;
            fCost *= fMulti;

            ++fCost;
            fCost = (fCost > 9999) ? 9999 : fCost;

            return (int)fCost;
        }

        public static int FindOpenSlotUseItemCost(JDataInfo_Item pItemData)
        {
            if (pItemData == null)
                return 0;

            // The grade factors, weapon doubling, +1 and 9999 cap are identical to
            // FindResetOptionItemCost, so both return the same value for the same item.
            float fCost = (float)(pItemData.UseLevel * pItemData.UseLevel) / GameBase.PCLevelMax;

            switch (pItemData.Grade)
            {
                case 3:
                    { fCost *= 0.25f; }
                    break;
                case 4:
                    { fCost *= 0.5f; }
                    break;
                case 5:
                    { fCost *= 1f; }
                    break;
                case 6:
                    { fCost *= 2f; }
                    break;
                case 7:
                    { fCost *= 3f; }
                    break;
            }

            fCost *= (pItemData.IsWeapon ? 2 : 1);
            ++fCost;
            fCost = (fCost > 9999) ? 9999 : fCost;

            return (int)fCost;
        }


        // 상공인 강화 슬롯 개방 비용 계산
        public static int FindOpenBlackStoneSlotCost(JDataInfo_Item pTargetItem, JDataInfo_Item pMeterItem)
        {
            if (pTargetItem == null || pMeterItem == null)
                return 0;

            // Uses the same base and item-grade factors as the blackstone enchant cost, but
            // ignores the material's grade and multiplies by 100. Example: base 15 at grade 3
            // gives 75, armor keeps 75, ×100 gives 7500, and +1 gives 7501.
            float fCost = (float)pTargetItem.UseLevel * pTargetItem.UseLevel / GameBase.PCLevelMax;

            switch (pTargetItem.Grade)
            {
                case 3:
                    { fCost *= 5; }
                    break;
                case 4:
                    { fCost *= 10; }
                    break;
                case 5:
                    { fCost *= 20; }
                    break;
                case 6:
                    { fCost *= 30; }
                    break;
                case 7:
                    { fCost *= 40; }
                    break;
            }

            fCost *= (pTargetItem.IsWeapon ? 2 : 1);
            fCost *= 100;
            ++fCost;

            return (int)fCost;
        }
        #endregion
        #region 장별명 강화 함수
        // 무기, 갑옷, 주얼리 별명 강화 함수 {
        public static List<JDataInfo_ItemEnchantForceBaseInfo> FindListItemEnchantForceBaseInfo(eItemEnchantForceType enfcType)
        {
            // Each list getter indexes a fixed-size array by the enum value cast to int. A slot
            // that was never assigned returns null, and the cost scans above would then throw on
            // Count.
            return Instance.lstItemEnchantForceBaseInfo[(int)enfcType];
        }

        public static List<JDataInfo_ItemEnchantForceCostMoneyInfo> FindListItemEnchantForceCostMoneyInfo(eItemEnchantForceType enfcType)
        {
            return Instance.lstItemEnchantForceCostMoneyInfo[(int)enfcType];
        }

        public static List<JDataInfo_ItemEnchantForceCostItemInfo> FindListItemEnchantForceCostItemInfo(eItemEnchantForceType enfcType)
        {
            return Instance.lstItemEnchantForceCostItemInfo[(int)enfcType];
        }

        public static List<JDataInfo_ItemEnchantAttrBaseInfo> FindListItemEnchantAttrBaseInfo(eItemEnchantAttrType attrType)
        {
            return Instance.lstItemEnchantAttrBaseInfo[(int)attrType];
        }

        // 무기, 갑옷, 주얼리 별명 강화 함수 }

        #endregion

        /// <summary>
        /// 수리가 가능한 아이템인지 확인
        /// </summary>
        /// <param name="pIteminfo"></param>
        /// <param name="nCurDur"></param>
        /// <returns></returns>
        public static bool CheckRepairItem(JDataInfo_Item pIteminfo, int nCurDur)
        {
            // Only equipment with a maximum durability above 1 and current durability below that
            // maximum qualifies. FindRepairCost is also required to be positive.
            if (pIteminfo != null)
            {
                if(pIteminfo.LargeCategory != (int)eItemLargeCategory.Equip)
                {
                    return false;
                }
                if (pIteminfo.Durability <= 1 || pIteminfo.Durability <= nCurDur)
                {
                    return false;
                }
                // Truncation can make the cost 0 even when the item is damaged. Example: SellPrice
                // 20 with Durability 30 gives 20 / 30 = 0, so repair is refused.
                if (FindRepairCost(pIteminfo, nCurDur) <= 0)
                {
                    return false;
                }

                return true;
            }
            else
            {
                return false;
            }

            
        }

        /// <summary>
        /// 분해가 가능한 아이템인지 확인
        /// </summary>
        /// <param name="pIteminfo"></param>
        /// <returns></returns>
        public static bool CheckDismantleItem(JDataInfo_Item pIteminfo)
        {
            if (pIteminfo != null)
            {
                // && binds tighter than ||, so the last clause means "both package keys are 0".
                // Non-equipment, cash items and items with neither a random group nor a fixed
                // package are refused.
                if (pIteminfo.LargeCategory != (int)eItemLargeCategory.Equip ||
                    pIteminfo.IsCashItem ||
                    pIteminfo.RandomItemGroupKey == 0 && pIteminfo.FixedItemPackageKey == 0)
                {
                    return false;
                }

                return true;
            }
            else
            {
                return false;
            }
        }



        /// <summary>
        /// 현재 선택한 아이템이 강화 가능한 아이템인지 확인
        /// </summary>
        /// <param name="pTargetItem"></param>
        /// <param name="pMeterItem"></param>
        /// <returns></returns>
        public static bool IsEnableEnchantItemKey(JDataInfo_Item pTargetItem, JDataInfo_Item pMeterItem)
        {
            // Both items must exist, and the target must have SaveOption set and at least one
            // blackstone socket. After that, the target must be equipment and the material must be
            // a material item.
            if (pTargetItem == null || pMeterItem == null)
                return false;

            // 예외사항
            // 1. 장비일 경우만 강화 가능
            // 2. 저장되는 아이템만 강화 가능
            // 3. 강화 매터리얼(재료)으로 강화 가능
            if (!pTargetItem.SaveOption  || pTargetItem.BlackStoneSocketNum <= 0)
            {
                return false;
            }

            if (pTargetItem.LargeCategory != (int)eItemLargeCategory.Equip || pMeterItem.LargeCategory != (int)eItemLargeCategory.Material)
            {
                return false;
            }

			// For weapons, any material in the Force category is accepted, whatever its small
			// category.
			eItemEnchantForceType enchantForceType = (pTargetItem.IsWeapon ? eItemEnchantForceType.Weapon : eItemEnchantForceType.Armor);
            if (enchantForceType == eItemEnchantForceType.Weapon)
            {
                if (pMeterItem.MiddleCategory != (int)eItemMiddleCategoryMaterial.Force)
                {
                    return false;
                }

                return true;
            }
    
            if (enchantForceType == eItemEnchantForceType.Armor)
            {
                if (pMeterItem.MiddleCategory != (int)eItemMiddleCategoryMaterial.SkinForce)
                {
                    return false;
                }

                // For armor, the material must be SkinForce and its small category must pair with
                // the target's slot: helmet with helmet, jewelry with accessory, and so on. A slot
                // outside these six pairs falls through to false.
                if ((pTargetItem.MiddleCategory == (int)eItemMiddleCategoryEquip.Helmet && pMeterItem.SmallCategory == (int)eItemSmallCategoryMaterial.Helmet) ||
                    (pTargetItem.MiddleCategory == (int)eItemMiddleCategoryEquip.Gloves && pMeterItem.SmallCategory == (int)eItemSmallCategoryMaterial.Gloves) ||
                    (pTargetItem.MiddleCategory == (int)eItemMiddleCategoryEquip.Armor && pMeterItem.SmallCategory == (int)eItemSmallCategoryMaterial.Armor) ||
                    (pTargetItem.MiddleCategory == (int)eItemMiddleCategoryEquip.Pants && pMeterItem.SmallCategory == (int)eItemSmallCategoryMaterial.Pants) ||
                    (pTargetItem.MiddleCategory == (int)eItemMiddleCategoryEquip.Shoes && pMeterItem.SmallCategory == (int)eItemSmallCategoryMaterial.Shoes) ||
                    (pTargetItem.MiddleCategory == (int)eItemMiddleCategoryEquip.Jewelry && pMeterItem.SmallCategory == (int)eItemSmallCategoryMaterial.Accessory))
                {
                    return true;
                }
            }

            return false;
        }

        // 상공인 재료를 이용해서 강화하는 아이템인지 확인
        public static bool IsEnableEnchantBlackStone(JDataInfo_Item pTargetItem, JDataInfo_Item pMeterItem)
        {
            // Applies exactly the same tests as IsEnableEnchantItemKey, so the two give the same
            // answer for any pair.
            if (pTargetItem == null || pMeterItem == null)
                return false;

            // 예외사항
            // 1. 장비일 경우만 강화 가능
            // 2. 저장되는 아이템만 강화 가능
            // 3. 강화 매터리얼(재료)으로 강화 가능
            if (!pTargetItem.SaveOption || pTargetItem.BlackStoneSocketNum <= 0)
            {
                return false;
            }

            if (pTargetItem.LargeCategory != (int)eItemLargeCategory.Equip || pMeterItem.LargeCategory != (int)eItemLargeCategory.Material)
            {
                return false;
            }

            eItemEnchantForceType enchantForceType = (pTargetItem.IsWeapon ? eItemEnchantForceType.Weapon : eItemEnchantForceType.Armor);
            if (enchantForceType == eItemEnchantForceType.Weapon)
            {
                if (pMeterItem.MiddleCategory != (int)eItemMiddleCategoryMaterial.Force)
                {
                    return false;
                }

                return true;
            }
            
            if (enchantForceType == eItemEnchantForceType.Armor)
            {
                if (pMeterItem.MiddleCategory != (int)eItemMiddleCategoryMaterial.SkinForce)
                {
                    return false;
                }

                if ((pTargetItem.MiddleCategory == (int)eItemMiddleCategoryEquip.Helmet && pMeterItem.SmallCategory == (int)eItemSmallCategoryMaterial.Helmet) ||
                    (pTargetItem.MiddleCategory == (int)eItemMiddleCategoryEquip.Gloves && pMeterItem.SmallCategory == (int)eItemSmallCategoryMaterial.Gloves) ||
                    (pTargetItem.MiddleCategory == (int)eItemMiddleCategoryEquip.Armor && pMeterItem.SmallCategory == (int)eItemSmallCategoryMaterial.Armor) ||
                    (pTargetItem.MiddleCategory == (int)eItemMiddleCategoryEquip.Pants && pMeterItem.SmallCategory == (int)eItemSmallCategoryMaterial.Pants) ||
                    (pTargetItem.MiddleCategory == (int)eItemMiddleCategoryEquip.Shoes && pMeterItem.SmallCategory == (int)eItemSmallCategoryMaterial.Shoes) ||
                    (pTargetItem.MiddleCategory == (int)eItemMiddleCategoryEquip.Jewelry && pMeterItem.SmallCategory == (int)eItemSmallCategoryMaterial.Accessory))
                {
                    return true;
                }
            }

            return false;
        }

        // 상공인 슬롯 개방 재료를 이용해서 개방하는 아이템인지 확인
        public static bool IsEnableOpenBlackStoneSlot(JDataInfo_Item pTargetItem, JDataInfo_Item pMeterItem)
        {
            if (pTargetItem == null || pMeterItem == null)
                return false;

            // 예외사항
            // 1. 장비일 경우만 강화 가능
            // 2. 저장되는 아이템만 강화 가능
            // 3. 강화 매터리얼(재료)으로 강화 가능
            if (!pTargetItem.SaveOption || pTargetItem.BlackStoneSocketNum <= 0)
            {
                return false;
            }

            // The material must be in the SocketOpen category. Weapons then always qualify, and
            // other equipment qualifies only in the six listed slots.
            if (pTargetItem.LargeCategory != (int)eItemLargeCategory.Equip || pMeterItem.LargeCategory != (int)eItemLargeCategory.Material ||
                    pMeterItem.MiddleCategory != (int)eItemMiddleCategoryMaterial.SocketOpen)
            {
                return false;
            }

			eItemEnchantForceType enchantForceType = (pTargetItem.IsWeapon ? eItemEnchantForceType.Weapon : eItemEnchantForceType.Armor);
            if (enchantForceType == eItemEnchantForceType.Weapon)
            {
                return true;
            }

            if (pTargetItem.MiddleCategory == (int)eItemMiddleCategoryEquip.Helmet || pTargetItem.MiddleCategory == (int)eItemMiddleCategoryEquip.Gloves ||
                pTargetItem.MiddleCategory == (int)eItemMiddleCategoryEquip.Armor || pTargetItem.MiddleCategory == (int)eItemMiddleCategoryEquip.Pants ||
                pTargetItem.MiddleCategory == (int)eItemMiddleCategoryEquip.Shoes || pTargetItem.MiddleCategory == (int)eItemMiddleCategoryEquip.Jewelry)
                return true;

            return false;
        }

        /// <summary>
        /// 해당 맵에서 사용 가능한 아이템인지 확인
        /// </summary>
        /// <param name="pItemData">아이템 데이터</param>
        /// <param name="pMapData">맵 데이터</param>
        /// <returns>사용가능여부</returns>
        public static bool CheckUseItemInMap(JDataInfo_Item pItemData, JDataInfo_Field pMapData)
        {
            // Neither argument is null-checked. Special-use items pass everywhere, other
            // non-consumables are refused, and consumables go through the map rules below in
            // order.
            if (pItemData.IsSpecialUseItem)
            {
                // 특수 아이템은 언제든지 사용할 수 있다.
                return true;
            }
            else if (pItemData.IsConsumableItem)
            {
                // Checked first: a map using PvP info that is not a battle zone refuses
                // consumables, even when it is also flagged as GvG or siege.
                if (pMapData.IsMapTypeUsePvpInfo() && false == pMapData.IsMapTypeBattleZone())
                {
                    return false;
                }

                // GvG, siege and battle-zone maps allow consumables, except GVG-only items on
                // siege maps.
                if (pMapData.IsMapTypeGvg() || pMapData.IsMapTypeSiege() || pMapData.IsMapTypeBattleZone())
                {
                    if (pMapData.IsMapTypeSiege() && pItemData.IsGVGOnly)
                    {
                        return false;
                    }

                    return true;
                }

                // Mission maps allow anything that is not GVG-only. Survival maps allow the same
                // but fall through to the village rule for GVG-only items.
                if (pMapData.IsMapTypeMissionPlay())
                {
                    if (pItemData.IsGVGOnly)
                    {
                        return false;
                    }

                    return true;
                }
                else if (pMapData.IsMapTypeSurvival() && false == pItemData.IsGVGOnly)
                {
                    return true;
                }

                // Every other map, villages included, defers to the item's UseableInVillage flag.
                return pItemData.UseableInVillage;
            }

            return false;
        }

        /// <summary>
        /// 선택된 캐릭트의 클래스 형에 사용하지 못하거나 하차 가능한 아이템인지 확인
        /// </summary>
        /// <param name="pItemData">아이템 데이터</param>
        /// <param name="nClassNum">캐릭터 클래스 Num</param>
        /// <param name="dwClass">캐릭터 클래스</param>
        /// <returns></returns>
        public static bool IsNotUseClassItem(JDataInfo_Item pItemData, int nClassNum, int dwClass)
        {
            return false;
        }

        /// <summary>
        /// 스킬 아이템 조건 체크
        /// </summary>
        /// <param name="pDataSkill"></param>
        /// <param name="pMagicItem"></param>
        /// <param name="iMagicItemCount"></param>
        /// <param name="pShootItem"></param>
        /// <param name="iShootItemCount"></param>
        /// <param name="bCheckCount">수치 검사 여부</param>
        /// <returns></returns>
        public static eItemErrorMessage CheckSkillReqSupplyItem(JDataInfo_Skill pDataSkill,
                                                        JDataInfo_Item pMagicItem, int iMagicItemCount,
                                                        JDataInfo_Item pShootItem, int iShootItemCount, bool bCheckCount = true)
        {
            // A requirement type of 0 means no item of that kind is needed. Type is checked before
            // count, and the magic item before the shoot item, so only the first failure is
            // reported. With bCheckCount false, only the types are checked.
            if (pDataSkill.ReqMagicItemType != 0)
            {
                if (pMagicItem == null || !pMagicItem.CheckSubMagicType(pDataSkill.ReqMagicItemType))
                    return eItemErrorMessage.ERROR_INCORRECT_SUBMAGIC_ITEM_USE_SKILL;

                if (bCheckCount)
                {
                    if (iMagicItemCount < pDataSkill.ReqMagicItemCount)
                        return eItemErrorMessage.ERROR_NOTENOUGH_SUBMAGIC_ITEM_USE_SKILL;
                }
            }

            if (pDataSkill.ReqShootItemType != 0)
            {
                if (pShootItem == null || !pShootItem.CheckSubShootType(pDataSkill.ReqShootItemType))
                    return eItemErrorMessage.ERROR_INCORRECT_SUBSHOOT_ITEM_USE_SKILL;

                if (bCheckCount)
                {
                    if (iShootItemCount < pDataSkill.ReqShootItemCount)
                        return eItemErrorMessage.ERROR_NOTENOUGH_SUBSHOOT_ITEM_USE_SKILL;
                }
            }

            return eItemErrorMessage.ERROR_NO_ERROR;
        }

        /// <summary>
        /// 스킬 사용시 소모하는 아이템 체크
        /// </summary>
        /// <param name="pItemData"></param>
        /// <param name="pSubShootItemData"></param>
        /// <param name="iSubShootItemCount"></param>
        /// <returns></returns>
        public static bool CheckSubShootItem(JDataInfo_Item pItemData, JDataInfo_Item pSubShootItemData, int iSubShootItemCount)
        {
            // Short-circuit order matters here: pItemData is read only after the shoot item is
            // found non-null with a positive count.
            if (pSubShootItemData == null ||
                iSubShootItemCount <= 0 ||
                !pSubShootItemData.CheckSubShootType(pItemData.ReqShoot_ItemType))
            {
                return false;
            }

            return true;
        }

        public static int FindEnchantAttrItemLevel(JDataInfo_Item pTargetItem, JDataInfo_Item pMeterItem)
        {
            if (pTargetItem == null || pMeterItem == null)
            {
                return 0;
            }

            if (pMeterItem.MiddleCategory != (int)eItemMiddleCategoryMaterial.Attr)
            {
                return 0;
            }


            // Maps the material's small category to an element. Any other category leaves None,
            // which still indexes the attribute table.
            eItemEnchantAttrType enEItemEnchantType = eItemEnchantAttrType.None;
            if (pMeterItem.SmallCategory == (int)eItemSmallCategoryMaterial.AttrFire)
            {
                enEItemEnchantType = eItemEnchantAttrType.Fire;
            }
            else if (pMeterItem.SmallCategory == (int)eItemSmallCategoryMaterial.AttrWater)
            {
                enEItemEnchantType = eItemEnchantAttrType.Water;
            }
            else if (pMeterItem.SmallCategory == (int)eItemSmallCategoryMaterial.AttrEarth)
            {
                enEItemEnchantType = eItemEnchantAttrType.Earth;
            }
            else if (pMeterItem.SmallCategory == (int)eItemSmallCategoryMaterial.AttrSky)
            {
                enEItemEnchantType = eItemEnchantAttrType.Sky;
            }


            List<JDataInfo_ItemEnchantAttrBaseInfo> arrJDataInfo_ItemEnchantAttrBaseInfo = FindListItemEnchantAttrBaseInfo(enEItemEnchantType);
            int iItemListSize = arrJDataInfo_ItemEnchantAttrBaseInfo.Count;

            int iLastEquipLevel = 0;


            // Rows are expected in rising EpuipLevel order. A row is eligible when the previous
            // row's level is below UseLevel and its own level is at or below it. Example: levels
            // 0, 10, 20 with UseLevel 15 and the material matching the second row return 2; a
            // material matching only the level-20 row gets 0.
            for (int unCtr = 0; unCtr < iItemListSize; ++unCtr)
            {
                if (iLastEquipLevel < pTargetItem.UseLevel && arrJDataInfo_ItemEnchantAttrBaseInfo[unCtr].EpuipLevel <= pTargetItem.UseLevel)
                {
                    if (arrJDataInfo_ItemEnchantAttrBaseInfo[unCtr].ItemKey == pMeterItem.Key)
                    {
                        return unCtr + 1; // 1 Base로 전환한다.
                    }
                }

                iLastEquipLevel = arrJDataInfo_ItemEnchantAttrBaseInfo[unCtr].EpuipLevel;
            }

            return 0;
        }

        public static List<int> FindListItemEnchantAttrOddsInfo()
        {
            return Instance.lstItemEnchantAttrOddsInfo;
        }
        #endregion

        #region 재료 속성 및 타입 관련 함수

        /// <summary>
        /// Returns a display label for each armor material, and an empty string for any value
        /// without a case. The weapon overload below works the same way.
        /// </summary>
        public static string ToString(eArmorMaterialType armorMeterialType)
        {
            switch (armorMeterialType)
            {
                case eArmorMaterialType.None:
                    return "없음";
                case eArmorMaterialType.Cloth:
                    return "천옷";
                case eArmorMaterialType.Leather:
                    return "가죽옷";
                case eArmorMaterialType.Chain:
                    return "사슬옷";
                case eArmorMaterialType.Plate:
                    return "철판갑옷";
                case eArmorMaterialType.Stone:
                    return "돌";
                case eArmorMaterialType.Wood:
                    return "나무";
                default:
                    return "";
            }
        }

        public static string ToString(eWeaponMaterialType weaponMeterialType)
        {
            switch (weaponMeterialType)
            {
                case eWeaponMaterialType.None:
                    return "없음";
                case eWeaponMaterialType.LightBlade:
                    return "얇은쇠날";
                case eWeaponMaterialType.HeavyBlade:
                    return "두꺼운쇠날";
                case eWeaponMaterialType.WoodClub:
                    return "나무몽둥이";
                case eWeaponMaterialType.MetalClub:
                    return "쇠몽둥이";
                case eWeaponMaterialType.Fist:
                    return "주먹";
                case eWeaponMaterialType.Claw:
                    return "예리한발톱";
                case eWeaponMaterialType.Arrow:
                    return "화살박힘";
                default:
                    return "";
            }
        }

        #endregion

        /// <summary>
        /// Replaces the side collections but adds into the existing _allDatas tables. A fresh
        /// import therefore depends on Clear having run first, or earlier rows stay and win over
        /// new ones with the same key.
        /// </summary>
        public override void ImportExcelDatas(WorkBook workBook)
        {
            _avatarStats = new();
            _skillDatas = new();
            _skillIndices = new();
            _abnormalEffects = new();
            _baseItemInfos = new();

            int uniqueIndex = 0;
            // TryAdd keeps the first row for each key and silently drops later duplicates. The
            // sheets are read in this order, though no link step runs until OnLoad.
            LoadExcelSheet<JDataInfo_AvatarClass>(workBook, "AvatarClass")
                .ForEach(c => _allDatas[(int)eDataInfoType.AvatarClass].TryAdd(c.Key, c));
            LoadExcelSheet<JDataInfo_Avatar>(workBook, "Avatar")
                .ForEach(c => _allDatas[(int)eDataInfoType.Avatar].TryAdd(c.Key, c));
            LoadExcelSheet<JNetData_AvatarStat>(workBook, "AvatarStat")
                .ForEach(c => _avatarStats.TryAdd(c.Key, c));
            LoadExcelSheet<JDataInfo_SkillType>(workBook, "SkillType")
                .ForEach(c => _allDatas[(int)eDataInfoType.SkillType].TryAdd(c.Key, c));
            LoadExcelSheet<JDataInfo_Skill>(workBook, "Skill")
                .ForEach(c => _allDatas[(int)eDataInfoType.Skill].TryAdd(c.Key, c));
            // SkillData and AbnormalEffect rows go into plain lists, so every row is kept,
            // duplicates included.
            LoadExcelSheet<JDataInfo_SkillData>(workBook, "SkillData")
                .ForEach(c => _skillDatas.Add(c));
            LoadExcelSheet<JDataInfo_SkillIndexExcel>(workBook, "SkillIndex")
                .ForEach(c => _skillIndices.TryAdd(c.Key, c));
            LoadExcelSheet<JDataInfo_SkillGroup>(workBook, "SkillGroup")
                .ForEach(c => _allDatas[(int)eDataInfoType.SkillGroup].TryAdd(c.Key, c));
            LoadExcelSheet<JDataInfo_AbnormalType>(workBook, "AbnormalType")
                .ForEach(c => _allDatas[(int)eDataInfoType.AbnormalType].TryAdd(c.Key, c));
            LoadExcelSheet<JDataInfo_Abnormal>(workBook, "Abnormal")
                .ForEach(c => _allDatas[(int)eDataInfoType.Abnormal].TryAdd(c.Key, c));
            LoadExcelSheet<JDataInfo_AbnormalEffect>(workBook, "AbnormalEffect")
                .ForEach(c => _abnormalEffects.Add(c));
            LoadExcelSheet<JDataInfo_FieldZone_MonsterGroup>(workBook, "MonsterGroup")
                .ForEach(c => _allDatas[(int)eDataInfoType.MonsterGroup].TryAdd(c.Key, c));
            LoadExcelSheet<JDataInfo_Item>(workBook, "Item")
                .ForEach(c => _allDatas[(int)eDataInfoType.Item].TryAdd(c.Key, c));
            LoadExcelSheet<JDataInfo_ItemOption>(workBook, "ItemOption")
                .ForEach(c => _allDatas[(int)eDataInfoType.ItemOption].TryAdd(c.Key, c));
            LoadExcelSheet<JDataInfo_DropItemGroup>(workBook, "DropItemGroup")
                .ForEach(c => _allDatas[(int)eDataInfoType.DropItemGroup].TryAdd(c.Key, c));
            LoadExcelSheet<JDataInfo_DropItemPackage>(workBook, "DropItemPackage")
                .ForEach(c => _allDatas[(int)eDataInfoType.DropItemPackage].TryAdd(c.Key, c));

            LoadExcelSheet<JDataInfo_AvatarClass.NBaseItemInfo>(workBook, "ItemGroup")
                .ForEach(c => _baseItemInfos.TryAdd(c.Key, c));

            // Dialogs have no key of their own, so they are keyed by a counter starting at 1 in
            // sheet order. No dialog ever lands on key 0, which OnLoad removes.
            LoadExcelSheet<JDataInfo_NpcDialog>(workBook, "NpcDialog")
                .ForEach(c => _allDatas[(int)eDataInfoType.NpcDialog].TryAdd(++uniqueIndex, c));

            uniqueIndex = 0;
            // Quests are keyed by QuestKey. A quest with QuestKey 0 is removed by OnLoad.
            LoadExcelSheet<JDataInfo_Quest>(workBook, "Quest")
                .ForEach(c => _allDatas[(int)eDataInfoType.Quest].TryAdd(c.QuestKey, c));
        }
        /// <summary>
        /// Every table first loses its key-0 row, then each remaining record gets OnDeserialized.
        /// The link steps run only after all records are deserialized.
        /// </summary>
        public override void OnLoad()
        {
            foreach (var dataInfo in _allDatas)
            {
                dataInfo.TryRemove(0);
                foreach (var data in dataInfo.Values)
                {
                    data.OnDeserialized();
                }
            }

            // The link steps call static helpers such as FindSkillGroup and FindSkillType, which
            // read through Instance. They are only correct when this object is the singleton.
            onLoadLink_AvatarEvolution();
            onLoadLink_SetClassBaseItem();
            onLoadLink_DefaultSkillKeys();
            onLoadLink_SetCharacterState();
            onLoadLink_SetSkillIndex();
            onLoadLink_SetSkillData();
            onLoadLink_SetAbnormalEffects();
            onLoadLink_SetNpcDialog();
        }

        /// <summary>
        /// Links at most three tiers: a root, its children at level 1 and their children at level
        /// 2. Deeper descendants get no level or links here, and roots keep their loaded
        /// EvolutionLevel.
        /// </summary>
        private void onLoadLink_AvatarEvolution()
        {
            List<JDataInfo_Avatar> avatars = GetAvatars().ToList();
            // Roots are avatars with PreAvatarKey 0 or less. Example: A (pre 0), B (pre A), C (pre
            // B) gives B level 1 with A as previous, and C level 2 with B as previous.
            foreach (var lv0 in avatars.Where(m => m.PreAvatarKey <= 0))
            {
                // 레벨 단계별로 구분
                lv0.NextEvolutionAvatars = avatars.Where(a => a.PreAvatarKey != 0 && a.PreAvatarKey == lv0.Key).ToList();
                foreach (var lv1 in lv0.NextEvolutionAvatars)
                {
                    lv1.EvolutionLevel = 1;
                    lv1.PrevEvolutionAvatar = lv0;
                    lv1.NextEvolutionAvatars = avatars.Where(a => a.PreAvatarKey != 0 && a.PreAvatarKey == lv1.Key).ToList();
                    foreach(JDataInfo_Avatar obj in lv1.NextEvolutionAvatars)
                    {
                        obj.EvolutionLevel = 2;
                        obj.PrevEvolutionAvatar = lv1;
                    }
                }
            }
        }
        
        /// <summary>
        /// Appends to DefaultItems, so running it twice on the same classes would duplicate their
        /// default items.
        /// </summary>
        private void onLoadLink_SetClassBaseItem()
        {
            var dicAvatarClass = _allDatas[(int)eDataInfoType.AvatarClass];
            foreach (var item in dicAvatarClass.Values)
            {
                JDataInfo_AvatarClass avatarClass = item as JDataInfo_AvatarClass;
                if (_baseItemInfos.ContainsKey(avatarClass.BaseItemGroupKey))
                {
                    var info = _baseItemInfos[avatarClass.BaseItemGroupKey];
                    // ItemKeys, ItemNums and ItemPeriods are parallel arrays read at the same
                    // index. CheckValid gates the copy, and ItemKeys' length drives the loop.
                    if (info.CheckValid())
                    {
                        for (int i = 0; i < info.ItemKeys.Length; ++i)
                        {
                            var data = new JDataInfo_AvatarClass.NDefaultItem();
                            data.ItemKey = info.ItemKeys[i];
                            data.ItemNum = info.ItemNums[i];
                            data.Period = info.ItemPeriods[i];
                            avatarClass.DefaultItems.Add(data);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Class default skills are appended from the class's base skill group. Avatars instead get
        /// a fresh copy of their group's keys, so later edits to an avatar's SkillKeys do not touch
        /// the group.
        /// </summary>
        private void onLoadLink_DefaultSkillKeys()
        {
            var dicAvatarClass = _allDatas[(int)eDataInfoType.AvatarClass];
            var dicSkillGroup = _allDatas[(int)eDataInfoType.SkillGroup];

            foreach (var item in dicAvatarClass.Values)
            {
                JDataInfo_AvatarClass avatarClass = item as JDataInfo_AvatarClass;
                if (dicSkillGroup.ContainsKey(avatarClass.BaseSkillGroupKey))
                {
                    JDataInfo_SkillGroup skillGroup = dicSkillGroup[avatarClass.BaseSkillGroupKey] as JDataInfo_SkillGroup;
                    for (int i = 0; i < skillGroup.SkillKeys.Length; ++i)
                    {
                        avatarClass.DefaultSkillKeys.Add(skillGroup.SkillKeys[i]);
                    }

                }
            }

            var dicAvatar = _allDatas[(int)eDataInfoType.Avatar];
            foreach (var item in dicAvatar.Values)
            {
                JDataInfo_Avatar avatar = item as JDataInfo_Avatar;
                var skillGroup = FindSkillGroup(avatar.BaseSkillGroupKey);
                if (skillGroup != null)
                {
                    // Replaces SkillKeys outright. An avatar whose group is missing keeps whatever
                    // SkillKeys it loaded with.
                    avatar.SkillKeys = new int[skillGroup.SkillKeys.Length];
                    System.Array.Copy(skillGroup.SkillKeys, avatar.SkillKeys, skillGroup.SkillKeys.Length);
                }
            }
        }

        /// <summary>
        /// Assigns the shared stat object, not a copy, and leaves DefaultStat unchanged when the
        /// stat key is unknown.
        /// </summary>
        private void onLoadLink_SetCharacterState()
        {
            var dicAvatar = _allDatas[(int)eDataInfoType.Avatar];
            foreach (var item in dicAvatar.Values)
            {
                JDataInfo_Avatar avatar = item as JDataInfo_Avatar;
                if (_avatarStats.ContainsKey(avatar.AvatarStatKey))
                {
                    avatar.DefaultStat = _avatarStats[avatar.AvatarStatKey];
                }
            }
        }

        /// <summary>
        /// Each UseAbnormal entry pairs with the DamageRate at the same index. UseAbnormal's length
        /// drives the loop, so DamageRate must be at least as long.
        /// </summary>
        private void onLoadLink_SetSkillIndex()
        {
            var dicSkill = _allDatas[(int)eDataInfoType.Skill];
            foreach (var item in dicSkill.Values)
            {
                JDataInfo_Skill skill = item as JDataInfo_Skill;
                if (_skillIndices.ContainsKey(skill.SkillIndexKey))
                {
                    JDataInfo_SkillIndexExcel pSkillIndexExcel = _skillIndices[skill.SkillIndexKey];
                    for (int i = 0; i < pSkillIndexExcel.UseAbnormal.Length; ++i)
                    {
                        JDataInfo_Skill.SkillIndex skillIndex = new JDataInfo_Skill.SkillIndex();
                        skillIndex.DamageRate = pSkillIndexExcel.DamageRate[i];
                        skillIndex.UseAbnormal = pSkillIndexExcel.UseAbnormal[i];
                        skill.SkillIndices.Add(skillIndex);
                    }
                }
            }
        }

        /// <summary>
        /// First places every skill into its type's Skills list by level, then appends the
        /// SkillData custom variables to the matching skills.
        /// </summary>
        private void onLoadLink_SetSkillData()
        {
            var dicSkill = _allDatas[(int)eDataInfoType.Skill];

            foreach (var item in dicSkill.Values)
            {
                JDataInfo_Skill skill = item as JDataInfo_Skill;
                if (skill != null)
                {
                    skill.SkillType = FindSkillType(skill.SkillTypeKey);

                    if (skill.SkillType != null)
                    {
                        // 스킬 테이블에 스킬 정보가 비어있는 경우 이런 식으로 배열을 채워넣어서 사용한다.
                        // 현재 스킬 레벨은 1부터 할당된 상태이기 때문에 1씩 감소하여 넣어준다.
                        if (skill.SkillType.Skills.Count < skill.Level)
                        {
                            // Levels start at 1, so the list must be at least Level long. A
                            // level-3 skill meeting a one-entry list grows it to three entries and
                            // lands in slot 2.
                            skill.SkillType.Skills.Resize(skill.Level);
                        }
                        skill.SkillType.Skills[skill.Level - 1] = skill;
                    }
                }
            }

            // Only rows whose key is an existing skill and that pass IsValidData are used.
            // CustomNames and CustomValues are read in pairs, and the names' length drives the
            // loop.
            foreach (var skillData in _skillDatas)
            {
                if (dicSkill.TryGetValue(skillData.Key, out JDataInfo info) && skillData.IsValidData())
                {
                    for (int i = 0; i < skillData.CustomNames.Length; ++i)
                    {
                        JActionScriptVariable variable = new JActionScriptVariable();
                        variable.Name = skillData.CustomNames[i];
                        variable.HashCode = skillData.CustomNames[i].GetHashCode();
                        variable.Value = skillData.CustomValues[i];
                        (info as JDataInfo_Skill).DataVarList.Add(variable);
                    }
                }
            }
        }

        /// <summary>
        /// Clears before filling so a second OnLoad does not double the effects. Each type scans
        /// the whole effect list, so the cost is the number of types times the number of effects.
        /// </summary>
        private void onLoadLink_SetAbnormalEffects()
        {
            var dicAbnormal = _allDatas[(int)eDataInfoType.AbnormalType];
            foreach (JDataInfo_AbnormalType item in dicAbnormal.Values)
            {
                item.Effects.Clear();
                item.Effects.AddRange(_abnormalEffects.Where(e => e.AbnormalTypeKey == item.Key));
            }
        }

        /// <summary>
        /// Appends to the NPC indexes, which Clear resets; running it twice without Clear would
        /// duplicate every entry.
        /// </summary>
        private void onLoadLink_SetNpcDialog()
        {
            foreach (var quest in Quests)
            {
                // An NPC id of 0 or less means no NPC, and that side is skipped.
                if (quest.StartNpcID > 0)
                {
                    _npcQuests.GetOrNew(quest.StartNpcID).Add(quest);
                }
                
                if (quest.CompleteNpcID > 0)
                {
                    _npcQuests.GetOrNew(quest.CompleteNpcID).Add(quest);
                }
            }
            
            foreach (var dialog in AllNpcDialogs)
            {
                if (dialog.NpcID > 0)
                {
                    _npcDialogs.GetOrNew(dialog.NpcID).Add(dialog);
                }
            }
        }
        
        /// <summary>
        /// Copies references, not contents, so both managers share the same tables and later
        /// changes through either one show in both. The NPC indexes, level tables and customization
        /// tables are not taken over.
        /// </summary>
        public override void CloneDataInfos(JDataInfoManager s)
        {
            var info = (JGameDataInfoManager) s;

            _allDatas = info._allDatas;
            _gameBase = info._gameBase;
            _baseItemInfos = info._baseItemInfos;
            _avatarStats = info._avatarStats;
            _skillDatas = info._skillDatas;
            _skillIndices = info._skillIndices;
            _abnormalEffects = info._abnormalEffects;
            _abnormalEffects = info._abnormalEffects;
        }

        /// <summary>
        /// Resolves cross-record links that OnLoad does not handle: the class tree, item option
        /// objects, abnormal types for abnormals and item options, and ordered quest lists per
        /// group. It uses the static Find helpers, so this object must be the singleton.
        /// </summary>
        public void DoAfterLoad()
        {
            var dicAvatarClass = _allDatas[(int)eDataInfoType.AvatarClass];

            foreach (var item in dicAvatarClass.Values)
            {
                JDataInfo_AvatarClass pItemAvatarClass = item as JDataInfo_AvatarClass;
                JDataInfo_AvatarClass pCheckAvatarClass = pItemAvatarClass;
                JDataInfo_AvatarClass pUpdateAvatarClass = FindAvatarClass(pItemAvatarClass.PreClassKey);

                int unLoopCount = 0;
                // Walks up the PreClassKey chain. The direct parent gets the class in
                // NextClassKeyList, and every ancestor gets it in ChildClassKeyList. The walk
                // stops only when a class's PreClassKey resolves to that same class. Example: A
                // (pre A), B (pre A), C (pre B) puts C in B's Next and Child lists and in A's
                // Child list.
                while (pCheckAvatarClass != pUpdateAvatarClass)
                {
                    if (unLoopCount == 0)
                        pUpdateAvatarClass.NextClassKeyList.Add(pItemAvatarClass.Key);

                    pUpdateAvatarClass.ChildClassKeyList[pItemAvatarClass.Key] = pItemAvatarClass.Key;
                    pCheckAvatarClass = pUpdateAvatarClass;
                    pUpdateAvatarClass = FindAvatarClass(pCheckAvatarClass.PreClassKey);

                    ++unLoopCount;
                }
            }

            // Option keys are resolved to objects and unknown keys are dropped. The key lists are
            // then cleared, so a second call adds no further options.
            foreach (var item in _allDatas[(int)eDataInfoType.Item])
            {
                JDataInfo_Item pItemData = item.Value as JDataInfo_Item;
                for (int unCount = 0; unCount < pItemData.lstItemOptionKey.Count; ++unCount)
                {
                    JDataInfo_ItemOption pItemOption = FindItemOption(pItemData.lstItemOptionKey[unCount]);
                    if (pItemOption != null)
                    {
                        pItemData.FixedOptionList.Add(pItemOption);
                    }
                }
                pItemData.lstItemOptionKey.Clear();

                for (int unCount = 0; unCount < pItemData.lstSpecialOptionKey.Count; ++unCount)
                {
                    JDataInfo_SpecialOption pSpecOption = FindSpecialOption(pItemData.lstSpecialOptionKey[unCount]);
                    if (pSpecOption != null)
                    {
                        pItemData.lstSpecialOption.Add(pSpecOption);
                    }
                }
                pItemData.lstSpecialOptionKey.Clear();
            }

            var dicAbnormal = _allDatas[(int)eDataInfoType.Abnormal];
            foreach (var item in dicAbnormal)
            {
                JDataInfo_Abnormal pAbnormalData = item.Value as JDataInfo_Abnormal;
                pAbnormalData.AbnormalType = FindAbnormalType((eAbnormalStateType)pAbnormalData.AbnormalTypeKey);
            }

            var dicItemOption = _allDatas[(int)eDataInfoType.ItemOption];
            foreach (var item in dicItemOption)
            {
                JDataInfo_ItemOption pItemOptionData = item.Value as JDataInfo_ItemOption;
                pItemOptionData.AbnormalType = FindAbnormalType((eAbnormalStateType)pItemOptionData.AbnormalTypeKey);
            }

            // Groups quests by their quest group and records each quest's level for sorting. A
            // quest naming a group that does not exist has its QuestGroupKey reset to 0.
            var dicQuest = _allDatas[(int)eDataInfoType.Quest];

            var mapSortData_QuestGroup = new Dictionary<C9DataInfoQuestGroup, List<JDataInfo_QuestSort>>();
            foreach (var item in dicQuest)
            {
                JDataInfo_QuestBak pQuestData = item.Value as JDataInfo_QuestBak;
                if (pQuestData.QuestGroupKey != 0)
                {
                    C9DataInfoQuestGroup pQuestGroup = FindQuestGroup(pQuestData.QuestGroupKey);
                    if (pQuestGroup == null)
                    {
                        pQuestData.QuestGroupKey = 0;
                    }
                    else
                    {
                        if (!mapSortData_QuestGroup.ContainsKey(pQuestGroup))
                        {
                            List<JDataInfo_QuestSort> lstSort = new List<JDataInfo_QuestSort>();
                            lstSort.Add(new JDataInfo_QuestSort { iLevel = pQuestData.Level, Quest = pQuestData });
                            mapSortData_QuestGroup[pQuestGroup] = lstSort;
                        }
                        else
                        {
                            mapSortData_QuestGroup[pQuestGroup].Add(new JDataInfo_QuestSort { iLevel = pQuestData.Level, Quest = pQuestData });
                        }
                    }
                }
            }

            // 벡터에 퀘스트 내용을 넣는다.
            foreach (var item in mapSortData_QuestGroup)
            {
                C9DataInfoQuestGroup pQuestGroup = item.Key;
                List<JDataInfo_QuestSort> lstSort = item.Value;
                // Sorts each group's entries using JDataInfo_QuestSort's own comparison, then
                // appends them to lstQuest. A repeated call would append the quests again.
                lstSort.Sort();
                foreach(var questSort in lstSort)
                {
                    pQuestGroup.lstQuest.Add(questSort.Quest);
                }
            }
        }
    }
}
