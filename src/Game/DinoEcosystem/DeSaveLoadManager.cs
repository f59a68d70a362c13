/*
 * Saves and restores the game state as a BinaryFormatter-serialized GameData snapshot. SaveDatas
 * gathers energy, quest data, the non-wasteland tile layers, the main avatar and every live field
 * unit. It uploads the bytes unless the login is a guest and writes them to Save.dat under the
 * persistent data path. It runs on app pause or quit only once a load has finished and none is in
 * progress. LoadDatas downloads the server copy for returning logged-in users, deserializes it
 * through a type-restricting binder, and rebuilds tiles, player state and field units while the
 * screen is faded.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;
using UnityEngine;
using System.Collections.Generic;
using AsyncOperation = UnityEngine.AsyncOperation;

namespace Zensator.Game.DinoEcosystem {
    public class DeSaveLoadManager : MonoBehaviour {

        public static DeSaveLoadManager Instance;

        /// <summary>
        /// True only while LoadDatas is rebuilding the world from downloaded data.
        /// </summary>
        public bool IsLoading { get; set; } = false;
        /// <summary>
        /// Cleared when LoadDatas starts and set when it ends; the pause and quit callbacks save
        /// nothing while it is false.
        /// </summary>
        public bool IsLoaded { get; set; } = false;
        
        public void Awake() {
            Instance = this;
        }

        public void OnApplicationPause(bool pause) {
            if (false == DeRoot.InGame || false == IsLoaded) return;
            if (IsLoading) return;

            // Resuming passes false and saves nothing.
            if (pause) {
                SaveDatas();

                Debug.Log("OnApplicationPause");
            }
        }

        public void OnApplicationQuit() {
            if (false == DeRoot.InGame || false == IsLoaded) return;
            if (IsLoading) return;

            SaveDatas();
            
            Debug.Log("OnApplicationQuit");
        }

        public void SaveDatas() {
            BinaryFormatter formatter = new BinaryFormatter();
            string dataPath = Application.persistentDataPath + "/Data";
            if (false == Directory.Exists(dataPath)) {
                Directory.CreateDirectory(dataPath);
            }
            // File.Create replaces any earlier Save.dat, so each save holds only the latest
            // snapshot.
            FileStream fs = File.Create(dataPath + "/Save.dat");
            GameData gameData = new GameData();
            gameData.ResourceData = new ResourceData();
            gameData.ResourceData.Energy = DeResourceManager.Instance.Energy;

            gameData.QuestData = DeQuestManager.Instance.SaveData();

            // One slot per layer value 0 to 2; the wasteland slot stays null, and LoadDatas skips
            // null slots.
            gameData.TileDatas = new TileData[3];
            var background = DeRoot.Instance.Scene_DinoWorld.DinoWorld.Background;
            for (int i = 0; i < 3; i++) {
                eTileLayer layer = (eTileLayer)i;
                if (eTileLayer.Wasteland == layer) continue;

                var tileData = new TileData();

                gameData.TileDatas[i] = tileData;
                
                var fieldTileLayer = background.GetFieldTileLayer(layer);

                tileData.TileLayer = layer;

                Vector3Int tileCount = fieldTileLayer.TileCount;
                List<TileInfo> tileInfos = new List<TileInfo>();
                // Empty grid cells are skipped, so only occupied positions are stored, each as x,
                // h, z to match the Vector3Int that LoadDatas rebuilds.
                for (int h = 0; h < tileCount.y; h++) {
                    for (int z = 0; z < tileCount.z; z++) {
                        for (int x = 0; x < tileCount.x; x++) {
                            DeFieldTile tile = fieldTileLayer.TileGrids[x, h, z];
                            if (null == tile) continue;

                            TileInfo tileInfo = new TileInfo();
                            tileInfo.TileKey = tile.DataInfo.Key;
                            tileInfo.TilePos = new int[3] { x, h, z };
                            tileInfos.Add(tileInfo);
                        }
                    }
                }

                // A layer with no tiles keeps TileInfos null, which LoadDatas checks before
                // reading.
                if (0 < tileInfos.Count) {
                    tileData.TileInfos = new TileInfo[tileInfos.Count];
                    for (int i1 = 0; i1 < tileInfos.Count; i1++) {
                        tileData.TileInfos[i1] = tileInfos[i1];
                    }
                }
            }

            var player = DeRoot.Instance.MainAvatar;
            PlayerData playerData = new PlayerData();
            var completeTutorials = DeTutorialManager.Instance.CompleteTutorials;
            // With no completed tutorials the array stays null, and LoadDatas checks for that.
            if (0 < completeTutorials.Count) {
                playerData.CompleteTutorials = new eTutorialType[completeTutorials.Count];
                for (int i = 0; i < completeTutorials.Count; i++) {
                    playerData.CompleteTutorials[i] = completeTutorials[i];
                }
            }
            playerData.Level = DeClientInstance.NetMyUser.Level;
            playerData.CurExp = DeClientInstance.NetMyUser.CurExp;
            playerData.GoalExp = DeClientInstance.NetMyUser.GoalExp;
            playerData.Scale = new float[3] { player.transform.localScale.x, player.transform.localScale.y, player.transform.localScale.z };
            // Rotation is stored as Euler angles and rebuilt with Quaternion.Euler on load.
            Vector3 euler = player.transform.rotation.eulerAngles;
            playerData.Rotation = new float[3] { euler.x, euler.y, euler.z };
            playerData.Position = new float[3] { player.transform.position.x, player.transform.position.y, player.transform.position.z };
            gameData.PlayerData = playerData;

            var fieldUnits = DeGameObjectManager.Instance.UpdateObjects;

            List<FieldUnitData> fieldUnitDatas = new List<FieldUnitData>();

            // Each unit builds its own record; plant and animal units return subclasses, which
            // decide the branch LoadDatas takes.
            foreach(var kv in fieldUnits) {
                var units = kv.Value;
                foreach(var unit in units) {
                    fieldUnitDatas.Add(unit.SaveData());
                }
            }

            // An empty list leaves FieldUnitDatas null, and LoadDatas checks for that.
            if(0 < fieldUnitDatas.Count) {
                gameData.FieldUnitDatas = fieldUnitDatas.ToArray();
            }

            // 서버 저장.
            if (false == NetworkManager.isGuestLogin) {
                // Serialized into memory for the upload, then serialized a second time into the
                // file, so guests get only the local copy.
                using (var ms = new MemoryStream()) {
                    formatter.Serialize(ms, gameData);
                    NetworkManager.Upload(ms.ToArray());
                }
            }

            //로컬 저장.
            formatter.Serialize(fs, gameData);
            fs.Close();
        }

        /// <summary>
        /// Being async void, callers cannot await it; its end is seen through IsLoaded.
        /// </summary>
        public async void LoadDatas() {
            string dataPath = Application.persistentDataPath + "/Data";
            Debug.LogWarning("DeSaveLoadManager::LoadDatas - Load Start!!");
            if (false == Directory.Exists(dataPath)) {
                Debug.LogWarning($"DeSaveLoadManager::LoadDatas - [{dataPath}] not Find!");
                // If the folder cannot be created, the load ends at once and is marked finished
                // with the current world.
                if (false == Directory.CreateDirectory(dataPath).Exists) {
                    Debug.LogWarning("DeSaveLoadManager::LoadDatas - Load Complete!!");
                    IsLoaded = true;
                    return;
                }
                Debug.LogWarning($"DeSaveLoadManager::LoadDatas - [{dataPath}] Create Directory!");
            }
            IsLoaded = false;
            // Pauses 2 seconds before the login state is read.
            await new WaitForSeconds(2f);

            // Only logged-in users who are not on their first login restore from the server;
            // everyone else falls through to the completion lines and keeps the current world.
            if (NetworkManager.isLogin) {
                if(NetworkManager.isFirstLogin == false)
                { 
                    // binaryData is read once the download has ended.
                    await NetworkManager.Download();
                    IsLoading = true;
                    DeBackground background = DeRoot.Instance.Scene_DinoWorld.DinoWorld.Background;

                    BinaryFormatter formatter = new BinaryFormatter();
                    // The binder resolves each type name in the stream and throws
                    // SerializationException for any type outside its list, which stops the load
                    // here.
                    formatter.Binder = new SaveDataBinder();
                    MemoryStream ms = new MemoryStream(NetworkManager.binaryData);
                    GameData gameData = (GameData)formatter.Deserialize(ms);

                    // Goes through the property, so OnChangeResource fires with the restored
                    // value.
                    DeResourceManager.Instance.Energy = gameData.ResourceData.Energy;

                    DeQuestManager.Instance.LoadData(gameData.QuestData);

                    // The fade-out finishes before the existing units are removed, so the clearing
                    // and rebuilding happen on a faded screen.
                    await JSingleton<JWindowManager>.Instance.FadeOutAsync(1f);
                    DeGameObjectManager.Instance.RemoveAll();

                    await new WaitForSeconds(0.1f);

                    // Slot index maps back to eTileLayer; the wasteland layer, null slots and
                    // layers without tiles are skipped.
                    int tileLength = gameData.TileDatas.Length;
                    for (int i = 0; i < tileLength; i++) {
                        eTileLayer layer = (eTileLayer)i;
                        TileData tileLayer = gameData.TileDatas[i];
                        if (eTileLayer.Wasteland == layer || null == tileLayer || null == tileLayer.TileInfos) continue;

                        DeFieldTileLayer fieldTileLayer = background.GetFieldTileLayer(layer);
                        int tileLength1 = tileLayer.TileInfos.Length;
                        for (int j = 0; j < tileLength1; j++) {
                            TileInfo tileInfo = tileLayer.TileInfos[j];
                            // Records whose position does not have three entries are ignored.
                            if (3 != tileInfo.TilePos.Length) continue;

                            Vector3Int tilePosition = new Vector3Int(tileInfo.TilePos[0], tileInfo.TilePos[1], tileInfo.TilePos[2]);
                            // A missing tile is created and added; an existing one is kept and
                            // only re-materialed when its key differs. Each added or removed tile
                            // refreshes the pathfinding graph around its object.
                            DeFieldTile tile = fieldTileLayer.GetTile(tilePosition);
                            if (null == tile) {
                                DeFieldTile tile1 = await DeFieldTile.CreateTileAsync(DeDataInfoManager.FindFieldObject(tileInfo.TileKey), tilePosition, background.Setting.MainTileRoot.transform);
                                if (null != tile1) {
                                    fieldTileLayer.AddTile(tile1, tile1.TilePosition, 0f);
                                    AstarPath.active.UpdateGraphs(tile1.gameObject);
                                }
                            } else {
                                // For key 102 the existing tile is always removed and recreated,
                                // even when keys match, and the new tile's collision component is
                                // initialised with it.
                                if (102 == tileInfo.TileKey) {
                                    fieldTileLayer.RemoveTile(tile);
                                    AstarPath.active.UpdateGraphs(tile.gameObject);
                                    DeFieldTile tile1 = await DeFieldTile.CreateTileAsync(DeDataInfoManager.FindFieldObject(tileInfo.TileKey), tilePosition, background.Setting.MainTileRoot.transform);
                                    if (null != tile1) {
                                        fieldTileLayer.AddTile(tile1, tile1.TilePosition, 0f);
                                        AstarPath.active.UpdateGraphs(tile1.gameObject);
                                        DeFieldTileCollisionDetected wst = tile1.GetComponentInChildren<DeFieldTileCollisionDetected>();
                                        if (null != wst) {
                                            wst.Init(tile1);
                                        }
                                    }
                                } else if (tile.DataInfo.Key != tileInfo.TileKey) {
                                    tile.ChangeMaterial(DeDataInfoManager.FindFieldObject(tileInfo.TileKey));
                                }
                            }
                        }
                    }

                    DeAvatar main = DeRoot.Instance.MainAvatar;

                    PlayerData playerData = gameData.PlayerData;
                    var tutorials = playerData.CompleteTutorials;
                    // Null when no tutorials were saved.
                    if (null != tutorials) {
                        foreach (var tutorial in tutorials) {
                            DeTutorialManager.Instance.CompleteTutorial(tutorial);
                        }
                    }
                    DeClientInstance.NetMyUser.Level = playerData.Level;
                    DeClientInstance.NetMyUser.CurExp = playerData.CurExp;
                    DeClientInstance.NetMyUser.GoalExp = playerData.GoalExp;
                    // Raised after all three level fields are set, so listeners read a consistent
                    // set.
                    JEventHandler.ExecuteEvent("OnChangeLevelInfo");
                    if (3 == playerData.Scale.Length) {
                        main.gameObject.transform.localScale = new Vector3(playerData.Scale[0], playerData.Scale[1], playerData.Scale[2]);
                    }
                    if (3 == playerData.Rotation.Length) {
                        main.gameObject.transform.rotation = Quaternion.Euler(playerData.Rotation[0], playerData.Rotation[1], playerData.Rotation[2]);
                    }
                    if (3 == playerData.Position.Length) {
                        main.gameObject.transform.position = new Vector3(playerData.Position[0], playerData.Position[1], playerData.Position[2]);
                    }

                    //필드 유닛 생성.
                    if (null != gameData.FieldUnitDatas) {
                        var fieldUnitDatas = gameData.FieldUnitDatas;
                        for (int i = 0; i < fieldUnitDatas.Length; i++) {
                            var data = fieldUnitDatas[i];
                            DeDataInfo_FieldObject info = DeDataInfoManager.FindFieldObject(data.Key);
                            // Keys with no field object definition are skipped.
                            if (null == info) continue;

                            if (data is PlantData) {
                                //Plant
                                GameObject prefab = await JAssetManager.InstantiateAsync(info.AssetName, Vector3.zero, Quaternion.identity, background.Setting.PlantRoot.transform, false);
                                if (null != prefab) {
                                    DePlant plant = prefab.GetComponent<DePlant>();
                                    if (null != plant) {
                                        plant.LoadData(data);
                                    } else {
                                        Destroy(prefab);
                                    }
                                }
                            } else if (data is AnimalData) {
                                //Animal
                                GameObject prefab = await JAssetManager.InstantiateAsync(info.AssetName, Vector3.zero, Quaternion.identity, background.Setting.PlantRoot.transform, false);
                                if (null != prefab) {
                                    DeAnimal animal = prefab.GetComponent<DeAnimal>();
                                    if (null != animal) {
                                        animal.LoadData(data);
                                    } else {
                                        Destroy(prefab);
                                    }
                                }
                            } else {
                                //DeFieldUnit
                                GameObject prefab = await JAssetManager.InstantiateAsync(info.AssetName, Vector3.zero, Quaternion.identity, background.Setting.PlantRoot.transform, false);
                                if (null != prefab) {
                                    DeFieldUnit fieldUnit = prefab.GetComponent<DeFieldUnit>();
                                    if (null != fieldUnit) {
                                        fieldUnit.LoadData(data);
                                    } else {
                                        Destroy(prefab);
                                    }
                                }
                            }
                        }
                    }

                    // Waits 2.5 seconds after spawning before fading the screen back in.
                    await new WaitForSeconds(2.5f);

                    await JSingleton<JWindowManager>.Instance.FadeInAsync(1f);

                    IsLoading = false;
                }
            }
            Debug.LogWarning("DeSaveLoadManager::LoadDatas - Load Complete!!");
            IsLoaded = true;
        }

        /// <summary>
        /// Rejects any type name that does not resolve or fails IsAllowed, so the stream can only
        /// produce the listed save types.
        /// </summary>
        sealed class SaveDataBinder : SerializationBinder {
            public override Type BindToType(string assemblyName, string typeName) {
                Type type = Type.GetType($"{typeName}, {assemblyName}");
                if (null == type || false == IsAllowed(type)) {
                    throw new SerializationException($"Type not allowed in save data: {typeName}");
                }
                return type;
            }

            /// <summary>
            /// Arrays are unwrapped to their element type. Primitives, enums and strings pass, and
            /// generics pass only as List or Dictionary with allowed arguments. Any other type must
            /// sit in GameData's assembly and be one of the save classes or derive from
            /// FieldUnitData. Example: PlantData[] unwraps to PlantData, which derives from
            /// FieldUnitData and is allowed; List&lt;int&gt; is allowed; HashSet&lt;int&gt; is
            /// rejected.
            /// </summary>
            static bool IsAllowed(Type type) {
                while (type.IsArray) {
                    type = type.GetElementType();
                }
                if (type.IsPrimitive || type.IsEnum || typeof(string) == type) return true;
                if (type.IsGenericType) {
                    Type definition = type.GetGenericTypeDefinition();
                    if (typeof(List<>) != definition && typeof(Dictionary<,>) != definition) return false;
                    foreach (Type argument in type.GetGenericArguments()) {
                        if (false == IsAllowed(argument)) return false;
                    }
                    return true;
                }
                if (typeof(GameData).Assembly != type.Assembly) return false;
                return typeof(GameData) == type
                    || typeof(ResourceData) == type
                    || typeof(QuestData) == type
                    || typeof(TileData) == type
                    || typeof(TileInfo) == type
                    || typeof(PlayerData) == type
                    || typeof(FieldUnitData).IsAssignableFrom(type);
            }
        }
    }
}
