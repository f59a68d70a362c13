/*
 * Builds one character's action definition from XML text and keeps loaded definitions in a static
 * cache keyed by a hash of the script filename. ImportXML fetches the text asset and hands it to
 * LoadXmlAsync. LoadXmlAsync reads the ActionData settings and player values. It then gathers
 * every ActionFunction from the main file and from each AddActionFile sub file into one temporary
 * map, and only after that builds the Action charts from those files against the map. AI
 * parameters and AI charts are read next. Frame events are numbered last, so GetFrameEvent works
 * only on a script that finished LoadXmlAsync.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Threading.Tasks;

namespace Zensator.Game
{
    /// <summary>
    /// 캐릭터 액션 정보 데이터
    /// </summary>
	public class JActionScript : JDataSheet
    {
        /// <summary>
        /// Set once per instance from JUtil.CreateUniqueId when the object is constructed.
        /// </summary>
        public long Guid = JUtil.CreateUniqueId();

        /// <summary>
        /// FindModule searches this list; LoadXmlAsync builds its modules in a local map instead
        /// and does not add to it.
        /// </summary>
        public List<JActionModule> SubModules = new List<JActionModule>();
        /// <summary>
        /// Filled by LoadActionChart in file order, main file first; a chart whose Hashcode is
        /// already present is logged and left out, so Hashcode values here are distinct.
        /// </summary>
        public List<JActionChart> ActionCharts = new List<JActionChart>();
        /// <summary>
        /// One entry per AIBaseInfo/Order node, holding its Name and AIAction attributes.
        /// </summary>
        public class C9AIOrder
        {
            public string strName;
            public string strAction;
        }
        public List<C9AIOrder> lstAIOrderParamList = new List<C9AIOrder>();
        /// <summary>
        /// Filled from AIAction nodes; unlike ActionCharts, no duplicate Hashcode check is made
        /// when adding.
        /// </summary>
        public List<JAIActionChart> AIActionCharts = new List<JAIActionChart>();
        /// <summary>
        /// Read from PlayerValue/PValue nodes; an entry whose Value fails to parse is still added,
        /// with 0.
        /// </summary>
        public List<C9ValueParam> PlayerScriptVariables = new List<C9ValueParam>();
        /// <summary>
        /// Param values under AIBaseInfo; FindAIBaseInfo resolves names against this list.
        /// </summary>
        public List<C9ValueParam> AIScriptBaseVariables = new List<C9ValueParam>();
        /// <summary>
        /// AIValue entries under AIBaseInfo, read the same way as the Param entries.
        /// </summary>
        public List<C9ValueParam> AIScriptVariables = new List<C9ValueParam>();

        /// <summary>
        /// Every chart's frame events in one array, where each event's index equals its
        /// FrameEventID. It stays null until initActionFrameEventIndex runs at the end of
        /// LoadXmlAsync.
        /// </summary>
        private JActionFrameEvent[] _actionFrameEventHashMap;
        /// <summary>
        /// Taken from the AvatarType attribute of each ActionData node, then overwritten with the
        /// requested actor type by JActionScriptManager.LoadAsync.
        /// </summary>
        public int AvatarKey = 0;
        /// <summary>
        /// JGameUtil.ComputeHashCode of the filename given to LoadXmlAsync; the manager stores the
        /// script under this key, and Find computes the same hash from a filename.
        /// </summary>
        public int ActionScriptHashCode;
        /// <summary>
        /// Holds string.GetHashCode values of the ActionIndex tokens, not JGameUtil.ComputeHashCode
        /// values, so compare entries only against string.GetHashCode results.
        /// </summary>
        public List<int> lstActionIndexHashCode = new List<int>();

        #region Property

        /// <summary>
        /// LoadXML_ActionData fills Invincible, GenerateObstacle, NoAiAgent, ObstacleThickness,
        /// NoDamageFrameDelay and NotUnloadCharacterSecene (from the SceneNotUnload attribute)
        /// here.
        /// </summary>
        [Serializable]
        public class NAvatarProperty
        {
            public float Height = 0.0f;
            public float Width = 0.0f;
            public float Weight = 0.0f;
            public float RenderHeight = 0.0f;
            public float RenderWidth = 0.0f;
            public float Scale = 1.0f;
            public bool IsBigMonster = false;
            public bool Invincible = false;
            public bool NoAiAgent = false;
            public bool GenerateObstacle = false;
            public float ObstacleThickness = 0.0f;
            public bool NotUnloadCharacterSecene = false;
            public bool NoDamageFrameDelay = false;
        }
        public NAvatarProperty AvatarProperty = new NAvatarProperty();

        #region Resource
        [Serializable]
        public class NResource
        {
            public string Filename;
            public string AddressableAsset;
        }
        /// <summary>
        /// Filename comes from the LoadXmlAsync argument, and AddressableAsset comes from the
        /// ActionData node.
        /// </summary>
        public NResource Resource = new NResource();
        #endregion

        #region Model

        [Serializable]
        public class NModel
        {
            public List<NMeshInfo> Meshes = new List<NMeshInfo>();
        }
        [Serializable]
        public class NMeshInfo
        {
            public string Name;
            public int MeshSlot;
            public bool Hide;
        }
        public NModel Model = new NModel();

        #endregion
        #region Movement

        /// <summary>
        /// AnimationSpeed and the boolean flags are set from ActionData attributes.
        /// </summary>
        [Serializable]
        public class NLocomotion
        {
            public bool Jumpable = false;
            public bool WallRideable = false;
            public bool PitchRotateAble = false;
            public float AnimationSpeed = 0.0f;
            public bool PositionFix = false;
            /// <summary>
            /// Stored in radians; LoadXML_ActionData converts the degree value read from XML.
            /// </summary>
            public float EventDir = 0;
        }
        public NLocomotion Locomotion = new NLocomotion();

        #endregion
        #region ActionOptions
        [Serializable]
        public class NActionOption
        {
            public bool CatchDisable = false;
            public bool PushDamageDisable = false;
            public bool RigidDamageDisable = false;
            public bool KnockdownDisable = false;
            public bool IgnoreHookAttack = false;
            public bool ExcludeTargeting = false;
        }
        public NActionOption ActionOption = new NActionOption();

        #endregion
        #region Weapon
        [Serializable]
        public class NWeapon
        {
            public int ActiveWeaponType;
            /// <summary>
            /// Parsed from the ActionData StartWeaponType value, with eWeaponType.Fighter passed as
            /// the fallback.
            /// </summary>
            public eWeaponType StartWeaponType;

            public string StrActiveWeaponType = "";
        }
        public NWeapon Weapon = new NWeapon();
        #endregion

        #region Render
        [Serializable]
        public class NRenderOption
        {
            public eActionScriptGpuInstanceType GPUInstanceType;

            public bool AlwaysRenderSelfShadow = false;
            public bool DisableRenderSelfShadow = false;

            public bool ShowName = false;
            public bool ShowHp = false;
            public bool ShowEventHp = false;
            public bool DeadRemain = false;

            public bool ShowCrossUI = false;

            public float AddRenderDistance = 0f;

            /// <summary>
            /// Both shadow-map offsets start at -0.01 and are not read from XML in
            /// LoadXML_ActionData.
            /// </summary>
            public float ShadowmapZbias = -0.01f;
            public float ShadowmapSlope = -0.01f;

            /// <summary>
            /// The initialized colors all use alpha 0. TattooColor and EyeColor have no
            /// initializer, so every byte of them is 0.
            /// </summary>
            public Color32 SkinColor = new Color32() { r = (byte)255, g = (byte)255, b = (byte)255, a = (byte)0 };
            public Color32 HairColor = new Color32() { r = (byte)255, g = (byte)255, b = (byte)255, a = (byte)0 };
            public Color32 TattooColor;
            public Color32 HairSpecular = new Color32() { r = (byte)108, g = (byte)125, b = (byte)174, a = (byte)0 };
            public Color32 EyeColor;
            public Color32 LipColor = new Color32() { r = (byte)255, g = (byte)0, b = (byte)0, a = (byte)0 };
        }
        public NRenderOption RenderOption = new NRenderOption();
        #endregion
        #region Effect
        /// <summary>
        /// PreloadEffects and PreloadSounds are passed to each frame event and chart loader, which
        /// append names to them while the script loads.
        /// </summary>
        [Serializable]
        public class NEffect
        {
            public List<string> PreloadEffects = new List<string>();
            public List<string> PreloadSounds = new List<string>();
            /// <summary>
            /// Has no initializer, so it is null unless assigned.
            /// </summary>
            public List<JActionFrameEventEffect> BaseEffects;
            public float SoundMinDistance = 0f;
            public float SoundMaxDistance = 0f;
            public float CameraLight = 0f;
        }
        public NEffect Effect = new NEffect();
        #endregion

        #region Skeleton
        [Serializable]
        public class NSkeleton
        {
            /// <summary>
            /// C# runs field initializers before the constructor body, so the four-slot array
            /// already exists when this loop fills each slot. BoneLightNames entries stay null.
            /// </summary>
            public NSkeleton()
            {
                for (var i = 0; i < BoneLightEvents.Length; i++)
                    BoneLightEvents[i] = new C9BoneLightEvent();
            }
            public C9BoneLightEvent[] BoneLightEvents = new C9BoneLightEvent[4];
            public string[] BoneLightNames = new string[4];
        }
        public NSkeleton Skeleton = new NSkeleton();
        #endregion

        #region PathFinding
        [Serializable]
        public class NPathFinding
        {
            public int NavigationShapeIndex = 0;
            public bool UsingCurvedPath = false;
        }
        public NPathFinding PathFinding = new NPathFinding();
        #endregion

        #region Collision
        [Serializable]
        public class NCollision
        {
            /// <summary>
            /// LoadXML_ActionData requires a CollisionGroup attribute; without it the whole load
            /// fails.
            /// </summary>
            public eGameObjectLayer CollisionGroup;
            public List<JCollisionInfo> CollisionInfos = new List<JCollisionInfo>();
            public bool NoNxController = false;
        }
        public NCollision Collision = new NCollision();
        #endregion
        #region PhysicsBody
        [Serializable]
        public class NPhysicsBody
        {
            public bool Active = false;
            public string PrefabName;
        }
        public NPhysicsBody PhysicsBody = new NPhysicsBody();
        #endregion
        #region PuppetMaster
        [Serializable]
        public class NPuppetMaster
        {
            public bool Active = false;
        }
        public NPuppetMaster PuppetMaster = new NPuppetMaster();
        #endregion
        #region Catch
        /// <summary>
        /// None of these lists has an initializer, so each is null unless assigned.
        /// </summary>
        [Serializable]
        public class NCatch
        {
            public List<string> CatchBoneNames;
            public List<Vector3> CatchBoneAngles;
            public List<Vector3> CatchBonePoss;
            public List<string> HoldMeBoneNames;
        }
        public NCatch Catch = new NCatch();
        #endregion
        #endregion

        #region Accessors
        public string Filename { get { return this.Resource.Filename; } }
        public bool ExcludeTargeting { get { return this.ActionOption.ExcludeTargeting; } }
        public bool IsBigMonster { get { return this.AvatarProperty.IsBigMonster; } }
        #endregion

        #region 모듈
        /// <summary>
        /// Linear search by Name; returns the first match, or null when none matches.
        /// </summary>
        public JActionModule FindModule(string funName)
        {
            return this.SubModules.Find(f => f.Name == funName);
        }
        #endregion

        #region ActionChart

        public JActionChart FindActionChart(string actionChartName)
        {
            // A null or empty name returns null without searching; otherwise the first chart with
            // an equal Name is returned.
            return string.IsNullOrEmpty(actionChartName) ? null : this.ActionCharts.Find(f => f.Name == actionChartName);
        }

        /// <summary>
        /// Builds a new dictionary on every access, so callers that use it repeatedly should keep
        /// the result. Load keeps chart Hashcodes distinct, so ToDictionary does not meet a
        /// repeated key.
        /// </summary>
        public Dictionary<int, JActionChart> ActionChartMap
        {
            get { return this.ActionCharts.ToDictionary(ac => ac.Hashcode, ac => ac); }
        }
        #endregion

        #region FrameEvent

        /// <summary>
        /// The id is a FrameEventID from initActionFrameEventIndex and must be non-negative. An id
        /// at or past the end returns null; for example, with 5 events an id of 5 gives null.
        /// </summary>
        public JActionFrameEvent GetFrameEvent(int id)
        {
            if (id >= _actionFrameEventHashMap.Length)
            {
                return null; // FrameEvent가 없는 경우
            }
            return _actionFrameEventHashMap[id];
        }
        #endregion

        #region AIActionChart

        /// <summary>
        /// Empties the dictionary the caller passed in, then points the caller's variable at a new
        /// dictionary keyed by Hashcode. Two AI charts with the same Hashcode make ToDictionary
        /// throw ArgumentException.
        /// </summary>
        public void GetAiActionChartList(ref Dictionary<int, JAIActionChart> aiActionChartList)
        {
            aiActionChartList.Clear();
            aiActionChartList = AIActionCharts.ToDictionary(ac => ac.Hashcode, ac => ac);
        }
        #endregion

        #region AI Base Info

        /// <summary>
        /// The name may be a literal number or a parameter name. "2.5" returns 2.5 without a
        /// lookup; a name returns the matching AIBaseInfo Param value; an unknown, null or empty
        /// name returns defaultValue.
        /// </summary>
        public float FindAIBaseInfo(string name, float defaultValue = 0)
        {
            if (string.IsNullOrEmpty(name))
                return defaultValue;

            float value;
            if (float.TryParse(name, out value))
                return value;

            C9ValueParam paramInfo = AIScriptBaseVariables.Find(f => f.Name == name);
            if (paramInfo != null)
                return paramInfo.Value;

            return defaultValue;
        }

        #endregion

        #region Loading

        /// <summary>
        /// Numbers events sequentially across charts in ActionCharts order. For example, a first
        /// chart with 3 events gets IDs 0 to 2 and a second chart with 2 events gets 3 and 4. Only
        /// events in each chart's FrameEvents list are numbered.
        /// </summary>
        private void initActionFrameEventIndex()
        {
            int id = 0;
            var frameEvents = new List<JActionFrameEvent>();
            foreach (var actionChart in ActionCharts)
            {
                foreach (var frameEvent in actionChart.FrameEvents)
                {
                    frameEvent.FrameEventID = id++;
                    frameEvents.Add(frameEvent);
                }
            }
            _actionFrameEventHashMap = frameEvents.ToArray();
        }

        /// <summary>
        /// Returns false at the first failing step. Lists filled before that point are left as they
        /// are, and ImportXML then discards the object. Functions must be loaded before charts,
        /// because charts are resolved against the function map.
        /// </summary>
        public async Task<bool> LoadXmlAsync(string filename, string xmlText)
        {
            this.Resource.Filename = filename;
            // The hash is taken of the full filename, folder included, so it matches what
            // JActionScriptManager.Find computes for the same string.
            ActionScriptHashCode = JGameUtil.ComputeHashCode(filename);

            string folder = JUtil.GetFolderName(filename);
            // Sub files are addressed as folder + "/" + FileName, so backslashes are turned into
            // forward slashes first.
            folder = folder.Replace('\\', '/');

            XmlDocument document = new XmlDocument();
            // With no resolver, the document's external resources such as DTDs are not fetched
            // while parsing.
            document.XmlResolver = null;
            document.LoadXml(xmlText);

            // The root must be a JOneActionFile element; otherwise the load fails without logging.
            XmlNode pRootNode = document.SelectSingleNode("JOneActionFile");
            if (pRootNode == null) return false;

            XmlNodeList pActionDataNodeList = pRootNode.SelectNodes("ActionData");
            if (pActionDataNodeList.Count <= 0)
            {
                JLogger.WriteError("액션데이터정보가 없습니다. <ActionData>\n");
                return false;
            }
            // Several ActionData nodes are allowed. Later nodes overwrite the single-value
            // settings of earlier ones, while their ActionIndex hashes add to the list.
            for (int i = 0; i < pActionDataNodeList.Count; i++)
            {
                XmlNode pActionDataNoder = pActionDataNodeList[i];
                if (!this.LoadXML_ActionData(pActionDataNoder, this.Effect.PreloadEffects, this.Effect.PreloadSounds))
                    return false;
            }

            XmlNode playerNode = pRootNode.SelectSingleNode("PlayerValue");
            if (playerNode != null)
            {
                XmlNodeList pValueList = playerNode.SelectNodes("PValue");

                for (int i = 0; i < pValueList.Count; i++)
                {
                    XmlNode node = pValueList[i];
                    C9ValueParam param = new C9ValueParam();
                    // Nodes missing Name or Value are skipped silently; an unparsable Value is
                    // stored as 0 and logged.
                    if (node.HasAttribute("Name") && node.HasAttribute("Value"))
                    {
                        param.Name = node.GetAttr("Name");
                        param.HashCode = JGameUtil.ComputeHashCode(param.Name);
                        if (!node.GetAttrFloat("Value", ref param.Value))
                        {
                            param.Value = 0;
                            JLogger.WriteFormat("PlayerValue Load Failed: {0}", param.Name);
                        }
                        param.IconName = node.GetAttr("IconName");
                        this.PlayerScriptVariables.Add(param);
                    }
                }
            }


            // Keyed by the ComputeHashCode of the function name and shared across the main and sub
            // files, so a chart can use a function defined in any of them. On a duplicate name the
            // first definition wins.
            var mapActionFunction = new Dictionary<int, JActionModule>();
            if (!LoadActionFunction(pRootNode, mapActionFunction))
                return false;

            //AddActionFile 호출하여 추가 액셕시퀀스와 액션펑션 읽기
            XmlNodeList AddActionFileNodes = pRootNode.SelectNodes("AddActionFile");
            // First pass: read only the ActionFunctions of each sub file. An empty FileName is
            // skipped, a missing asset fails the whole load, and a sub file without a
            // JOneActionFile root is ignored.
            for (int cAddActionFile = 0; cAddActionFile < AddActionFileNodes.Count; ++cAddActionFile)
            {
                var fileName = AddActionFileNodes[cAddActionFile].GetAttr("FileName");
                if (fileName != "")
                {
                    XmlDocument subXml = new XmlDocument();
                    subXml.XmlResolver = null;

                    string subXmlFilename = folder + "/" + fileName;
                    var textAsset = await JAssetManager.LoadAsync<TextAsset>(eAssetType.AddressableAsset, subXmlFilename);
                    if (textAsset == null)
                    {
                        return false;
                    }
                    subXml.LoadXml(textAsset.text);

                    XmlNode subRootNode = subXml.SelectSingleNode("JOneActionFile");
                    if (subRootNode != null && !this.LoadActionFunction(subRootNode, mapActionFunction))
                    {
                        return false;
                    }
                }
            }

            // Main XML
            if (!this.LoadActionChart(pRootNode, pRootNode, mapActionFunction))
            {
                return false;
            }

            // Additional XML
            for (int cAddActionFile = 0; cAddActionFile < AddActionFileNodes.Count; ++cAddActionFile)
            {
                // Second pass: each sub file is loaded and parsed again, because the documents
                // from the first pass are not kept. Sub-file charts also receive the main root as
                // their function root.
                var fileName = AddActionFileNodes[cAddActionFile].GetAttr("FileName");
                if (fileName != "")
                {
                    string subXmlFilename = folder + "/" + fileName;
                    var textAsset = await JAssetManager.LoadAsync<TextAsset>(eAssetType.AddressableAsset, subXmlFilename);
                    if (textAsset == null)
                    {
                        return false;
                    }

                    XmlDocument subXml = new XmlDocument();
                    subXml.XmlResolver = null;
                    subXml.LoadXml(textAsset.text);

                    XmlNode subRootNode = subXml.SelectSingleNode("JOneActionFile");
                    if (subRootNode != null && !this.LoadActionChart(subRootNode, pRootNode, mapActionFunction))
                    {
                        return false;
                    }
                }
            }
            // The map is needed only while the charts load.
            mapActionFunction.Clear();

            //AiBaseInfo
            XmlNode AIBaseInfoNode = pRootNode.SelectSingleNode("AIBaseInfo");
            // Param entries go to AIScriptBaseVariables and AIValue entries go to
            // AIScriptVariables, with the same skip and zero-on-parse-failure rules as
            // PlayerValue.
            if (AIBaseInfoNode != null)
            {
                XmlNodeList pParamList = AIBaseInfoNode.SelectNodes("Param");
                for (int i = 0; i < pParamList.Count; i++)
                {
                    XmlNode node = pParamList[i];
                    C9ValueParam param = new C9ValueParam();
                    if (node.HasAttribute("Name") && node.HasAttribute("Value"))
                    {
                        param.Name = node.GetAttr("Name");
                        param.HashCode = JGameUtil.ComputeHashCode(param.Name);
                        if (!node.GetAttrFloat("Value", ref param.Value))
                        {
                            param.Value = 0;
                            JLogger.WriteFormat("AIBaseInfo Load Failed: {0}", param.Name);
                        }
                        this.AIScriptBaseVariables.Add(param);
                    }
                }
                //AIValue
                XmlNodeList pValueList = AIBaseInfoNode.SelectNodes("AIValue");
                for (int i = 0; i < pValueList.Count; i++)
                {
                    XmlNode node = pValueList[i];
                    C9ValueParam param = new C9ValueParam();
                    if (node.HasAttribute("Name") && node.HasAttribute("Value"))
                    {
                        param.Name = node.GetAttr("Name");
                        param.HashCode = JGameUtil.ComputeHashCode(param.Name);
                        if (!node.GetAttrFloat("Value", ref param.Value))
                        {
                            param.Value = 0;
                            JLogger.WriteFormat("AIValue Load Failed: {0}", param.Name);
                        }
                        this.AIScriptVariables.Add(param);
                    }
                }
                //Order
                XmlNodeList pOrderList = AIBaseInfoNode.SelectNodes("Order");
                for (int i = 0; i < pOrderList.Count; i++)
                {
                    XmlNode node = pOrderList[i];
                    C9AIOrder param = new C9AIOrder();
                    // An Order is kept only when it has both Name and Value, though only Name and
                    // the AIAction attribute are stored.
                    if (node.HasAttribute("Name") && node.HasAttribute("Value"))
                    {
                        param.strName = node.GetAttr("Name");
                        param.strAction = node.GetAttr("AIAction");
                        this.lstAIOrderParamList.Add(param);
                    }
                }
            }

            //AIAction
            XmlNodeList actionsNode = pRootNode.SelectNodes("AIAction");
            for (int i = 0; i < actionsNode.Count; ++i)
            {
                XmlNode descNode = actionsNode[i];

                // ActionType is parsed with eAIActionChartType.None as the fallback. A null from
                // Create_AIActionChart skips the node quietly, while a LoadXML failure aborts the
                // load.
                JAIActionChart aiActionChart = JAIActionChart.Create_AIActionChart(JUtil.ParseEnum(descNode.GetAttr("ActionType"), eAIActionChartType.None));
                if (aiActionChart != null)
                {
                    if (!aiActionChart.LoadXML(descNode, this))
                    {
                        JLogger.WriteError(string.Format("AI 액션 정보 읽기 실패 ({0})\n", this.Resource.Filename));
                        return false;
                    }

                    this.AIActionCharts.Add(aiActionChart);
                }
            }

            // This runs last so that charts from the sub files are numbered as well.
            this.initActionFrameEventIndex();
            return true;
        }

        /// <summary>
        /// Copies ActionData attributes into the setting groups. In this body only a missing
        /// CollisionGroup returns false.
        /// </summary>
        public bool LoadXML_ActionData(XmlNode pActionDataNode, List<string> lstPreloadEffect, List<string> lstPreloadSound)
        {
            LoadXmlActionIndex(pActionDataNode, ref this.lstActionIndexHashCode);
            this.AvatarKey = pActionDataNode.GetAttrInt("AvatarType", 0);

            this.Resource.AddressableAsset = pActionDataNode.GetNodeValue("AddressableAsset");

            // Only the first PhysicsBody child is read.
            XmlNodeList pPhysicsBodyList = pActionDataNode.SelectNodes("PhysicsBody");
            if (pPhysicsBodyList.Count > 0)
            {
                this.PhysicsBody.Active = pPhysicsBodyList[0].GetAttrBool("Active", false);
                this.PhysicsBody.PrefabName = pPhysicsBodyList[0].GetAttr("PrefabName");
            }

            this.Weapon.StartWeaponType = JUtil.ParseEnum(pActionDataNode.GetNodeValue("StartWeaponType"), eWeaponType.Fighter);
            this.Locomotion.AnimationSpeed = pActionDataNode.GetAttrFloat("AnimationSpeed", 0);

            this.AvatarProperty.NotUnloadCharacterSecene = pActionDataNode.GetAttrBool("SceneNotUnload");
            this.RenderOption.AlwaysRenderSelfShadow = pActionDataNode.GetAttrBool("AlwaysRenderSelfShadow");
            this.RenderOption.DisableRenderSelfShadow = pActionDataNode.GetAttrBool("DisableRenderSelfShadow");
            this.PathFinding.NavigationShapeIndex = pActionDataNode.GetAttrInt("NavigationShapeIndex", 0);
            this.PathFinding.UsingCurvedPath = pActionDataNode.GetAttrBool("CurvedPath");
            this.Locomotion.Jumpable = pActionDataNode.GetAttrBool("JumpAble");
            this.Locomotion.WallRideable = pActionDataNode.GetAttrBool("WallRideAble");
            this.Locomotion.PitchRotateAble = pActionDataNode.GetAttrBool("PitchRotateAble");
            this.AvatarProperty.Invincible = pActionDataNode.GetAttrBool("Invincible");
            this.RenderOption.ShowName = pActionDataNode.GetAttrBool("ShowName");
            this.RenderOption.ShowHp = pActionDataNode.GetAttrBool("ShowHp");
            this.RenderOption.ShowEventHp = pActionDataNode.GetAttrBool("ShowHpEvent");
            this.RenderOption.DeadRemain = pActionDataNode.GetAttrBool("DeadRemain");
            this.AvatarProperty.GenerateObstacle = pActionDataNode.GetAttrBool("GenerateObstacle");
            this.AvatarProperty.NoAiAgent = pActionDataNode.GetAttrBool("NoAiAgent");
            this.AvatarProperty.ObstacleThickness = pActionDataNode.GetAttrFloat("ObstacleThickness", 0);
            this.RenderOption.ShowCrossUI = pActionDataNode.GetAttrBool("ShowCross");
            this.Locomotion.PositionFix = pActionDataNode.GetAttrBool("PositionFix");
            this.AvatarProperty.NoDamageFrameDelay = pActionDataNode.GetAttrBool("NoDamageFrameDelay");
            this.RenderOption.AddRenderDistance = pActionDataNode.GetAttrFloat("AddRenderDistance", 0);

            this.ActionOption.ExcludeTargeting = pActionDataNode.GetAttrBool("ExcludeTargeting");

            string collisionGroupString = pActionDataNode.GetAttr("CollisionGroup");

            // An empty CollisionGroup is an error. The log names AddressableAsset, which was set
            // above, and the false result aborts LoadXmlAsync.
            if(string.IsNullOrEmpty(collisionGroupString) == false)
            {
                eGameObjectLayer collisionGrop = JGameUtil.StringToCollisionGroup(collisionGroupString, false);
                this.Collision.CollisionGroup = collisionGrop;
            }
            else
            {
                JLogger.WriteError("충돌 레이어를 지정해주지 않았습니다. -> {0} ", this.Resource.AddressableAsset);
                return false;
            }
            
            this.Effect.SoundMinDistance = pActionDataNode.GetAttrFloat("SoundMinDistance", 0);
            this.Effect.SoundMaxDistance = pActionDataNode.GetAttrFloat("SoundMaxDistance", 0);
            // A non-zero value is converted from degrees to radians; for example, 90 becomes about
            // 1.5708 and 180 becomes about 3.1416.
            if ((this.Locomotion.EventDir = pActionDataNode.GetAttrFloat("EventDir", 0)) != 0)
                this.Locomotion.EventDir = this.Locomotion.EventDir * Mathf.Deg2Rad;
            this.Collision.NoNxController = pActionDataNode.GetAttrBool("NoNxController", false);

            return true;
        }

        /// <summary>
        /// Turns each ActionFunction node into a JActionModule named by the node value. Branches
        /// whose LoadXML fails, and frame events of unknown type or that fail to load, are dropped
        /// without failing the load. This method returns true in every case.
        /// </summary>
        private bool LoadActionFunction(XmlNode pRootNode, Dictionary<int, JActionModule> mapActionFunction)
        {
            XmlNodeList pActionFunctionList = pRootNode.SelectNodes("ActionFunction");

            for (int i = 0; i < pActionFunctionList.Count; i++)
            {
                XmlNode pFunctionNode = pActionFunctionList[i];

                JActionModule pActionFunction = new JActionModule();
                pActionFunction.Name = pFunctionNode.GetNodeValue();

                XmlNodeList pActionBranchList = pFunctionNode.SelectNodes("ActionBranch");

                for (int m = 0; m < pActionBranchList.Count; m++)
                {
                    XmlNode pActionBranchNode = pActionBranchList[m];

                    JActionBranch pActionBranch = new JActionBranch();

                    if (pActionBranch.LoadXML(pActionBranchNode))
                        pActionFunction.ActionBranches.Add(pActionBranch);
                }

                XmlNodeList pActionFrameEvent = pFunctionNode.SelectNodes("FrameEvent");
                for (int m = 0; m < pActionFrameEvent.Count; m++)
                {
                    XmlNode pFrameEventNode = pActionFrameEvent[m];

                    JActionFrameEvent pAFEvent = JActionFrameEvent.Create_FrameEvent(
                        JActionFrameEvent.Parse_GetFrameEventType(pFrameEventNode.GetAttr("Type")), this);
                    if (pAFEvent != null)
                    {
                        if (pAFEvent.LoadXML(
                            pFrameEventNode, this.Effect.PreloadEffects,
                            this.Effect.PreloadSounds, ""))
                        {
                            pActionFunction.FrameEvents.Add(pAFEvent);
                        }
                    }
                }

                // A repeated name is logged and the later module is discarded, so the first
                // definition across all files is kept.
                int nHashCode = JGameUtil.ComputeHashCode(pActionFunction.Name);
                if (mapActionFunction.ContainsKey(nHashCode) == true)
                {
                    JLogger.WriteError(string.Format("동일한 이름의 ActionFunction 이 존재 합니다. ({0})", pActionFunction.Name));
                }
                else
                {
                    mapActionFunction[nHashCode] = pActionFunction;
                }
            }
            return true;
        }
        /// <summary>
        /// Each Action node becomes a chart. A chart that fails LoadXML aborts the load, while a
        /// chart whose Hashcode repeats an existing one is logged and dropped.
        /// </summary>
        private bool LoadActionChart(XmlNode pRootNode, XmlNode pFunctionRootNode, Dictionary<int, JActionModule> mapActionFunction)
        {
            XmlNodeList pActionChartList = pRootNode.SelectNodes("Action");

            for (int i = 0; i < pActionChartList.Count; i++)
            {
                XmlNode pActionChartNode = pActionChartList[i];

                JActionChart pActionChart = new JActionChart();
                // The back-reference is set before LoadXML so the chart can reach this script
                // while it loads.
                pActionChart.ActionScript = this;
                if (!pActionChart.LoadXML(
                    pActionChartNode, pFunctionRootNode, mapActionFunction,
                    this.Effect.PreloadEffects, this.Effect.PreloadSounds))
                {
                    JLogger.WriteError(string.Format("액션 정보 읽기 실패 ({0})\n", this.Resource.Filename));
                    return false;
                }
                // This linear check makes loading n charts cost O(n²) comparisons.
                if (this.ActionCharts.Exists(ac => ac.Hashcode == pActionChart.Hashcode))
                    JLogger.WriteError("Duplicated ActionChart Name:" + pActionChart.ActionName);
                else
                    this.ActionCharts.Add(pActionChart);
            }
            return true;
        }

        /// <summary>
        /// Splits the attribute on single spaces and appends one hash per token, without clearing
        /// the list. For example, "Idle Run" adds two hashes, and a double space adds the hash of
        /// an empty token.
        /// </summary>
        public static void LoadXmlActionIndex(XmlNode pXMLNode, ref List<int> lstActionIndexHashCode)
        {
            var pActionIndex = pXMLNode.GetAttr("ActionIndex");
            if (!pActionIndex.IsEmpty())
            {
                var aIndexa = pActionIndex.Split(' ');
                foreach (var str in aIndexa)
                    lstActionIndexHashCode.Add(str.GetHashCode());
            }
        }
        #endregion
    }

    /// <summary>
    /// Static cache of loaded scripts keyed by ActionScriptHashCode. Only ImportXML adds entries;
    /// Reload removes them.
    /// </summary>
    public static class JActionScriptManager
    {
        /// <summary>
        /// Shared across all callers; the ActionScripts property returns this same dictionary, not
        /// a copy.
        /// </summary>
        private static Dictionary<int, JActionScript> _actionScripts = new Dictionary<int, JActionScript>();
        /// <summary>
        /// 액션 스크립트 목록
        /// </summary>
        public static Dictionary<int, JActionScript> ActionScripts
        {
            get { return _actionScripts; }
        }
        /// <summary>
        /// 액션스크립트 파일이름을 사용하여 액션 스크립트 객체를 찾는다.
        /// </summary>
        public static JActionScript Find(string scriptFilename)
        {
            // Hashes the name the same way LoadXmlAsync does, so the string must match the one
            // used at load time, folder included.
            return FindByHashCode(JGameUtil.ComputeHashCode(scriptFilename));
        }

        /// <summary>
        /// Returns the cached script or imports the XML, which registers it on success. Null means
        /// the import failed.
        /// </summary>
        public static async Task<JActionScript> FindOrLoadAsync(string scriptFilename)
        {
            JActionScript actionScript = Find(scriptFilename);
            if (actionScript == null)
            {
                actionScript = await ImportXML(scriptFilename);
            }
            return actionScript;
        }

        public static async Task<JActionScript> FindOrLoadAsync(int actorKey)
        {
            // An unknown actor key maps to an empty filename, which is logged by ToActionFilename
            // and then looked up and loaded as such.
            return await FindOrLoadAsync(ToActionFilename(actorKey));
        }

        public static JActionScript Find(int actorKey)
        {
            return Find(ToActionFilename(actorKey));
        }

        /// <summary>
        /// 액션스크립트 파일이름의 HashCode를 사용하여 액션 스크립트 객체를 찾는다.
        /// </summary>
        public static JActionScript FindByHashCode(int uiHashCode)
        {
            // Returns null on a miss instead of throwing.
            return _actionScripts.ContainsKey(uiHashCode) ? _actionScripts[uiHashCode] : null;
        }

        /// <summary>
        /// A binary .jas file is tried first, then the XML. In either case AvatarKey is forced to
        /// actorType. A script from the binary file is returned without being put into
        /// ActionScripts.
        /// </summary>
        public static async Task<JActionScript> LoadAsync(int actorType)
        {
            var actionScript = LoadBinary(actorType);
            if (actionScript == null)
            {
                actionScript = await ImportXML(actorType);
            }
            if (actionScript == null)
                return null;
            actionScript.AvatarKey = actorType;
            OnLoad_SetTestData(actionScript);
            return actionScript;
        }

        public static async Task<JActionScript> Reload(int avatarKey)
        {
            JActionScript actionScript = Find(avatarKey);
            if (actionScript != null)
            {
                // Removing the entry first means a failed reload leaves Find returning null rather
                // than the old object.
                _actionScripts.Remove(actionScript.ActionScriptHashCode); // 기존 객체 제거
            }

            actionScript = await LoadAsync(avatarKey);
            return actionScript;
        }

        /// <summary>
        /// XML 파일을 읽어 액션 스크립트 객체를 생성한다.
        /// </summary>
        public static async Task<JActionScript> ImportXML(int actorType)
        {
            return await ImportXML(ToActionFilename(actorType));
        }

        /// <summary>
        ///  XML 파일을 읽어 액션 스크립트 객체를 생성한다.
        /// </summary>
        public static async Task<JActionScript> ImportXML(string scriptFilename)
        {
            // Exceptions thrown while loading or parsing, for example XmlException from malformed
            // text, are logged and give null. Only a fully loaded script is stored, and it
            // replaces any entry with the same hash.
            try
            {
                JActionScript actionScript = new JActionScript();
                var text = await JAssetManager.LoadAsync<TextAsset>(eAssetType.AddressableAsset, scriptFilename);
                if (null == text)
                {
                    return null;
                }
                if (!await actionScript.LoadXmlAsync(scriptFilename, text.text))
                {
                    return null;
                }
                _actionScripts[actionScript.ActionScriptHashCode] = actionScript;
                return actionScript;
            }
            catch (Exception e)
            {
                JLogger.WriteError("[ActionScript][XML]" + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Binary 파일을 읽어서 액션스크립트 객체를 생성한다.
        /// </summary>
        public static JActionScript LoadBinary(int actorType)
        {
            // An unknown actor gives an empty name here, which is then passed to JFile.Exists.
            string fileName = ToBinaryActionFilename(actorType);
            if (!JFile.Exists(fileName)) return null;

            return JUtil.DeserializeBinary<JActionScript>(fileName);
        }

        /// <summary>
        /// 액션스크립트 객체를 읽어서 Binary로 저장한다.
        /// </summary>
        public static bool SaveBinary(int actorType, JActionScript actionScript)
        {
            // Writes to the same .jas path that LoadBinary reads.
            return JUtil.SerializeBinary(ToBinaryActionFilename(actorType), actionScript);
        }

        /// <summary>
        /// Looks up the avatar's action file name; an unknown key is logged and yields "".
        /// </summary>
        public static string ToActionFilename(int actorType)
        {
            var dataInfo = JGameDataInfoManager.FindAvatar(actorType);
            if (dataInfo == null)
            {
                JLogger.WriteError("[ERROR][DataInfo]NetData ParseFailed!! - key[{0}]", actorType);
                return "";
            }
            return dataInfo.ActionFileName;
        }

        public static string ToBinaryActionFilename(int actorType)
        {
            var dataInfo = JGameDataInfoManager.FindAvatar(actorType);
            if (dataInfo == null)
            {
                JLogger.WriteError("[ERROR][DataInfo]NetData ParseFailed!! - key[{0}]", actorType);
                return "";
            }
            // Keeps the folder and swaps the extension; for example, "Actors/Hero.xml" becomes
            // "Actors/Hero.jas".
            return Path.ChangeExtension(dataInfo.ActionFileName, "jas");
        }

        /// <summary>
        /// The method body is empty; LoadAsync calls it on each script it returns.
        /// </summary>
        public static void OnLoad_SetTestData(JActionScript actionScript)
        {
        }

    }
}
