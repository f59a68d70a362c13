/*
 * Converts between world coordinates and integer tile coordinates on a grid of TileSize-wide
 * cells, and holds shared event names, click-sound settings and field limits. The Vector3
 * overloads apply the scalar converters to each axis, so both directions work the same way on x, y
 * and z.
 */
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
	public class DeBase
	{
		#region Constants
		public const string OnLoadComplete = "OnLoadComplete";
		public const string OnTouchGameObject = "OnTouchGameObject";
		public const string OnAddGameObject = "OnAddGameObject";
		public const string OnRemoveGameObject = "OnRemoveGameObject";
		public const string OnUpdateQuestInfo = "OnUpdateQuestInfo";
		public const string OnPreCompleteQuest = "OnPreCompleteQuest";
		public const string OnCompleteQuest = "OnCompleteQuest";
		public const string OnUpdateFieldObject = "OnUpdateFieldObject";
		public const string OnChangeLevelInfo = "OnChangeLevelInfo";
		public const string OnChangeResource = "OnChangeResource";
		public const string OnChangeRecoveryValue = "OnChangeRecoveryValue";

		public const string OnClick_ButtonSound = "Click1.wav";
		public const string OnClick_InputButtonSound = "Click2.wav";
		public const float OnClick_ButtonVolume = 0.6f;
		public const float OnClick_InputButtonVolume = 0.6f;
		#endregion

		#region Variables
		public static float FileVersion = 1.3f;

		public static float TileSize = 2;
		/// <summary>
		/// Computed once when the type initializes; assigning TileSize later leaves this half-size
		/// unchanged.
		/// </summary>
		public static float TileHalfSize = TileSize / 2;
		public static int MaxFieldFloor = 2;

		public static float DefaultAreaBudget = 100;
		#endregion

		#region Methods
		/// <summary>
		/// Shifts by half a tile and divides, so a tile's world point lands in the middle of its
		/// cell; the int cast truncates toward zero. With TileSize 2: 2.9 gives 3.9/2 = 1.95, tile
		/// 1; 0.9 gives 0.95, tile 0.
		/// </summary>
		public static int ToTilePosition(float wp)
		{
			return (int)((wp + TileHalfSize) / TileSize);
		}

		/// <summary>
		/// Maps the other way: tile 3 becomes 6, and 6 maps back to tile 3 because (6+1)/2 = 3.5
		/// truncates to 3.
		/// </summary>
		public static float ToWorldPosition(int tp)
		{
			return (float)(tp) * TileSize;
		}

		public static Vector3Int ToTilePosition(Vector3 wp)
		{
			return new Vector3Int(ToTilePosition(wp.x), ToTilePosition(wp.y), ToTilePosition(wp.z));
		}

		public static Vector3 ToWorldPosition(Vector3Int tp)
		{
			return new Vector3(ToWorldPosition(tp.x), ToWorldPosition(tp.y), ToWorldPosition(tp.z));
		}

		public static Vector3 ToWorldPosition(int tx, int ty, int tz)
		{
			return new Vector3(ToWorldPosition(tx), ToWorldPosition(ty), ToWorldPosition(tz));
		}

		/// <summary>
		/// Returns a display label for the ground and farmland layers, and an empty string for any
		/// other layer.
		/// </summary>
		public static string ToString(eTileLayer tileLayer)
		{
			switch (tileLayer)
			{
				case eTileLayer.Ground: return "일반타일";
				case eTileLayer.Farmland: return "농경지";
				default: return "";
			}
		}
		#endregion
	}
}
