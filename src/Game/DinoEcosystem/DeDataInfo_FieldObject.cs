/*
 * Describes one field object row loaded from a spreadsheet table, where the column attributes map
 * the fields to columns 6 to 11. It also reads the inherited category numbers as game enums.
 */
using FlexFramework.Excel;
using Zensator.Network;
using Newtonsoft.Json;
using System;

namespace Zensator.Game.DinoEcosystem
{
	[Table(0)]
	[System.Serializable]
	public class DeDataInfo_FieldObject : JDataInfo_CategoryBase
	{
		#region Properties
		[Column(6)] public int[] InteractionKeys = null;
		[Column(7)] public float ConsumeEnergy;
		[Column(8)] public string JokeDesc;
		[Column(9)] public string DetailDesc;
		[Column(10)] public string AssetName;
		[Column(11)] public string IconName;
		#endregion

		#region Methods		
		public override eDataInfoType DataInfoType => eDataInfoType.Avatar;
		public eInstallType InstallType => (eInstallType)LargeCategory;
		/// <summary>
		/// The same MiddleCategory number is cast to four different enums, and callers pick the
		/// reading that fits the object.
		/// </summary>
		public eTerrainType TerrainType => (eTerrainType)MiddleCategory;
		public ePlantType PlantType => (ePlantType)MiddleCategory;
		public eAnimalType AnimalType => (eAnimalType)MiddleCategory;
		public eClimateType ClimateType => (eClimateType)MiddleCategory;
		public eLandType LandType => (eLandType)SmallCategory;

		/// <summary>
		/// Returns true when the given energy covers the cost: with ConsumeEnergy 5, energy 5
		/// passes and 4.9 fails.
		/// </summary>
		public bool IsValidEnergy(float energy)
		{
			return ConsumeEnergy <= energy;
		}
		#endregion
	}
}
