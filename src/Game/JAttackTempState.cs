/*
 * A plain data holder with no behaviour of its own. Other code fills its public fields and reads
 * them back. The first group describes the attacker, its attack frame event, attack type and
 * collision detection. The second group records the target and how it must react.
 */
namespace Zensator.Game
{
    /// <summary>
    /// StartAttack, ins2ins(StartDamage 호출) 공격 후 처리를 기억하는 클래스
    /// </summary>
    public class JAttackTempState
    {
        public JAvatarActionScriptController Attacker;
        public JActionFrameEventAttackNormal FrameEventAttack;
        public eAvatarAttackType ActionAttackType;
        public eAttackCollisionDetectType CollisionDetectType;
        
        public JAvatarActionScriptController Target;
        public bool NeedEventFrameProcessAttack;
        public bool NeedTargetActionUpdate;
        public eAvatarBodyState TargetActionSituation;
        public eAvatarAttackType TargetActionAttackType;
        public eAvatarDamageDirection TargetDamageDirection;
        public bool DefenceSucceed;
        public bool GuardCrashDamage;
    }
}
