// Stand-in for UnityEngine's Vector3Int and BoundsInt (the engine is not available here): an int box given by its
// minimum corner and size, whose min/max edges can be moved one axis at a time.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Vector3Int : IEquatable<Vector3Int>
    {
        public int x;
        public int y;
        public int z;

        public Vector3Int(int x, int y, int z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3Int zero => new Vector3Int(0, 0, 0);
        public static Vector3Int one => new Vector3Int(1, 1, 1);
        public static Vector3Int up => new Vector3Int(0, 1, 0);
        public static Vector3Int down => new Vector3Int(0, -1, 0);

        public static Vector3Int operator +(Vector3Int a, Vector3Int b) => new Vector3Int(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3Int operator -(Vector3Int a, Vector3Int b) => new Vector3Int(a.x - b.x, a.y - b.y, a.z - b.z);
        public static bool operator ==(Vector3Int a, Vector3Int b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3Int a, Vector3Int b) => !(a == b);

        public bool Equals(Vector3Int other) => this == other;
        public override bool Equals(object other) => other is Vector3Int v && Equals(v);
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 4) ^ (z.GetHashCode() << 8);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    [Serializable]
    public struct BoundsInt
    {
        public Vector3Int position;
        public Vector3Int size;

        public BoundsInt(Vector3Int position, Vector3Int size) { this.position = position; this.size = size; }

        // Moving a min edge keeps the max edge where it was, as in the engine.
        public int xMin { get => position.x; set { int max = xMax; position.x = value; size.x = max - value; } }
        public int yMin { get => position.y; set { int max = yMax; position.y = value; size.y = max - value; } }
        public int xMax { get => position.x + size.x; set => size.x = value - position.x; }
        public int yMax { get => position.y + size.y; set => size.y = value - position.y; }
    }
}
