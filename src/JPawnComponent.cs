/*
 * Base class for components on a pawn's GameObject. The owning JPawn is stored in LegacyEntity,
 * and the scene, animator and attachment accessors forward to it, so they need Pawn to be set.
 */
using UnityEngine;

namespace Zensator
{
        [RequireComponent(typeof(JPawn))]
        public class JPawnComponent : JEntityComponent
        {
                public virtual JPawn Pawn { get { return LegacyEntity as JPawn; } set { LegacyEntity = value; } }
                public virtual JGameScene CurrentScene { get { return Pawn.CurrentScene; } set { Pawn.CurrentScene = value; } }
                public virtual JPawnAnimator PawnAnimation { get { return Pawn.PawnAnimator; } }
                public virtual JPawnAttachmentController AttachmentController { get { return Pawn.AttachmentController; } }
        }
}
