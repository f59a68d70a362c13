/*
 * Simulates one fired projectile frame by frame: the constructor captures the shot's script data,
 * path and shooter, and Update moves it, casts for hits, applies damage and decides when it ends.
 * Update has to run before any movement or hit helper, because it stores the field scene and
 * physics those helpers read. FlyType picks the movement. Collision feeds either the avatar path
 * or the terrain path, and both reach onHitAttackAvatars, which tries every avatar and physics
 * object within range of EndPosition. After a hit, onEndShot can clone this projectile into branch
 * projectiles that join the manager's Projectiles list, and they share the hit timer dictionary
 * with their parent.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Zensator.Game
{
	public class JProjectile
    {
        public long                     ProjectileID;
        public long                     LauncherAvatarId;             
        /// <summary>
        /// Zero means no guidance target, so Guided types fall back to straight flight on their
        /// first moving frame.
        /// </summary>
        public long                     TargetAvatarId;             
        public long                     ClientTempID;

        /// <summary>
        /// Number of branch projectiles to spawn at each branch depth, indexed by m_nNowBranch.
        /// Only entries 0 to 2 come from the script; entries 3 to 9 stay zero, so depth 3 and
        /// deeper spawns nothing. Example: counts {2,1,0} give up to two children, each spawning up
        /// to one grandchild, which spawns none.
        /// </summary>
        public int[]                    m_nBranchCount                  = new int[10];
        public eActionScriptArrowFireType FireType;       
        public eActionScriptArrowFlyType FlyType;      
        public eActionScriptArrowHitType HitType;
        public JActionFrameEventAttackSingleShot FrameEventShot;
        /// <summary>
        /// When set, collision tests are skipped while the shot's height differs from EndPosition
        /// by 5 or more units.
        /// </summary>
        public JActionFrameEventRangeAreaAttack FrameEventRangeAreaAttack;

        /// <summary>
        /// Origin of Normal flight, of the shoot range check and of instant rays; branches reset it
        /// to the parent's EndPosition.
        /// </summary>
        public Vector3                  StartPosition;             
        /// <summary>
        /// Aim point at launch. Hit handling moves it to the hit point, where area damage, branches
        /// and end effects then use it.
        /// </summary>
        public Vector3                  EndPosition;            
        public Vector3                  MoveDirection;              
        /// <summary>
        /// Current speed, recomputed on each moving frame; a negative value ends the shot at the
        /// next Update.
        /// </summary>
        public float                    MoveSpeed;                     
        /// <summary>
        /// Shot parameters: m_fAttackSpeed drives speed and end time, m_fShootRange limits distance
        /// from StartPosition, and m_bPierce lets an avatar hit continue the flight.
        /// </summary>
        protected C9ShootValue          _shotValue;                     
        /// <summary>
        /// Branch depth: 0 for the fired shot and one more for each generation cloned in onEndShot;
        /// the RandomTarget type stops at 10.
        /// </summary>
        public int                      m_nNowBranch;                 
        /// <summary>
        /// Current position. Normal flight recomputes it from StartPosition each frame, while the
        /// other moving types add to it.
        /// </summary>
        protected Vector3               _position;                      
        protected float                 _avatarRotation;                
        /// <summary>
        /// Seconds of movement since launch or since being cloned as a branch; it does not grow
        /// while _movementDelay is positive.
        /// </summary>
        protected float                 _currentTime;                   
        /// <summary>
        /// Time at which travel at the base attack speed covers StartPosition to EndPosition;
        /// Normal flight starts descending after it.
        /// </summary>
        protected float                 _endTime;                         
        /// <summary>
        /// Seconds during which movement and hit timers are frozen; set to 0.2 after a piercing
        /// avatar hit and then counted below zero without reset.
        /// </summary>
        protected float                 _movementDelay;                   
        /// <summary>
        /// Flying effect moved by Update and destroyed when the shot ends; a freshly built
        /// projectile holds none until SpawnMissileEffect finishes.
        /// </summary>
        public JEffect                  _mainEffect;                  
        /// <summary>
        /// Trail id from AddMissileTrail, set only when both trail settings are positive.
        /// </summary>
        public int                      _trailId;
        
        protected long                  _usedItemId;                   
        protected JDataInfo_Item        _usedItemDataInfo;              

        /// <summary>
        /// Per-avatar countdown in seconds, keyed by avatar id. onHitAttackAvatar skips an avatar
        /// while its value is above zero and restarts it at PierceTerm on a hit;
        /// onEndShot_RandomTarget skips any id that is present at all. Values fall by the frame
        /// time during movement, and entries are never removed. Branch projectiles receive this
        /// same dictionary object.
        /// </summary>
        public System.Collections.Generic.Dictionary<long, float> m_mapHitedAvatarId = new System.Collections.Generic.Dictionary<long, float>();

        /// <summary>
        /// Scene and physics from the latest Update call; the helpers below read them, so they hold
        /// values only after Update has run on this instance.
        /// </summary>
        private JFieldScene _fieldScene;
        private JFieldPhysics _fieldPhysics;
        
        /// <summary>
        /// Builds a new shot from its script event, path and shooter. Example: start (0,0,0), end
        /// (0,0,20) and attack speed 10 give MoveDirection (0,0,1) and an _endTime of 2 seconds.
        /// </summary>
        public JProjectile(JActionFrameEventAttackSingleShot frameEventShot, JActionFrameEventRangeAreaAttack pFrameEventRangeAreaAttack, Vector3 vecStartPosision, Vector3 vecEndPosition, long shootAvatarId, long targetAvatarId, long useItemId, JDataInfo_Item pUseItemData, C9ShootValue shootValue, float fRotation)
        {
            this.LauncherAvatarId = shootAvatarId;
            this.TargetAvatarId = targetAvatarId;

            this.StartPosition = vecStartPosision;
            this._position = vecStartPosision;
            this.EndPosition = vecEndPosition;
            this.MoveSpeed = shootValue.m_fAttackSpeed;
            this._currentTime = 0;
            this.m_nNowBranch = 0;
            
            // 스크립트 세팅
            this.FireType = frameEventShot.FireType;
            this.FlyType = frameEventShot.FlyType;
            this.HitType = frameEventShot.HitType;
            this.FrameEventShot = frameEventShot;
            this.FrameEventRangeAreaAttack = pFrameEventRangeAreaAttack;
            
            // 아이템 관련 세팅
            this._usedItemId = useItemId;
            this._usedItemDataInfo = pUseItemData;
            
            // 캐릭터 방향 세팅
            this._avatarRotation = fRotation;
            
            // 투사체 정보 세팅  
            this._shotValue = shootValue;
            if (this.IsInstantTargeting)
            {
                // Chained assignment: both MoveSpeed and the shot range become 1000, while
                // m_fAttackSpeed is left unchanged.
                this._shotValue.m_fShootRange = this.MoveSpeed = 1000.0f;
            }
            
            // Ray
            Vector3 direction = vecEndPosition - vecStartPosision;
            float rayLen = direction.GetLens();
            direction.Normalize();
            // A zero-length path leaves MoveDirection at its default zero vector instead of a
            // normalized direction.
            if (rayLen > Mathf.Epsilon)
            {
                this.MoveDirection = direction;
            }

            // Uses m_fAttackSpeed, which the instant override above does not touch, so
            // acceleration plays no part in this time.
            this._endTime = rayLen / this._shotValue.m_fAttackSpeed;

            // 연발 샷일 경우 트리거 수
            m_nBranchCount[0] = this.FrameEventShot.BranchCount0;
            m_nBranchCount[1] = this.FrameEventShot.BranchCount1;
            m_nBranchCount[2] = this.FrameEventShot.BranchCount2;
            // Depths 3 to 9 get no branches, which limits the branching tree to three generations
            // below the fired shot.
            m_nBranchCount[3] = m_nBranchCount[4] = m_nBranchCount[5] = m_nBranchCount[6] = m_nBranchCount[7] = m_nBranchCount[8] = m_nBranchCount[9] = 0;
        }

        /// <summary>
        /// Clones a projectile to make a branch. Positions, timers, effect, trail id, depth and
        /// script data are copied, and the branch counts are copied element by element into this
        /// instance's own array. The onEndShot helpers then overwrite start, end, direction, depth
        /// and time.
        /// </summary>
        public JProjectile(JProjectile src)
        {
            this.LauncherAvatarId = src.LauncherAvatarId;
            this.TargetAvatarId = src.TargetAvatarId;
            this.StartPosition = src.StartPosition;
            this.EndPosition = src.EndPosition;
            this._position = src._position;
            this.MoveDirection = src.MoveDirection;
            this.MoveSpeed = src.MoveSpeed;
            this._currentTime = src._currentTime;
            this._endTime = src._endTime;

            this._mainEffect  = src._mainEffect;
            this._trailId = src._trailId;
            this.m_nNowBranch = src.m_nNowBranch;

            // 스크립트 세팅
            this.FireType = src.FireType;
            this.FlyType = src.FlyType;
            this.HitType = src.HitType;
            
            // 아이템 관련 세팅
            this._usedItemId = src._usedItemId;
            this._usedItemDataInfo = src._usedItemDataInfo;
            this._shotValue = src._shotValue;
            
            this._avatarRotation = src._avatarRotation;
            
            for(int i = 0; i < 10; ++i)
                this.m_nBranchCount[i] = src.m_nBranchCount[i];
            
            // The clone holds the same dictionary object as src, so a hit recorded by one branch
            // also blocks the others through the countdown check.
            this.m_mapHitedAvatarId = src.m_mapHitedAvatarId; 
            this.FrameEventShot = src.FrameEventShot;
            this.FrameEventRangeAreaAttack = src.FrameEventRangeAreaAttack;
        }

        /// <summary>
        /// Instant and Railgun shots are not advanced by updateShotElement_Movement. Their hit
        /// tests therefore cast from StartPosition along MoveDirection with a fixed distance of
        /// 1000.
        /// </summary>
        public bool IsInstantTargeting
        {
            get { return (this.FlyType == eActionScriptArrowFlyType.Instant || this.FlyType == eActionScriptArrowFlyType.Railgun); }
        }

        /// <summary>
        /// Advances the projectile by one frame. Returns true once the shot has ended and false
        /// while it keeps flying. Steps run in order: end checks, movement, casts over this frame's
        /// travel, hit handling, branching, then the end effect.
        /// </summary>
        public bool Update(JProjectileManager manager, JFieldScene fieldScene, JFieldPhysics fieldPhysics, float deltaTime)
        {
            JAvatarActionScriptController shooter  = fieldScene.FindAvatarActionScriptController(this.LauncherAvatarId);
            Vector3 prevPosition = this._position;
            this._fieldScene = fieldScene;
            this._fieldPhysics = fieldPhysics;

            // Ends the shot when the shooter is gone, the speed has turned negative, or the
            // distance from StartPosition already exceeds the shoot range. The check uses the
            // position from before this frame's movement. Example: with range 30, a shot 31 units
            // from its start ends at this check.
            if (shooter == null || MoveSpeed < 0 || Vector3.Distance(this.StartPosition, this._position) > this._shotValue.m_fShootRange)
            {
                _mainEffect?.Destroy();
                return true;
            }

            this.updateShotElement_Movement(deltaTime);

            // The frame's displacement gives the cast direction and, for moving shots, the cast
            // length, so the casts sweep exactly the stretch travelled this frame. For instant
            // shots the displacement is zero and the length is fixed at 1000.
            Vector3 shootDirection = this._position - prevPosition;
            var shootDistance = IsInstantTargeting ? 1000f : shootDirection.magnitude;
            shootDirection.Normalize();

            // The shooter's controller receives the origin and direction of this frame's sweep.
            shooter.ShotRayPoint = prevPosition;
            shooter.ShotRayDirection = shootDirection;

            if (_mainEffect != null)
            {
                _mainEffect.UpdatePosition(this._position, shootDirection);   
            }
            
            bool bHitAvatar = false;
            bool bHitTerrainOrObject = false;
            var vecAvatarHitPos = Vector3.zero;
            var vecAvatarHitNormal = Vector3.zero;
            var terrainHitPos = Vector3.zero;
            var terrainHitNormal = Vector3.zero;
            JAvatar hitAvatar = null;

            // A false result (a range-area shot too far in height from its target point) skips all
            // hit handling for this frame, and the shot keeps flying.
            if (!updateCollisionDetect(shooter, shootDistance, prevPosition, shootDirection, ref bHitAvatar, ref bHitTerrainOrObject, ref vecAvatarHitPos, ref vecAvatarHitNormal, ref terrainHitPos, ref terrainHitNormal, ref hitAvatar))
                return false;

            // Instant shots always resolve at EndPosition with an upward normal, replacing
            // whatever the terrain ray found; an avatar hit from the sphere cast still takes
            // precedence below.
            if (FlyType == eActionScriptArrowFlyType.Instant)
            {
                bHitTerrainOrObject = true;

                terrainHitPos = EndPosition;
                terrainHitNormal = Vector3.up;
            }

            // IsInstantTargeting also lets Railgun shots with no hit enter here. Neither hit path
            // then runs, bHit stays false, and the shot still ends below.
            if (bHitTerrainOrObject || bHitAvatar || IsInstantTargeting)
            {
                bool bHit = false;

                // Avatar hits are handled before terrain hits, so a frame with both reports only
                // the avatar.
                if (bHitAvatar)
                {
                    bHit = onHitAvatar(shooter, vecAvatarHitPos, vecAvatarHitNormal, hitAvatar);

                    if (_shotValue.m_bPierce)
                    {
                        // A piercing shot pauses for 0.2 seconds after an avatar hit before moving
                        // on.
                        _movementDelay = 0.2f;
                    }
                }
                else if (bHitTerrainOrObject)
                {
                    bHit = onHitTerrainOrObject(shooter, terrainHitPos, terrainHitNormal);
                }

                if (!bHit)
                {
                    onHitFail(shooter, this.FrameEventShot, terrainHitPos);
                }

                // Branch spawning runs on every hit frame, including avatar hits by a piercing
                // shot that keeps flying.
                this.onEndShot(manager, terrainHitNormal);

                // The shot ends unless it pierces and hit only an avatar; terrain hits and instant
                // shots always end it.
                if ((!this._shotValue.m_bPierce) || (this._shotValue.m_bPierce & bHitTerrainOrObject) || IsInstantTargeting)
                {
                    _mainEffect?.Destroy();
                    AwaitExtensions.WrapErrors(this.SpawnMissileEndEffect(shooter.Avatar));

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Applies one frame of movement. While _movementDelay is positive, nothing moves and time
        /// does not advance. Otherwise MoveSpeed becomes base speed plus acceleration times elapsed
        /// time. Example: speed 10, accelerate 2 and time 1.5 give 13.
        /// </summary>
        private void updateShotElement_Movement(float deltaTime)
        {
            // movementDelay
            _movementDelay -= deltaTime;
            if (_movementDelay > 0)
            {
                return;
            }

            // common values.
            float fAccelerate = this.FrameEventShot.AttackAccelerate;
            float fHeight = this.FrameEventShot.AttackHeight;
            float fAttackSpeed = this._shotValue.m_fAttackSpeed;
            _currentTime += deltaTime;
            this.MoveSpeed = fAttackSpeed + (fAccelerate * _currentTime);
            float fNowTime = this._currentTime;
            float fNowSpeed = this.MoveSpeed;
            
            var ScriptType = FlyType;

            // 이미 맞은 에셋 ID 타이머.
            var keys = m_mapHitedAvatarId.Keys.ToList();
            foreach(long key in keys)
            {
                m_mapHitedAvatarId[key] -= deltaTime;
            }

            // 무브먼트 업데이트.
            if (ScriptType == eActionScriptArrowFlyType.Normal)
            {
                // [Normal] 타입.
                this.updateShotElement_FlyType_Normal(fAccelerate, fHeight, fAttackSpeed, fNowTime);
            }
            else if (ScriptType == eActionScriptArrowFlyType.Ground)
            {
                // [Ground] 타입.
                this.updateShotElement_FlyType_Ground(deltaTime);
            }
            else if(ScriptType == eActionScriptArrowFlyType.Guided || ScriptType == eActionScriptArrowFlyType.GroundGuided)
            {
                // 유도 타입.
                this.updateShotElement_FlyType_Guided(deltaTime, fNowSpeed, ScriptType);
            }

            // 타겟팅 안되어있을때, 그라운드보다 높이 올라간 상황을 체크.
            if (ScriptType == eActionScriptArrowFlyType.Ground || ScriptType == eActionScriptArrowFlyType.GroundGuided)
            {
                // ScriptType is the fly type read at the start of this call, so a GroundGuided
                // shot that fell back to Ground this frame still gets the terrain pass.
                this.updateShotElement_FlyType_GroundHeight(deltaTime, this.FrameEventShot, ScriptType);
            }
        }

        // 타겟 설정이 없거나, 설정된 타켓이 죽었을 때, 지면보다 위에 떠 있지 않도록 하는 함수.
        private void updateShotElement_FlyType_GroundHeight(float deltaTime, JActionFrameEventAttackSingleShot FrameEventShot, eActionScriptArrowFlyType arrowFlyType)
        {
            // Keeps ground-type shots on the terrain. A downward ray starts 4 radii above the shot
            // and reaches 8 radii, so it finds ground from 4 radii above to 4 radii below.
            // Example: radius 0.5 searches from 2 above to 2 below. With no ground in reach, the
            // shot sinks by MoveSpeed times the frame time.
            Vector3 terrainCheckPosition = this._position;
            terrainCheckPosition.y += 4 * FrameEventShot.AttackRadius;

            Vector3 posGetGround = Vector3.zero;
            Vector3 normal = Vector3.up;
            float distance = FrameEventShot.AttackRadius * 8;

            if (_fieldPhysics.RaycastObject(new Ray(terrainCheckPosition, -Vector3.up), distance, eCollisionGroupMask.CCGM_RAY_TERRAIN, out var _, out posGetGround, out normal, out distance))
            {
                // An absolute normal.y below 0.5 means a surface steeper than 60 degrees from
                // horizontal. The shot is not snapped onto it, and only a guided fly type changes.
                if (Mathf.Abs(normal.y) < 0.5)
                {
                    if (arrowFlyType == eActionScriptArrowFlyType.Guided)
                        this.FlyType = eActionScriptArrowFlyType.Normal;
                    else if (arrowFlyType == eActionScriptArrowFlyType.GroundGuided)
                        this.FlyType = eActionScriptArrowFlyType.Ground;
                }
                else
                {
                    // Ground that is flat enough pins the shot one radius above the hit point.
                    _position = posGetGround;
                    _position.y += FrameEventShot.AttackRadius;
                }
            }
            else
            {
                _position.y += -MoveSpeed * deltaTime;
            }
        }

        /// <summary>
        /// Steers toward a point at 60% of the target's height each frame and moves by the current
        /// speed. The shot falls back when there is no target id, or when the target's controller
        /// or renderer is missing or the target is dead. Guided becomes Normal, GroundGuided
        /// becomes Ground, and the shot does not move this frame.
        /// </summary>
        private void updateShotElement_FlyType_Guided(float deltaTime, float fNowSpeed, eActionScriptArrowFlyType arrowFlyType)
        {
            JAvatarActionScriptController targetAvatarScene = null;
            if (this.TargetAvatarId != 0)
            {
                JAvatarActionScriptController pSearchedTargetCharacterScene = this._fieldScene.FindAvatarActionScriptController(this.TargetAvatarId);
                targetAvatarScene = pSearchedTargetCharacterScene;
            }

            if ((null == targetAvatarScene || targetAvatarScene.AvatarRenderer == null)
                || targetAvatarScene.AvatarStatus.IsDead)
            {

                if (arrowFlyType == eActionScriptArrowFlyType.Guided)
                    this.FlyType = eActionScriptArrowFlyType.Normal;
                else if (arrowFlyType == eActionScriptArrowFlyType.GroundGuided)
                    this.FlyType = eActionScriptArrowFlyType.Ground;
                return;
            }

            MoveDirection = targetAvatarScene.Position + Vector3.up * targetAvatarScene.Avatar.AvatarHeight * 0.6f - _position;
            MoveDirection.Normalize();
            _position += MoveDirection * (fNowSpeed * deltaTime);
        }

        /// <summary>
        /// Moves straight along MoveDirection by MoveSpeed times the frame time; the terrain pass
        /// that follows adjusts only the height.
        /// </summary>
        private void updateShotElement_FlyType_Ground(float deltaTime)
        {
            Vector3 prevPos = _position;
            _position += MoveDirection * (MoveSpeed * deltaTime);

            MoveDirection = _position - prevPos;
            MoveDirection.Normalize();
        }

        /// <summary>
        /// Places the shot on the straight line from StartPosition at the distance travelled under
        /// constant acceleration, then adds an arc. While the travelled fraction of the
        /// start-to-end length is below 1, height gains sin(pi * fraction) * total length *
        /// fHeight. Example: total 20, fHeight 0.1 and fraction 0.5 add 2 units. Past the end, the
        /// shot drops by fHeight * total length for each second beyond _endTime.
        /// </summary>
        private void updateShotElement_FlyType_Normal(float fAccelerate, float fHeight, float fSpeed, float fNowTime)
        {
            float Lengh = fSpeed * fNowTime + 0.5f * fAccelerate * fNowTime * fNowTime;

            _position = StartPosition + MoveDirection * Lengh;

            var fTotLengh = Vector3Extensions.GetLens(EndPosition - StartPosition);

            var fTimeRatio = Lengh / fTotLengh;

            if (fTimeRatio < 1.0F)
            {
                float fThetaValue = 0.0f;

                fThetaValue = Mathf.Sin(fTimeRatio * 3.1415926535f);   

                float fHeightValue = fThetaValue * fTotLengh * fHeight;

                _position.y += fHeightValue;
            }
            else
            {
                _position.y -= fHeight * fTotLengh * (fNowTime - _endTime);
            }
        }

        /// <summary>
        /// Casts this frame's sweep twice: a ray against terrain and objects, and a sphere of
        /// AttackRadius against attackable avatars of the shot's target type. Results come back
        /// through the ref parameters. The method returns false only to skip a range-area shot.
        /// </summary>
        private bool updateCollisionDetect(JAvatarActionScriptController launcher, float shotDistance, Vector3 prevPosition, Vector3 shotDirection,
            ref bool bHitAvatar, ref bool bHitTerrainOrObject, ref Vector3 vecAvatarHitPos, ref Vector3 vecAvatarHitNormal, ref Vector3 terrainHitPos, ref Vector3 terrainHitNormal, ref JAvatar hitAvatar)
        {
            if (this.FrameEventRangeAreaAttack != null)
            {   // 범위 투사체의 높이값이 목표지점과 5 이상 차이가 나면 충돌 검사를 하지 않음
                // The difference is truncated to int before the test. A gap of 5.9 counts as 5 and
                // is skipped, while 4.9 counts as 4 and is checked.
                if (Mathf.Abs((int)(_position.y - EndPosition.y)) >= 5.0f)
                {
                    return false;
                }
            }
            // The terrain ray follows the per-frame segment from the previous position, like the
            // avatar sphere cast below; instant shots cast from StartPosition along the launch
            // direction.
            Ray ray = IsInstantTargeting ? new Ray(StartPosition, MoveDirection) : new Ray(prevPosition, shotDirection);

            bHitTerrainOrObject = _fieldPhysics.RaycastObject(ray, shotDistance, eCollisionGroupMask.CCGM_RAY_TERRAIN_OBJECT, out GameObject hitObject, out terrainHitPos, out terrainHitNormal);
            hitAvatar = null;
            bHitAvatar = false;

            float fAttackRadius = this.FrameEventShot.AttackRadius;
            bHitAvatar = _fieldPhysics.SphereCastAttackable(launcher.Avatar, prevPosition, fAttackRadius,
                shotDirection, shotDistance,
                this.FrameEventShot.AttackValue.AttackTargetType,
                true, false, ref vecAvatarHitPos, ref vecAvatarHitNormal, ref hitAvatar);

            return true;
        }
        
        /// <summary>
        /// Moves EndPosition and the launcher's attack position to the avatar hit point, so area
        /// damage, end effect and branches start there. Returns true when something in range was
        /// hit and the defence flag stayed false; in that case it also attaches a fixed effect to
        /// the hit avatar for 5 seconds.
        /// </summary>
        private bool onHitAvatar(JAvatarActionScriptController launcher, Vector3 vecAvatarHitPos, Vector3 vecAvatarHitNormal, JAvatar hItAvatar)
        {
            EndPosition = vecAvatarHitPos;
            launcher.AttackPosition = vecAvatarHitPos;

            if (null == hItAvatar)
                return false;

            // 아바타 충돌시.
            bool bHit = false;
            bool defenceSuccues = false;

            // 타겟들 공격하기.
            int ret = onHitAttackAvatars(launcher, hItAvatar, ref defenceSuccues);
            if (0 != ret)
            {
                if (defenceSuccues == false)
                {
                    bHit = true;

                    this.onHitAvatar_FixedShot(hItAvatar.Guid, 5.0f);
                }
            }

            return bHit;
        }
        
        // 월드 쏴서 명중했을 때 명중한 대상에 대한 처리.
        private int onHitAttackAvatars(JAvatarActionScriptController attacker, JAvatar pHitAvatarScene, ref bool defenceSuccues)
        {
            // Damages everything within AttackRange of EndPosition and returns the first kind of
            // hit recorded, or None. The attacker's damage target list and the static hit type are
            // reset first, because onHitAttackAvatar_ApplyAttackDamage sends them in one batch
            // after the avatar loop. Avatars run before physics objects, so an avatar hit wins
            // over a physics hit.
            int eHitDetect = (int)eAttackHitDetect.None;
            attacker._attackDamageTargetList.Clear();
            // m_AttackHitType is static, so this reset is seen by every controller that reads it.
            JAvatarActionScriptController.m_AttackHitType = eAvatarDamageDefinition.NORMAL;

            var overlappingAvatars = _fieldPhysics.OverlapSphereAvatars(EndPosition, this.FrameEventShot.AttackRange, false);
            foreach (JAvatar avatar in overlappingAvatars)
            {
                onHitAttackAvatar(attacker, avatar, this.FrameEventShot, ref eHitDetect, ref defenceSuccues);
            }

            onHitAttackAvatar_ApplyAttackDamage(attacker, this.FrameEventShot);
            // hitCount is passed by reference and also returned, so both routes leave the same
            // value in eHitDetect.
            eHitDetect = onHitAttackAvatar_PhysicsObjects(attacker, this.FrameEventShot, ref eHitDetect);


            return eHitDetect;
        }

        /// <summary>
        /// Tries to damage one avatar in the area. It skips the attacker itself, any avatar whose
        /// countdown is still above zero, and any avatar the attacker may not attack. After a
        /// successful attack it records the first hit kind and restarts the countdown. When the
        /// target has control authority, it also raises the damage indicator event with the
        /// attacker's position.
        /// </summary>
        private bool onHitAttackAvatar(JAvatarActionScriptController attacker, JAvatar targetAvatar, JActionFrameEventAttackSingleShot FrameEventShot, ref int hitCount, ref bool defenceSuccues)
        {
            long nCheckID = targetAvatar.AvatarID;
            
            JAvatarActionScriptController targetCharacter = targetAvatar.ActionScriptController;

            if (targetCharacter == attacker)
                return false;

            float fValue;
            if (m_mapHitedAvatarId.TryGetValue(nCheckID, out fValue))
            {
                if (0.0f < fValue)
                {
                    return false;
                }
            }

            var hitColliderPosition = targetCharacter.Position;
            float avatarWidth = targetAvatar.AvatarWidth;
            var avatarHeight = targetAvatar.AvatarHeight;

            hitColliderPosition.y += avatarWidth;

            // 아군 공격 체크.
            if (!attacker.IsAttackable(targetCharacter, this.FrameEventShot.AttackValue.AttackTargetType, true, false))
                return false;

            bool bHit = false;
            if (targetCharacter.Avatar.IsBigMonster())
            {
                var boneActors = new System.Collections.Generic.List<C9PhysicsBoneActor>();

                for (int i = 0; i < boneActors.Count; ++i)
                {
                    // 타겟의 데미지 부위로 총알을 쏜다
                    targetCharacter.DamagePosition = _position;
                    if (boneActors[i].GetDamageRate() != -1.0f)
                    {
                        if (attacker.AttackCharacter(targetCharacter, 0f, 0f, eAttackCollisionDetectType.C9CAT_RANGE, FrameEventShot, ref defenceSuccues, true))
                        {
                            bHit = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                if (attacker.AttackCharacter(targetCharacter, 0f, 0f, eAttackCollisionDetectType.C9CAT_RANGE, FrameEventShot, ref defenceSuccues, true))
                {
                    bHit = true;
                }
            }

            if (bHit)
            {
                if (hitCount == 0)
                {
                    hitCount = (int)eAttackHitDetect.Hit_Avatar;
                }

                // PierceTerm seconds must pass before this shot, or any branch sharing the
                // dictionary, can damage the same avatar again.
                m_mapHitedAvatarId[nCheckID] = FrameEventShot.PierceTerm;

                if (targetCharacter.HasControlAuthority)
                {
                    var position = attacker.Position;
                    JEventHandler.ExecuteEvent(JGameEvents.OnProcessClientParam2Type_SetDamageIndicate, position);
                }
            }

            return true;
        }

        /// <summary>
        /// Sends the collected damage targets once per hit. This happens only when the attacker has
        /// control authority and the list is non-empty. The range flag comes from
        /// CheckItemNormalRangeFire on the PC controller. After a successful send, GetUseItemUID is
        /// also called when the attacker is the controlled player and SkillType is 0 or below.
        /// </summary>
        private void onHitAttackAvatar_ApplyAttackDamage(JAvatarActionScriptController attacker, JActionFrameEventAttackSingleShot FrameEventShot)
        {
            /* 실제 공격명중을 통한 데미지를 처리 */

            if (attacker.HasControlAuthority && attacker._attackDamageTargetList.Count > 0)
            {
                bool IsCheckRange = false;
                // 컨트롤할 수 있는 권한이 있는 방식에 대한 조건.
                if (attacker.HasControlAuthority)
                {
                    IsCheckRange = (attacker as JAvatarActionScriptPCController).CheckItemNormalRangeFire(FrameEventShot, true);
                }

                //타격수 카운트 및 사운드 전송.
                if (attacker.NetSendAttackDamage(attacker._attackDamageTargetList, JAvatarActionScriptController.m_AttackHitType, FrameEventShot,
                    _usedItemId, _usedItemDataInfo, IsCheckRange))
                {
                    if (attacker.AvatarGuid == JMessageManager.GetControlPlayerID() && FrameEventShot.SkillType <= 0)
                        attacker.GetUseItemUID();
                }
            }
        }

        /// <summary>
        /// Applies the shot to field objects within AttackRange of EndPosition that have a physics
        /// scene element. Each such object gets the attacker's physics effect, damage with the yaw
        /// of the direction from the shot to the object, and the attacker's id as thrower.
        /// Hit_Physics is recorded only when no earlier hit was recorded.
        /// </summary>
        private int onHitAttackAvatar_PhysicsObjects(JAvatarActionScriptController attacker, JActionFrameEventAttackSingleShot FrameEventShot, ref int hitCount)
        {
            //월드의 실제 액터들.
            var overlappingObjs = this._fieldPhysics.OverlapSphereFieldObjects(EndPosition, this.FrameEventShot.AttackRange, false);
            foreach (JFieldObject fieldObj in overlappingObjs)
            {
                long fieldObjectId = fieldObj.Guid;
                C9PhysicsSceneElement pPhysicsSceneElement = C9EventObjectSceneManager.Instance.GetPhysicsElement(fieldObjectId);
                if (pPhysicsSceneElement != null)
                {
                    attacker.Act_AttackPhysicsEffect(pPhysicsSceneElement, FrameEventShot);

                    Vector3 dir = fieldObj.Position - this._position;  
                    dir.Normalize();
                    Vector3Extensions.GetRotationAngle(dir, out _, out float fMeshYaw);
                    attacker.DamagePhysicsObject((int)fieldObjectId, fMeshYaw);

                    Vector3 vecPhysicsImpacted = dir * FrameEventShot.AttackValue.AttackDamageVelocity;
                    if (FrameEventShot.AttackType == eAvatarAttackType.DownFly || FrameEventShot.AttackType == eAvatarAttackType.KnockDown)
                    {
                        vecPhysicsImpacted.y += FrameEventShot.AttackValue.AttackFlyFinalHeight * 5f;
                    }

                    pPhysicsSceneElement.m_ThrowCharacterID = attacker.AvatarGuid;

                    if (hitCount == 0)
                        hitCount = (int)eAttackHitDetect.Hit_Physics;
                }
            }

            return hitCount;
        }
        
        // 고정샷을 소환하는 처리.
        private void onHitAvatar_FixedShot(long HitAvatarId, float fLifeTime)
        {
            // Finds the hit avatar again by id. Nothing is attached when the background hit effect
            // name is missing or the avatar is gone.
            JAvatarActionScriptController pFocusAvatarScene = this._fieldScene.FindAvatarActionScriptController(HitAvatarId);
            if (FrameEventShot.BackgroundHitEffect == "" || (pFocusAvatarScene == null))
                return;

            SpawnMissileFixedEffect(pFocusAvatarScene.Avatar, fLifeTime);
        }

        /// <summary>
        /// Moves EndPosition to the terrain hit point and runs the same area damage as an avatar
        /// hit. The terrain effect spawns only when the area pass returns zero. The method returns
        /// true when that result is zero or below, so a hit in range makes it false and leads
        /// Update to onHitFail.
        /// </summary>
        private bool onHitTerrainOrObject(JAvatarActionScriptController launcher, Vector3 terrainHitPos, Vector3 terrainHitNormal)
        {
            EndPosition = terrainHitPos;
            launcher.AttackPosition = terrainHitPos;

            // 땅바닥, 건물에 충돌시
            bool bIsOnHit = false;
            int nCheckRange = onHitAttackAvatars(launcher, null, ref bIsOnHit);
            if (nCheckRange == 0)
            {
                // 스킬 효과.
                this.onHitTerrain(terrainHitPos);
            }

            return nCheckRange <= 0;
        }

        // 지형타격시.
        private async void onHitTerrain(Vector3 terrainHitPos)
        {
            // Spawns the background effect once at the hit point, pulled back along MoveDirection
            // by BowFixedDeep and facing the flight, and sets it to be destroyed after 5 seconds.
            // The method is async void, so its caller does not wait for the spawn.
            if (string.IsNullOrEmpty(FrameEventShot.BackgroundHitEffect))
                return;

            JEffectCreateOption EffectInfo = new JEffectCreateOption
            {
                OwnerPawn = null,
                EffectName = FrameEventShot.BackgroundHitEffect,
                Position = terrainHitPos - MoveDirection * FrameEventShot.BowFixedDeep,
                Rotation = Quaternion.LookRotation(MoveDirection),
                Scale = Vector3.one * FrameEventShot.BowFixedEffectScale * FrameEventShot.EffectScale,
                eCommand = EFF_COMMAND.EFF_CMD_START,
                eAddType = EFF_ADD_TYPE.EFF_ADD_ONCE
            };

            var brokenEffectInfo = new C9BrokenShotEffect
            {
                m_fLifeTime = 5.0f,
            };

            brokenEffectInfo.m_dwEffectId = await JFieldEffectManager.Instance.SpawnAsync(EffectInfo);
            brokenEffectInfo.m_dwEffectId.SetDestoryTime(brokenEffectInfo.m_fLifeTime, true);
        }

        private void onHitFail(JAvatarActionScriptController launcher, JActionFrameEventAttackSingleShot FrameEventShot, Vector3 terrainHitPos)
        {
            this.onHitFail_BrokenShot(terrainHitPos);
        }
        
        // 파괴된 투사체를 충돌지점에 소환.
        private void onHitFail_BrokenShot(Vector3 terrainHitPos)
        {
        }

        /// <summary>
        /// Chooses how branch projectiles spawn after a hit, based on the script's EndActionType.
        /// Normal and any value without a case spawn nothing, and nothing happens when the
        /// shooter's avatar is gone. Only the Direction type uses the hit normal.
        /// </summary>
        private void onEndShot(JProjectileManager manager, Vector3 vecHItNormal)
        {
            JAvatar shooterAvatarScene = _fieldScene.FindAvatar(this.LauncherAvatarId);

            if(shooterAvatarScene == null)
                return;

            // 현재 투사체가 추가로 생길 수 있는지 체크하는 함수.
            switch (FrameEventShot.EndActionType) 
            {
                case eActionScriptArrowEndType.RandomTarget:
                    onEndShot_RandomTarget(manager, shooterAvatarScene);
                    break;
                case eActionScriptArrowEndType.RandomDirection:
                    onEndShot_RandomDirection(manager, shooterAvatarScene);
                    break;
                case eActionScriptArrowEndType.Direction:
                    onEndShot_Direction(manager, shooterAvatarScene, vecHItNormal);
                    break;
                case eActionScriptArrowEndType.Normal:
                    return;
            }
        }
        
        // 다른 타겟을 찾아가는 타입.
        private void onEndShot_RandomTarget(JProjectileManager manager, JAvatar launcherAvatar)
        {
            // 연속으로 튕기는 최대 횟수 제한.
            if (this.m_nNowBranch == 10)
                return;

            // Sends each branch toward a different nearby avatar, stopping at branch depth 10.
            // Each avatar controller gets its distance from EndPosition to a point AvatarHeight
            // above its position, stored in m_fFocusCharacterDistance. Only avatars in the IDLE or
            // NORMAL damage state become candidates, and they are sorted with
            // JProjectileManager.ControlManagerNear.
            var avatars = this._fieldScene.FindAllAvatarActionScriptController();
            var avatarsToUpdateList = new System.Collections.Generic.List<JAvatarActionScriptController>();
            foreach(var avatar in avatars)
            {
                var distanceToTargetAvatar = Vector3.Distance(avatar.Position + Vector3.up * avatar.Avatar.AvatarHeight, EndPosition);
                avatar.ActionState.m_fFocusCharacterDistance = distanceToTargetAvatar;

                var damageType = avatar.AvatarStatus.DamageState;
                if(damageType == eAvatarDamageState.IDLE || damageType == eAvatarDamageState.NORMAL)
                {
                    avatarsToUpdateList.Add(avatar);
                }
            }
            
            if (avatarsToUpdateList.Count == 0)
                return;
                
            avatarsToUpdateList.Sort(JProjectileManager.ControlManagerNear);
            
            // Each pass takes the first candidate whose id is not yet in m_mapHitedAvatarId and
            // marks it with 1.0. Once every candidate is present, no further branches spawn.
            for (int i = 0; i < this.m_nBranchCount[this.m_nNowBranch]; ++i)
            {
                // 일단 특정 타겟을 정하고, 이미 튕기는 공격을 받았다면 다른 방향으로 설정하게끔.
                int TargetIndex = 0;
                for (; TargetIndex < avatarsToUpdateList.Count; TargetIndex++)
                {
                    long AvatarID = avatarsToUpdateList[TargetIndex].AvatarGuid;
                    bool bIsValid = false;

                    if (this.m_mapHitedAvatarId.ContainsKey(AvatarID))
                    {
                        bIsValid = true;
                    }

                    if (bIsValid == false)
                    {
                        // 공격 시간까지 지정.
                        this.m_mapHitedAvatarId[AvatarID] = 1.0f;
                        break;
                    }
                }

                // 이미 전부 맞은 어셋일 경우 복제를 하지 않음.
                if (TargetIndex == avatarsToUpdateList.Count)
                    break;

                // The child starts at this shot's EndPosition, aims at 60% of the target's height,
                // goes one branch deeper with time reset to zero, and has the attack speed in its
                // _shotValue multiplied by 0.6.
                JProjectile pNewProjectile = new JProjectile(this);
                pNewProjectile.EndPosition = avatarsToUpdateList[TargetIndex].Position + Vector3.up * avatarsToUpdateList[TargetIndex].Avatar.AvatarHeight * 0.6f;
                pNewProjectile.StartPosition = this.EndPosition;
                pNewProjectile.MoveDirection = pNewProjectile.EndPosition - pNewProjectile.StartPosition;
                pNewProjectile.MoveDirection.Normalize();
                pNewProjectile.FireType = eActionScriptArrowFireType.Single;
                pNewProjectile.m_nNowBranch++;
                pNewProjectile._currentTime = 0f;

                // 다중 히트 시, 이동 속도 감소.
                pNewProjectile._shotValue.m_fAttackSpeed *= 0.6f;

                // The spawn is not awaited; WrapErrors receives the task, and the child joins the
                // manager's list right away.
                AwaitExtensions.WrapErrors(pNewProjectile.SpawnMissileEffect(launcherAvatar, this.FrameEventShot.BowEffectFile));

                manager.Projectiles.Add(pNewProjectile);
            }
        }

        // 사방팔방 튀는 타입.
        private void onEndShot_RandomDirection(JProjectileManager manager, JAvatar launcherAvatar)
        {
            // Sends each branch in a random direction near this shot's own path. The origin vector
            // is the child's start-to-end offset, which matches this shot's because the copy
            // constructor copied both. The three matrices are created once, and Rotation and
            // Translation rewrite them on each pass.
            Matrix4x4 PrevMatrix = Matrix4x4.identity;
            Matrix4x4 TransMatrix = Matrix4x4.identity;
            Matrix4x4 NowMatrix = Matrix4x4.identity;

            for (int i = 0; i < this.m_nBranchCount[this.m_nNowBranch]; ++i)
            {
                JProjectile pNewProjectile = new JProjectile(this);

                Vector3 OriginVector = pNewProjectile.EndPosition - pNewProjectile.StartPosition;

                Vector3 vecNewVector;
                // Random.Range with int arguments excludes the upper bound, so each component
                // falls in -100 to 99 before normalizing. An all-zero draw normalizes to the zero
                // vector.
                vecNewVector.x = UnityEngine.Random.Range(0, 32767) % 200 - 100;
                vecNewVector.y = UnityEngine.Random.Range(0, 32767) % 200 - 100;
                vecNewVector.z = UnityEngine.Random.Range(0, 32767) % 200 - 100;
                vecNewVector.Normalize();

                // The rotation axis comes from Pow of the random vector and the origin vector.
                Vector3 vecCross = vecNewVector.Pow(OriginVector);
                float fAngle;
                // A limit angle of zero keeps the angle at zero. Otherwise, for a positive limit,
                // the remainder stays below the limit in degrees, e.g. below 30 for a limit of 30.
                // It is converted to radians next.
                if (pNewProjectile.FrameEventShot.RandomDirectionLimitAngle == 0)
                    fAngle = 0.0f;
                else
                    fAngle = UnityEngine.Random.Range(0, 32767) % pNewProjectile.FrameEventShot.RandomDirectionLimitAngle;
                fAngle = fAngle * Mathf.Deg2Rad;
                Matrix4x4Extensions.Rotation(ref TransMatrix, vecCross, fAngle);
                Matrix4x4Extensions.Translation(ref PrevMatrix, OriginVector);

                // The origin translation is combined with the rotation about the axis. GetLoc then
                // reads the new direction from the result, and the end point is placed 1000 units
                // along it from this shot's EndPosition.
                NowMatrix = PrevMatrix * TransMatrix;

                vecNewVector = Matrix4x4Extensions.GetLoc(ref NowMatrix);

                Vector3 vecNewEndPos = EndPosition + vecNewVector * 1000f;
                pNewProjectile.EndPosition = vecNewEndPos;

                pNewProjectile.StartPosition = this.EndPosition;
                pNewProjectile.MoveDirection = pNewProjectile.EndPosition - pNewProjectile.StartPosition;
                pNewProjectile.MoveDirection.Normalize();
                pNewProjectile.FireType = eActionScriptArrowFireType.Single;
                pNewProjectile.m_nNowBranch++;
                pNewProjectile._currentTime = 0;

                // 다중 히트 시, 이동 속도 감소.
                pNewProjectile._shotValue.m_fAttackSpeed *= 0.6f;

                AwaitExtensions.WrapErrors(pNewProjectile.SpawnMissileEffect(launcherAvatar, this.FrameEventShot.BowEffectFile));

                manager.Projectiles.Add(pNewProjectile);
            }
        }
        
        // 특정된 랜덤 방향으로 날아가는 타입.
        private void onEndShot_Direction(JProjectileManager manager, JAvatar launcherAvatar, Vector3 vecHItNormal)
        {
            // Works like the random-direction type, but the base path is first reflected off the
            // hit surface, and the child's attack speed is not reduced.
            Matrix4x4 PrevMatrix = Matrix4x4.identity;
            Matrix4x4 TransMatrix = Matrix4x4.identity;
            Matrix4x4 NowMatrix = Matrix4x4.identity;

            for (int i = 0; i < this.m_nBranchCount[this.m_nNowBranch]; ++i)
            {
                JProjectile pNewProjectile = new JProjectile(this);

                Vector3 OriginVector = pNewProjectile.EndPosition - pNewProjectile.StartPosition;
                // Mirror reflection about the hit normal, v - 2n(v·n), assuming a unit normal.
                // Example: v (1,-1,0) with normal (0,1,0) becomes (1,1,0). For instant shots,
                // Update passes Vector3.up as the normal.
                OriginVector -= 2 * vecHItNormal * Vector3.Dot(OriginVector, vecHItNormal);

                Vector3 vecNewVector;
                vecNewVector.x = UnityEngine.Random.Range(0, 32767) % 200 - 100;
                vecNewVector.y = UnityEngine.Random.Range(0, 32767) % 200 - 100;
                vecNewVector.z = UnityEngine.Random.Range(0, 32767) % 200 - 100;
                vecNewVector.Normalize();

                Vector3 vecCross = vecNewVector.Pow(OriginVector);

                float fAngle;
                if (pNewProjectile.FrameEventShot.RandomDirectionLimitAngle == 0)
                    fAngle = 0.0f;
                else
                    fAngle = UnityEngine.Random.Range(0, 32767) % pNewProjectile.FrameEventShot.RandomDirectionLimitAngle;

                fAngle = fAngle * Mathf.Deg2Rad;

                Matrix4x4Extensions.Rotation(ref TransMatrix, vecCross, fAngle);
                Matrix4x4Extensions.Translation(ref PrevMatrix, OriginVector);

                NowMatrix = PrevMatrix * TransMatrix;

                vecNewVector = Matrix4x4Extensions.GetLoc(ref NowMatrix);

                Vector3 vecNewEndPos = EndPosition + vecNewVector * 1000f;
                pNewProjectile.EndPosition = vecNewEndPos;

                pNewProjectile.StartPosition = this.EndPosition;
                pNewProjectile.MoveDirection = pNewProjectile.EndPosition - pNewProjectile.StartPosition;
                pNewProjectile.MoveDirection.Normalize();
                pNewProjectile.FireType = eActionScriptArrowFireType.Single;
                pNewProjectile.m_nNowBranch++;
                pNewProjectile._currentTime = 0;

                AwaitExtensions.WrapErrors(pNewProjectile.SpawnMissileEffect(launcherAvatar, this.FrameEventShot.BowEffectFile));

                manager.Projectiles.Add(pNewProjectile);
            }
        }

        // 이펙트를 날리고, 기능을 하도록하는 함수.
        public async Task SpawnMissileEffect(JAvatar avatar, string strMissileEffectFilename)
        {
            // Spawns the flying effect at StartPosition facing MoveDirection and stores it in
            // _mainEffect when the async spawn finishes; Update then moves it each frame. An empty
            // or null file name spawns nothing.
            if (System.String.IsNullOrEmpty(strMissileEffectFilename))
                return;

            var effectOption = new JEffectCreateOption
            {
                OwnerPawn = avatar,
                EffectName = strMissileEffectFilename,
                Position = this.StartPosition,
                Rotation = Quaternion.LookRotation(MoveDirection),
                Scale = Vector3.one * FrameEventShot.BowEffectScale * FrameEventShot.EffectScale,
                eCommand = EFF_COMMAND.EFF_CMD_START,
                eAddType = EFF_ADD_TYPE.EFF_ADD_MOVE
            };
            _mainEffect = await JFieldEffectManager.Instance.SpawnAsync(effectOption);

            // A trail is registered only when TrailSize and TrailStep are both positive.
            if (FrameEventShot.TrailSize > 0f && FrameEventShot.TrailStep > 0)
            {
                _trailId = JFieldEffectManager.Instance.AddMissileTrail(this);
            }
        }

        /// <summary>
        /// Spawns the impact effect at EndPosition, facing the start-to-end direction. It then
        /// shakes the camera, adds an ice or fire environment element for those attack types, and
        /// plays the attack sound there. It replaces _mainEffect, which Update destroys just before
        /// calling it. An empty end effect name skips everything here.
        /// </summary>
        public async Task SpawnMissileEndEffect(JAvatar avatar)
        {
            if (String.IsNullOrEmpty(this.FrameEventShot.EndEffectFile))
                return;

            Vector3 dir = EndPosition - StartPosition;
            dir.Normalize();
            
            var effectOption = new JEffectCreateOption();
            effectOption.EffectName = FrameEventShot.EndEffectFile;
            effectOption.Position = EndPosition;
            effectOption.Rotation = Quaternion.LookRotation(dir);
            effectOption.Scale = new Vector3(1, 1, 1) * FrameEventShot.EndEffectScale * FrameEventShot.EffectScale;
            _mainEffect = await JFieldEffectManager.Instance.SpawnAsync(effectOption);

            avatar.AvatarAnimator.AddCameraShake(FrameEventShot.FrameEventCameraShake, EndPosition);

            if (FrameEventShot.AttackType == eAvatarAttackType.Ice)
            {
                JEntitySingleton<JEnviromentManager>.Instance.AddIceElement(EndPosition, FrameEventShot.AttackRadius * 6f, 30f);
            }
            else if (FrameEventShot.AttackType == eAvatarAttackType.Fire)
            {
                JEntitySingleton<JEnviromentManager>.Instance.AddFireElement(EndPosition, 8);
            }

            string strSound = "";
            // A negative AttackSound falls back to base sound 0, and a null sound name plays
            // nothing.
            if (this.FrameEventShot.AttackEffect.AttackSound >= 0)
                strSound = JGameDataInfoManager.GetBaseSound(FrameEventShot.AttackEffect.AttackSound);
            else
                strSound = JGameDataInfoManager.GetBaseSound(0);

            if (strSound != null)
                JSoundManager.Instance.PlayEffect(strSound, EndPosition);
        }

        // 고정샷을 소환하게 하도록 하는 함수.
        public async void SpawnMissileFixedEffect(JAvatar avatar, float fLifeTime)
        {
            // Attaches the background hit effect to the hit avatar for fLifeTime seconds. An empty
            // effect name spawns nothing.
            if (String.IsNullOrEmpty(this.FrameEventShot.BackgroundHitEffect))
                return;

            JAvatarRenderer pCharsacterScene = avatar.AvatarRenderer;

            var fixedShot = new C9FixedShotElement
            {
                m_pAvatarScene = pCharsacterScene,
                m_fLifeTime = fLifeTime,
            };

            var EffectInfo = new JEffectCreateOption
            {
                OwnerPawn = pCharsacterScene.Avatar,
                EffectName = FrameEventShot.BackgroundHitEffect,
                Position = EndPosition,
                Rotation = Quaternion.LookRotation(MoveDirection),
                Scale = Vector3.one * FrameEventShot.BowEffectScale * FrameEventShot.EffectScale,
                eCommand = EFF_COMMAND.EFF_CMD_START,
                eAddType = EFF_ADD_TYPE.EFF_ADD_MOVE
            };

            fixedShot.m_dwEffectId = await JEffectManager.Instance.SpawnAsync<JFieldEffect>(EffectInfo);
            fixedShot.m_dwEffectId.SetDestoryTime(fLifeTime, true);

            JFieldEffect pEffectScene =  fixedShot.m_dwEffectId as JFieldEffect;
            if(null != pEffectScene)
            {
                // For a JFieldEffect, the start offset is relative to the avatar horizontally but
                // keeps the absolute height. Example: EndPosition (5,2,3) with the avatar at
                // (4,0,1) gives InitPosition (1,2,2). The effect then tracks the avatar's
                // transform in world tracking mode.
                pEffectScene.BaseSetting.InitPosition = EffectInfo.Position - pCharsacterScene.Avatar.Position;
                pEffectScene.BaseSetting.InitPosition.y = EffectInfo.Position.y;

                pEffectScene.BaseSetting.InitRotation = EffectInfo.Rotation.eulerAngles;
                pEffectScene.AttachmentSetting.AttachmentLink = pCharsacterScene.Avatar.transform;
                pEffectScene.AttachmentSetting.TrackingMode = eAttachmentTrackingMode.WorldTracking;
            }
        }
    }
}
