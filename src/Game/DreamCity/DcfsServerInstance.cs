/*
 * Static shortcuts to server objects. The city, background and unit manager are reached through
 * ServerUser, which starts as null.
 */
namespace Zensator.Game.DreamCity
{
	public static class DcfsServerInstance
	{
		static public DcfsServerRoot      ServerRoot => DcfsServerRoot.Instance;
		static public DcfsGameRoomManager GameRoomManager => ServerRoot.GameRoomManager;
		static public DcfsUser            ServerUser { get; set; } = null;

		//////////////////////////////////////////////////////////////////////////
		static public DcAssetManager    AssetManager => ServerRoot.AssetManager;

		static public DcDreamCity       DreamCity => ServerUser.DreamCity;
		static public DcBackground      Background => DreamCity.Background;
		static public DcFieldUnitManager FieldUnitManager => DreamCity.FieldUnitManager;
	}
}
