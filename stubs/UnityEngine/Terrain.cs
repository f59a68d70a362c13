// Stand-in for UnityEngine's Terrain and TerrainData (the engine is not available here): nothing is drawn; a terrain
// is the box its data spans, starting at the terrain object's position.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class TerrainData : Object
    {
        /// <summary>Width, height and length of the terrain in world units.</summary>
        public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);

        /// <summary>The terrain's box in the terrain object's space (corner at the origin).</summary>
        public Bounds bounds => new Bounds(size * 0.5f, size);
    }

    public sealed class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; } = new TerrainData();
        public bool drawHeightmap { get; set; } = true;
        public bool drawTreesAndFoliage { get; set; } = true;

        /// <summary>The enabled terrains on active objects in the scene.</summary>
        public static Terrain[] activeTerrains
        {
            get
            {
                var list = new List<Terrain>();
                foreach (var terrain in FindObjectsOfType<Terrain>())
                    if (terrain.enabled) list.Add(terrain);
                return list.ToArray();
            }
        }
    }
}
