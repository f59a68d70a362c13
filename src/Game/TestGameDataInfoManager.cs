/*
 * A test component that, on Awake, starts a run logging start and end markers around
 * JGameDataInfoManager.LoadAll, then waits 0.1 seconds. The task is handed to WrapErrors rather
 * than awaited.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Zensator.Game
{
	public class TestGameDataInfoManager : JObject
	{
		public override void Awake()
		{
			base.Awake();
			TestRunAll().WrapErrors();
		}

		public async Task TestRunAll()
		{
			JLogger.Write("[Test][GameDataInfo]Start");
			JLogger.Write("------------------------------------------------------------------------------------");

			LoadAllGameDatas();

			JLogger.Write("[Test][GameDataInfo]End");
			JLogger.Write("------------------------------------------------------------------------------------");

			await new WaitForSeconds(0.1f);
		}

		public void LoadAllGameDatas()
		{
			JLogger.Write("[Test][GameDataInfo]LoadAll");
			JGameDataInfoManager.LoadAll();
		}
	}
}
