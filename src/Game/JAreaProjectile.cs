/*
 * Spreads a fixed number of projectile launches evenly over a time window for one area attack. The
 * constructor copies the timing, missile count, radii and centre points from the range area attack
 * frame event. Update is driven with a frame delta. It adds the delta to the elapsed time and
 * fires every launch that has come due, until the shooter is gone or all missiles have fired and
 * the window has passed. Each launch picks a random horizontal direction and offsets a sky start
 * point and a ground target around their centres. It then builds a network projectile record from
 * the single-shot event and hands it to the projectile manager.
 */
using UnityEngine;

#region

using Zensator.Network;

#endregion

namespace Zensator.Game
{
    public class JAreaProjectile
    {
        public long _launcherAvatarId;
        public long _usingItemId;

        public JDataInfo_Item _dataInfo_UsingItem = null;

        public float m_fTime;
        public float m_fProcessTime;
        public float m_fShootTerm;
        public int m_nMissileNum;
        public float m_fGroundRadius;
        public float m_fSkyRadius;
        public Vector3 m_vecGroundPosition;
        public Vector3 m_vecSkyPosition;

        /// <summary>
        /// Counts the launches made so far. Both the launch schedule in Update and its end test
        /// read it.
        /// </summary>
        public int m_iShootNum;

        public JEffect m_dwGroundEffectID;
        public JEffect m_dwSkyEffectID;

        public JActionFrameEventRangeAreaAttack m_pFrameEventRangeAreaAttack;
        public JActionFrameEventAttackSingleShot m_pFrameEventAttackBow;

        /// <summary>
        /// pFrameEventRangeAreaAttack must be non-null and must carry a single-shot event, because
        /// every launch reads its range, speed and pierce values from that event.
        /// </summary>
        public JAreaProjectile(long shootCharacterID, JActionFrameEventRangeAreaAttack pFrameEventRangeAreaAttack,
            Vector3 vecGroundPosition,
            Vector3 vecSkyPosition,
            long useItemID,
            JDataInfo_Item pUseItemData
        )
        {
            this._launcherAvatarId = shootCharacterID;

            m_fTime = pFrameEventRangeAreaAttack.Time;
            m_fProcessTime = 0;
            // Sets the interval between launches. For example, Time 2 and MissileNum 4 give
            // launches 0.5 apart.
            m_fShootTerm = m_fTime / pFrameEventRangeAreaAttack.MissileNum;
            m_nMissileNum = pFrameEventRangeAreaAttack.MissileNum;
            m_vecGroundPosition = vecGroundPosition;
            m_vecSkyPosition = vecSkyPosition;
            m_fGroundRadius = pFrameEventRangeAreaAttack.GroundRadius;
            m_fSkyRadius = pFrameEventRangeAreaAttack.SkyRadius;

            m_iShootNum = 0;

            m_pFrameEventRangeAreaAttack = pFrameEventRangeAreaAttack;
            m_pFrameEventAttackBow = pFrameEventRangeAreaAttack.FrameEventAttackSingleShot;


            this._usingItemId = useItemID;
            this._dataInfo_UsingItem = pUseItemData;
        }

        public bool Update(JProjectileManager manager, JFieldScene fieldScene, JFieldPhysics fieldPhysics, float deltaTime)
        {
            JAvatarActionScriptController avatarActionScriptController = fieldScene.FindAvatarActionScriptController(this._launcherAvatarId);

            m_fProcessTime += deltaTime;
            // Returns true when the shooter can no longer be found, or when every missile has
            // fired and the full window has elapsed. Otherwise, Update keeps returning false, even
            // after the last launch, until the window ends.
            if ((null == avatarActionScriptController) || ((m_iShootNum >= m_nMissileNum) && (m_fProcessTime > m_fTime)))
                return true;

            // These editor-only debug lines draw a cross of the ground radius around the ground
            // centre, and each line stays visible for 5 seconds.
            Debug.DrawLine(m_vecGroundPosition, m_vecGroundPosition + new Vector3(m_fGroundRadius, 0, 0), Color.red, 5f);

            Debug.DrawLine(m_vecGroundPosition, m_vecGroundPosition - new Vector3(m_fGroundRadius, 0, 0), Color.red, 5f);

            Debug.DrawLine(m_vecGroundPosition, m_vecGroundPosition + new Vector3(0, 0, m_fGroundRadius), Color.red, 5f);
            Debug.DrawLine(m_vecGroundPosition, m_vecGroundPosition - new Vector3(0, 0, m_fGroundRadius), Color.red, 5f);



            // This is the scheduled time of the next launch. The first launch is scheduled at time
            // 0, so it fires on the first Update with a positive delta.
            float fShootTime = m_fShootTerm * m_iShootNum;
            if (m_fProcessTime > fShootTime)
            {
                // Counts how many due times have passed, so a long frame catches up. For example,
                // with an interval of 0.5, two shots already made (due time 1.0) and an elapsed
                // time of 1.6, the result is (0.6 / 0.5) truncated to 1, plus 1, which gives 2
                // launches: the ones due at 1.0 and 1.5.
                int nShootCount = (int)((m_fProcessTime - fShootTime) / m_fShootTerm) + 1;

                // The loop stops at m_nMissileNum, so catching up never fires more than the total
                // count.
                for (int i = 0; i < nShootCount && m_iShootNum < m_nMissileNum; i++)
                {
                    launchProjectile(manager, avatarActionScriptController);
                }
            }

            return false;
        }

        void launchProjectile(JProjectileManager manager, JAvatarActionScriptController pShooter)
        {
            // Makes a horizontal unit direction: forward turned by RotateY using a random integer
            // from 0 to 359, since the integer overload of Random.Range excludes its upper bound.
            Vector3 vecRandomAddPos = Vector3.forward;
            vecRandomAddPos = vecRandomAddPos.RotateY(UnityEngine.Random.Range(0, 360));

            Vector3 groundPosition = m_vecGroundPosition;
            Vector3 skyPosition = m_vecSkyPosition;

            JNetData_Projectile newP;
            // With FallArrayed, the same fraction scales both radii, so the start and target
            // points sit proportionally along the same ray. For example, fraction 0.5 with ground
            // radius 4 and sky radius 2 gives offsets of 2 and 1. Without it, each point draws its
            // own distance.
            if (m_pFrameEventRangeAreaAttack.FallArrayed)
            {
                float fRandomPosRange = UnityEngine.Random.Range(0.0f, 1.0f);
                groundPosition += vecRandomAddPos * (m_fGroundRadius * fRandomPosRange);
                skyPosition += vecRandomAddPos * (m_fSkyRadius * fRandomPosRange);
            }
            else
            {
                groundPosition += vecRandomAddPos * UnityEngine.Random.Range(0f, m_fGroundRadius);
                skyPosition += vecRandomAddPos * UnityEngine.Random.Range(0f, m_fSkyRadius);
            }

            C9ShootValue bsv = new C9ShootValue();
            bsv.m_fAttackRange = m_pFrameEventAttackBow.AttackRange;
            bsv.m_fShootRange = m_pFrameEventAttackBow.ShootRange;
            bsv.m_fAttackSpeed = m_pFrameEventAttackBow.AttackSpeed;
            bsv.m_bPierce = m_pFrameEventAttackBow.Pierce;


            // The projectile flies from the sky point down to the ground point.
            // _dataInfo_UsingItem must not be null here, because its Key is read.
            newP = new JNetData_Projectile
            {
                OwnerID = pShooter.Guid,
                ProjectileClientTempID = JUniqueID.NewID(),
                StartPosition = skyPosition,
                TargetPosition = groundPosition,
                AttackRange = m_pFrameEventAttackBow.AttackRange,
                AttackSpeed = m_pFrameEventAttackBow.AttackSpeed,
                ShootRange = m_pFrameEventAttackBow.ShootRange,
                Pierce = m_pFrameEventAttackBow.Pierce,
                UseItemID = this._usingItemId,
                UseItemKey = this._dataInfo_UsingItem.Key,

                FrameEventAttackSingleShotID = m_pFrameEventAttackBow.FrameEventID,
                FrameEventRangeAreaAttackID = m_pFrameEventRangeAreaAttack.FrameEventID,
            };

            manager.LaunchProjectile(pShooter, newP);
            // The count rises only after the hand-off, and Update's loop bound and its end test
            // both depend on it.
            m_iShootNum++;
        }
    }
}
