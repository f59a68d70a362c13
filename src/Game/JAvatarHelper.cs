/*
 * Looks up the relationship between two avatar teams in a table that the static constructor fills
 * once for ids 0 to MaxAvatarTeam minus one. Lookups put the smaller id first to match how the
 * table was filled.
 */
using System.Collections.Generic;

namespace Zensator.Game
{
    public static class JAvatarHelper
    {
        public static int MaxAvatarTeam = 3; // 임시 코드


        static Dictionary<KeyValuePair<int, int>, eAvatarTeamRelationship> _relationship;

        static JAvatarHelper()
        {
            _relationship = new Dictionary<KeyValuePair<int, int>, eAvatarTeamRelationship>();
            for (int i = 0; i < MaxAvatarTeam; i++)
            {
                // Starting j at i stores each unordered pair once, with the smaller id first. With
                // 3 teams that gives six keys, all set to Alliance.
                for (int j = i; j < MaxAvatarTeam; j++)
                {
                    _relationship.Add(new KeyValuePair<int, int>(i, j), eAvatarTeamRelationship.Alliance);
                }
            }
        }

        public static bool CheckTeamType(eAvatarTeamRelationship team_type, int teamId1, int teamId2)
        {
            return team_type == GetRelationship(teamId1, teamId2);
        }

        public static eAvatarTeamRelationship GetRelationship(int lhs, int rhs)
        {
            var min = lhs;
            var max = rhs;
            KeyValuePair<int, int> key;
            if (min < max)
            {
                key = new KeyValuePair<int, int>(min, max);
            }
            else
            {
                key = new KeyValuePair<int, int>(max, min);
            }

            // Example: GetRelationship(2, 0) builds the key (0, 2). Ids outside the table, such as
            // 3 or -1, make the dictionary indexer throw KeyNotFoundException.
            return _relationship[key];
        }

        public static eAvatarTeamRelationship GetRelationship(JAvatar lhs, JAvatar rhs)
        {
            return GetRelationship(lhs.TeamId, rhs.TeamId);
        }
    }
}
