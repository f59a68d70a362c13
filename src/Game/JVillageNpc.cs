/*
 * A village NPC pawn that joins each field once that field finishes loading, and turns an avatar's
 * touch into a meet-NPC quest event.
 */
using Zensator.Game;
using Zensator.Network;
using UnityEngine;

namespace Zensator.Game
{
    public class JVillageNpc : JGamePawn
    {
        public int NpcID;

        public override void OnEnable()
        {
            // The handler is registered with the Disable auto-remove option, so it is tied to this
            // component being disabled.
            this.RegisterGlobalEvent<JFieldScene>(JGameEvents.OnFieldLoadComplete, (field) => {
                field.AddPawn(this);  
            }, eEntityEventAutoRemove.Disable);
        }

        public void OnTouch(JAvatar avatar)
        {
            JLogger.Write("OnTouch");

            JQuestSystem.Instance.OnEvent(eQuestEvent.MeetNpc, avatar, this);
        }

        public bool CollisionDetection(JAvatar avatar)
        {
            return FieldPhysics.OverlapGamePawn(avatar, this);
        }
    }     
}
