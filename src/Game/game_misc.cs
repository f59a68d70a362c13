using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// Individual and Team are used as indices, so Max must stay last to count the team types.
    /// </summary>
    public enum eBattleMatchingTeamType
    {
        Individual, /* 개인전 */
        Team,       /* 팀전 */

        Max, /* 팀 타입 최대 */
    }

    public static class eBattleMatchingTeamTypeDetail
    {
        /// <summary>
        /// Each value is the total player count of a match, two per side per "vs" step: 1v1 is 2,
        /// 2v2 is 4, 3v3 is 6.
        /// </summary>
        public const int vsOne      = 2;
        public const int vsTwo      = 4;
        public const int vsThree    = 6;
    }
    /* END eBattleMatchingTeamTypeDetail */


    public enum eBattleMatchingType
    {
        QuickSingle, // 빠른 대전
        QuickTeam,
        RankSingle,  // 랭크 대전
        RankTeam,
        Custom,      // 개인 파티 대전
        Max,         // 최대 매칭
    }

    public enum eBattleResult
    {
        Unknown,
        Win,
        Lose,
        Draw,
        Max,
    }

    /// <summary>
    /// Values are distinct powers of two so states can be combined as bit flags; None is 1, not 0,
    /// so a zero mask means no state at all.
    /// </summary>
    public enum eButtonState {
        None          = 1,  //!< 하드키가 눌리지 않고 유지된 상태
        Down          = 2,  //!< 눌린 순간
        Press         = 4,  //!< 고정된 상태로 계속 누름
        Drag          = 8,
        Up            = 16,  //!< 키에서 손가락을 때는 순간
        Cancel        = 32,
    };
}
