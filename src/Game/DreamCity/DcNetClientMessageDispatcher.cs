/*
 * Registers the client's handlers for field-server notifications.
 * DcNetClient.ConnectFieldServerAsync installs them on the TCP connector once the connection is
 * open. Each handler deserializes its payload from the reader in the order the sender wrote it,
 * then applies the change to the shared DcClientInstance state: entering the game scene, replacing
 * plan tile groups, creating sim characters, building tiles, or changing a character's state.
 */
using Zensator.Network;

namespace Zensator.Game.DreamCity
{
	public class DcNetClientMessageDispatcher: JNetMessageDispatcher
	{
		static public void RegisterAll(JNetTcpClient netClient)
		{
			registerDreamCity(netClient);
		}

		static void registerDreamCity(JNetTcpClient netClient)
		{
			netClient.RegisterSimpleMessageHandler("FS2Noti_StartDreamCity", async (peer, reader) =>
			{
				JLogger.Write("[Network][FS2Noti_StartDreamCity]");
				DcClientInstance.NetDreamCity = JSerialization.Deserialize<DcNetData_DreamCity>(reader);
				// Stores the received city data first, because the scene change reads it. Scene
				// entry pauses message dispatch until the change is done.
				await DcClientInstance.ClientRoot.EnterDreamCityScene();
			});

			netClient.RegisterSimpleMessageHandler("FS2Noti_EndDreamCity", (peer, reader) =>
			{
				JLogger.Write("[Network][FS2Noti_Field_EndBattle]");
			});
			netClient.RegisterSimpleMessageHandler("FS2Noti_ExitUser", (peer, reader) =>
			{
			});
			netClient.RegisterSimpleMessageHandler("FS2Noti_ChoiceSimUserType", (sender, reader) =>
			{
				System.Console.WriteLine("[FS2Noti_ChoiceSimUserType]");
				var userID = JSerialization.Deserialize<long>(reader);
				var simUserType = JSerialization.Deserialize<eSimUserType>(reader);
			});
			netClient.RegisterSimpleMessageHandler("FS2Noti_MakePlanTileGroup", (peer, reader) =>
			{
				JLogger.Write("[Network][FS2Noti_MakePlanTileGroup]");
				var netPlanTileGroup = JSerialization.Deserialize<DcNetData_PlanTileGroup>(reader);

				// Any existing group with the same ID is removed first, so a repeated notification
				// replaces the group instead of adding a second copy.
				DcClientInstance.Background.RemovePlaneTileGroup(netPlanTileGroup.PlanTileGroupID);
				DcClientInstance.MySimUser.MakePlanTileGroup(netPlanTileGroup, true);
			});
			netClient.RegisterSimpleMessageHandler("FS2Noti_MakeSimCharacter", (peer, reader) =>
			{
				JLogger.Write("[Network][FS2Noti_MakeSimCharacter]");
				var planeTileGroupID = JSerialization.Deserialize<long>(reader);
				var netSimCharacter = JSerialization.Deserialize<DcNetData_SimCharacter>(reader);
				// The character is Authority only on the client whose user ID matches the owner
				// ID. Every other client gets a SimulatedProxy.
				var netRole = netSimCharacter.NetworkOwnerID == DcClientInstance.NetMyUser.UserID ? eNetRole.Authority : eNetRole.SimulatedProxy;

                DcClientInstance.MySimUser.MakeSimCharacter(planeTileGroupID, netSimCharacter, netRole);
			});
			netClient.RegisterSimpleMessageHandler("FS2Noti_ConstructTile", (peer, reader) =>
			{
				JLogger.Write("[Network][FS2Noti_ConstructTile]");
				// These fields must be read in the same order ConstructTile writes them: layer,
				// position, then asset ID.
				var tileLayer = JSerialization.Deserialize<eTileLayer>(reader);
				var tilePos = JSerialization.Deserialize<UnityEngine.Vector2Int>(reader);
				var tileAssetId = JSerialization.Deserialize<int>(reader);

				DcClientInstance.MySimUser.ConstructTile(tileLayer, tilePos, tileAssetId);
			});
			
			netClient.RegisterSimpleMessageHandler("FS2Noti_ConstructAllTiles", (sender, reader) =>
			{
				JLogger.WriteFormat("[FS2Noti_ConstructAllTiles]");
				DcClientInstance.Background.ConstructAllPlanTiles();
			});


			netClient.RegisterSimpleMessageHandler("C2Noti_CharacterState", (sender, reader) =>
			{
				System.Console.WriteLine("[C2Noti_CharacterState]");
				var unitId = JSerialization.Deserialize<long>(reader);
				var avatarState = JSerialization.Deserialize<DcSimCharacter.eAvatarState>(reader);
				var targetID = JSerialization.Deserialize<long>(reader);
				var destinationPosition = JSerialization.Deserialize<UnityEngine.Vector3>(reader);

                DcSimCharacter simCharacter = null;
                var netUnit = DcClientInstance.FieldUnitManager.FindFieldUnit(unitId);

                simCharacter = netUnit as DcSimCharacter;
                // Unknown unit IDs and units that are not DcSimCharacter are ignored.
                if (null == simCharacter) return;
                simCharacter.OnNetEvent_ChangeState(avatarState, targetID, destinationPosition);
            });
			//----------------------------------------------
			netClient.RegisterMessageHandler(1005, (peer, reader) =>
			{
			});

		}
	}
}
