using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
    // RuleTile System

    [System.Serializable]
    public class DeFieldRuleTile
    {
        public class eNeighborMatch
        {
            public const int This = 1;
            public const int NotThis = 2;
        }

        public enum Transform
        {
            // Exactly matches with the GameObject's transform.
            Fixed,

            // Matches with the GameObject's transform, with values of 0, 90, 180, and 270 for the z axis (Cannot be 45, 30, 60 degrees).
            Rotated,

            // Always flipped on the X-Axis
            MirrorX,

            // Always flipped on the Y-Axis
            MirrorY,

            // Both flippable on X and Y Axis
            MirrorXY,
        }

        [System.Serializable]
        public class TilingRule
        {
            // For documentation or memoing purpose, not used for actual tiling process at all.
            public string Comment;

            // Determines which direction and flip it'll have, use this for
            // adding turns and edges!
            public Transform m_RuleTransform;

            // What objects to find in the location of the current tile when
            // this rule is valid, which in editor corresponds to the center
            // of the 3x3 grid.
            public List<Vector2Int> m_NeighborPositions => _neighborPositions;

            public GameObject[] Outputs = null;

            // The actual rule matches that are compared with the 3x3 grid of tiles,
            // where each value is "This, "NotThis", or "DontCare".
            public string InputNeighbors;
            [HideInInspector]
            public int[] m_NeighborMatches;

            // A custom Guid to distinguish RuleTile TilingRules from each other.
            [HideInInspector]
            public long RuleTileGuid = JUniqueID.NewID();

            // All the neighbor positions for the 3x3 grid of tiles, with the first
            // starting from the top-left going to the bottom-right.
            private List<Vector2Int> _neighborPositions = new List<Vector2Int>{
                new Vector2Int(-1,1),new Vector2Int(0,1),new Vector2Int(1,1),
                new Vector2Int(-1,0),     new Vector2Int(1,0),
                new Vector2Int(-1,-1),new Vector2Int(0,-1),new Vector2Int(1,-1)};

            public TilingRule Clone()
            {
                TilingRule shallowCopy = new TilingRule();

                return shallowCopy;
            }

            public Dictionary<Vector2Int, int> GetNeighbors()
            {
                Dictionary<Vector2Int, int> dict = new Dictionary<Vector2Int, int>();
                // Pairs run up to the shorter of the two lists, so a short match array leaves the
                // trailing positions out.
                for (int i = 0; i < m_NeighborMatches.Length && i < _neighborPositions.Count; i++)
                {
                    dict.Add(_neighborPositions[i], m_NeighborMatches[i]);
                }
                return dict;
            }

            public void ApplyNeighbors(Dictionary<Vector2Int, int> dict)
            {
                // Keys and values are read back from the same dictionary, so each position stays
                // paired with the match at the same index.
                _neighborPositions = dict.Keys.ToList();
                m_NeighborMatches = dict.Values.ToArray();
            }

            // Calculates the the minimum and maximum x, y coordinates from the neighbors.
            public BoundsInt GetBounds()
            {
                // The bounds start at the unit box around the origin, so the centre tile is always
                // included. With only the (-1,1) neighbour the x range becomes -1 to 1 and the y
                // range 0 to 2.
                BoundsInt bounds = new BoundsInt(Vector3Int.zero, Vector3Int.one);
                foreach (var pair in GetNeighbors())
                {
                    bounds.xMin = Mathf.Min(bounds.xMin, pair.Key.x);
                    bounds.yMin = Mathf.Min(bounds.yMin, pair.Key.y);
                    // Max is exclusive, so one is added to cover the neighbour's own cell.
                    bounds.xMax = Mathf.Max(bounds.xMax, pair.Key.x + 1);
                    bounds.yMax = Mathf.Max(bounds.yMax, pair.Key.y + 1);
                }
                return bounds;
            }
        }

        // -----------------------------------------------------------
        // Instance 

        [HideInInspector]
        public long RuleTileGuid = JUniqueID.NewID();

        public eRuleTile RuleTileType;

        public GameObject BaseModel;

        // Where all the tiling rules are stored.
        public TilingRule[] m_TilingRules;

        // All the neighbor positions appended together.
        private HashSet<Vector2Int> m_NeighborPositions = new HashSet<Vector2Int>();

        // Uses the same HashSet, so there's no point caching the return value unless
        // needed elsewhere (because cached values change too).
        public HashSet<Vector2Int> NeighborPositions
        {
            get
            {
                // An empty set is treated as not yet built. If the rules have no neighbours, the
                // set is rebuilt on every read and still comes back empty.
                if (m_NeighborPositions.Count == 0)
                {
                    UpdateNeighborPositions();
                }
                return m_NeighborPositions;
            }
        }

        // -----------------------------------------------------------
        // Public Functions

        // Must run this before accessing any other RuleTile values at runtime.
        public void Initialize()
        {
            foreach (var rule in m_TilingRules)
            {
                // Every rule starts with eight zero entries, one per neighbour position, and zero
                // falls through RuleMatch to true, so an unlisted neighbour never blocks a match.
                rule.m_NeighborMatches = new int[8];
                // Convert the serialized string to an integer array.
                var neighborMatches = rule.InputNeighbors.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries).Select(r => int.Parse(r)).ToArray();
                for (int i = 0; i < neighborMatches.Length; i++)
                {
                    // The value 1 equals eNeighborMatch.This, so Initialize alone never yields
                    // NotThis entries.
                    rule.m_NeighborMatches[neighborMatches[i]] = 1;
                }
            }

            // This runs after the matches are built because GetNeighbors reads m_NeighborMatches
            // and stops at its length.
            UpdateNeighborPositions();
        }

        // Updates the set of all neighbor positions.
        // Since each TilingRule's NeighborPositions contain only one of the possible three transformations (rotated, mirrored, or fixed), this ensures
        // that all possible neighbor positions are accounted for when comparing with the tilemap.
        public void UpdateNeighborPositions()
        {
            // The set is cleared and refilled in place, so callers holding the set from
            // NeighborPositions see the new contents.
            var hashSet = m_NeighborPositions;
            hashSet.Clear();

            foreach (var rule in m_TilingRules)
            {
                foreach (var pair in rule.GetNeighbors())
                {
                    var otherPos = pair.Key;
                    hashSet.Add(otherPos);
                    switch (rule.m_RuleTransform)
                    {
                        case Transform.Rotated:
                            // The loop adds the 90, 180 and 270 degree variants. The unrotated
                            // position was already added above.
                            for (int angle = 90; angle < 360; angle += 90)
                            {
                                hashSet.Add(GetRotatedPosition(otherPos, angle));
                            }
                            break;
                        case Transform.MirrorXY:
                            hashSet.Add(GetMirroredPosition(otherPos, true, true));
                            hashSet.Add(GetMirroredPosition(otherPos, true, false));
                            hashSet.Add(GetMirroredPosition(otherPos, false, true));
                            break;
                        case Transform.MirrorX:
                            hashSet.Add(GetMirroredPosition(otherPos, true, false));
                            break;
                        case Transform.MirrorY:
                            hashSet.Add(GetMirroredPosition(otherPos, false, true));
                            break;
                        case Transform.Fixed:
                        default:
                            break;
                    }
                }
            }
        }

        // -----------------------------------------------------------
        // For Editor Purpose - Processes RuleMatches, by taking transformations into consideration

        // Given a tile position, position offset, transformation matrix, and tilemap, determines whether
        // a TilingRule pattern can match.
        public virtual bool RuleMatches(TilingRule rule, Vector3Int tilePos, ITileMap<DeFieldTile> tilemap, ref Vector3 pos, ref Quaternion rot, ref Vector3 scale)
        {
            // The unrotated match is tried before any transform. A symmetric rule therefore
            // reports no rotation or flip even when a transformed variant would match too.
            if (RuleMatches(rule, tilePos, tilemap, 0))
            {
                pos = Vector3.zero;
                rot = Quaternion.Euler(0, 0, 0);
                scale = Vector3.one;
                return true; // This should always be checked FIRST.
            }

            if (rule.m_RuleTransform == Transform.Rotated)
            {
                for (int angle = 90; angle < 360; angle += 90)
                {
                    if (RuleMatches(rule, tilePos, tilemap, angle))
                    {
                        pos = Vector3.zero;
                        // The rotation turns about Y because grid offsets map onto the X/Z plane,
                        // as shown in GetOffsetPosition.
                        rot = Quaternion.Euler(0, angle, 0);
                        scale = Vector3.one;
                        return true;
                    }
                }
            }
            else if (rule.m_RuleTransform == Transform.MirrorXY)
            {
                if (RuleMatches(rule, tilePos, tilemap, true, true))
                {
                    pos = Vector3.zero;
                    rot = Quaternion.identity;
                    // A mirror is applied as a negative scale on X and/or Z of the model, not as a
                    // rotation.
                    scale = new Vector3(-1, 1, -1);
                    return true;
                }
                if (RuleMatches(rule, tilePos, tilemap, true, false))
                {
                    pos = Vector3.zero;
                    rot = Quaternion.identity;
                    scale = new Vector3(-1, 1, 1);
                    return true;
                }
                if (RuleMatches(rule, tilePos, tilemap, false, true))
                {
                    pos = Vector3.zero;
                    rot = Quaternion.identity;
                    scale = new Vector3(1, 1, -1);
                    return true;
                }
            }
            else if (rule.m_RuleTransform == Transform.MirrorX)
            {
                if (RuleMatches(rule, tilePos, tilemap, true, false))
                {
                    pos = Vector3.zero;
                    rot = Quaternion.identity;
                    scale = new Vector3(-1, 1, 1);
                    return true;
                }
            }
            else if (rule.m_RuleTransform == Transform.MirrorY)
            {
                if (RuleMatches(rule, tilePos, tilemap, false, true))
                {
                    pos = Vector3.zero;
                    rot = Quaternion.identity;
                    scale = new Vector3(1, 1, -1);
                    return true;
                }
            }
            // RuleTransform.Fixed does not check other orientations.

            // No match, return with default values.
            return false;
        }

        // The following functions are used to determine whether the tile at the current tilePos matches with this TilingRule pattern, including
        // any neighboring tiles when matching with this TilingRule pattern.
        // We will use this version for ACTUAL tile comparison process.
        public bool RuleMatches(TilingRule rule, Vector3Int tilePos, ITileMap<DeFieldTile> tilemap, int angle)
        {
            // The loop runs to the shorter of the two lists, so any surplus entries in either are
            // ignored.
            var min_index = System.Math.Min(rule.m_NeighborMatches.Length, rule.m_NeighborPositions.Count);
            for (int i = 0; i < min_index; i++)
            {
                var neighbor = rule.m_NeighborMatches[i];
                var neighborTilePos = GetRotatedPosition(rule.m_NeighborPositions[i], angle);
                var other = tilemap.GetTile(GetOffsetPosition(tilePos, neighborTilePos));
                // Neighbours are compared at the centre tile's own floor (its y).
                if (!RuleMatch(neighbor, other, tilePos.y))
                    return false;
            }
            return true;
        }

        public bool RuleMatches(TilingRule rule, Vector3Int tilePos, ITileMap<DeFieldTile> tilemap, bool mirrorX, bool mirrorY)
        {
            var min_index = System.Math.Min(rule.m_NeighborMatches.Length, rule.m_NeighborPositions.Count);
            for (int i = 0; i < min_index; i++)
            {
                var neighbor = rule.m_NeighborMatches[i];
                var neighborPos = GetMirroredPosition(rule.m_NeighborPositions[i], mirrorX, mirrorY);
                var other = tilemap.GetTile(GetOffsetPosition(tilePos, neighborPos));
                if (!RuleMatch(neighbor, other, tilePos.y))
                    return false;
            }
            return true;
        }

        // The following functions are used for comparing this RuleTile with another tile.
        public virtual bool RuleMatch(int neighbor, DeFieldTile other, int floor)
        {
            switch (neighbor)
            {
                // An empty cell (null) fails both This and NotThis, so a border tile cannot match
                // a rule that constrains an off-map neighbour.
                case eNeighborMatch.This: return other != null && other.RuleTile == this && other.Floor == floor;
                case eNeighborMatch.NotThis: return other != null && other.RuleTile != this && other.Floor == floor;
            }
            // Any other value, including zero, means "don't care" and always matches.
            return true;
        }

        // The following functions are used to transform tile rule positions according to transformation rule
        // (x, y) -> (cos(radians) * x - sin(radians) * y, sin(radians) * x + cos(radians) * y)
        public virtual Vector2Int GetRotatedPosition(Vector2Int tilePos, int rotation)
        {
            switch (rotation)
            {
                case 0: return tilePos;
                // This turns the position 90 degrees clockwise, so (1,0) becomes (0,-1).
                case 90: return new Vector2Int(tilePos.y, -tilePos.x);
                case 180: return new Vector2Int(-tilePos.x, -tilePos.y);
                case 270: return new Vector2Int(-tilePos.y, tilePos.x);
            }
            // An angle that is not a multiple of 90 in the 0 to 270 range leaves the position
            // unrotated.
            return tilePos;
        }

        // The following functions are used to mirror tile rule positions
        public virtual Vector2Int GetMirroredPosition(Vector2Int tilePos, bool mirrorX, bool mirrorY)
        {
            if (mirrorX)
            {
                tilePos.x *= -1;
            }
            if (mirrorY)
            {
                tilePos.y *= -1;
            }
            return tilePos;
        }

        // The following functions are used to calculate the neighbor's location, with the current tile
        // serving as an origin.
        public virtual Vector3Int GetOffsetPosition(Vector3Int tilePos, Vector2Int offset)
        {
            // The rule's 2D y becomes the grid's Z, and the floor (Y) stays unchanged.
            return tilePos + new Vector3Int(offset.x, 0, offset.y);
        }
    }
}
