/*
 * Per-user tallies keyed by int ids: two monster-kill maps and item counts, each dictionary
 * created empty.
 */
using System;
using System.Collections.Generic;

namespace Zensator.Game
{
	public class JNetData_UserRecord : JNetData
    {
		public long UserRecordID;
		public long UserID;

        public Dictionary< Int32, Int32 > MonsterTotalKillCount = new Dictionary< Int32, Int32 >();
        public Dictionary< Int32, Int32 > MonsterKillCount = new Dictionary< Int32, Int32 >();
        public Dictionary< Int32, Int32 > ItemCounts = new Dictionary< Int32, Int32 >();
	}
}
