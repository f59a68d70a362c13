/*
 * Serializable containers for one binary snapshot of the game: energy, completed quest keys, tiles
 * per layer, field units, and the player's level, tutorials and transform. Vectors are stored as
 * three-element arrays. Plant and animal units add their fields by subclassing FieldUnitData, so
 * one array can hold every unit kind, and the loader branches on the runtime type.
 */
namespace Zensator.Game.DinoEcosystem {
    [System.Serializable]
    public class GameData {
        public ResourceData ResourceData;
        public QuestData QuestData;
        /// <summary>
        /// Indexed by eTileLayer value; a slot is null for skipped layers.
        /// </summary>
        public TileData[] TileDatas;
        public FieldUnitData[] FieldUnitDatas;
        public PlayerData PlayerData;
    }

    [System.Serializable]
    public class ResourceData {
        public float Energy;
    }

    [System.Serializable]
    public class QuestData {
        public int[] CompleteQuestKeys;
    }

    [System.Serializable]
    public class TileData {
        public eTileLayer TileLayer;
        public TileInfo[] TileInfos;
    }

    [System.Serializable]
    public class TileInfo {
        public int TileKey;
        /// <summary>
        /// Holds grid indices in x, height, z order.
        /// </summary>
        public int[] TilePos;
    }

    [System.Serializable]
    public class FieldUnitData {
        public int Key;
        public float[] Scale;
        public float[] Rotation;
        public float[] Position;
    }

    [System.Serializable]
    public class PlantData : FieldUnitData {
        public float HitPointRate;
        public float RemainGrowthTime;
        public float[] OriginScale;
    }

    [System.Serializable]
    public class AnimalData : FieldUnitData {
        public float FoodGauge;
    }

    [System.Serializable]
    public class PlayerData {
        public eTutorialType[] CompleteTutorials;
        public int Level;
        public int CurExp;
        public int GoalExp;
        public float[] Scale;
        public float[] Rotation;
        public float[] Position;
    }
}
