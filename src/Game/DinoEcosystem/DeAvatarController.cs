/*
 * Drives a dinosaur avatar's animation on top of the CMF Controller base. Awake finds the child
 * Animator, the Mover and the DeAvatar, and subscribes to the global time-scale event so that
 * animation speed follows game speed. The controller overrides report no motion of their own.
 */
namespace Zensator.Game.DinoEcosystem
{
    using CMF;
    using UnityEngine;

    public class DeAvatarController : Controller
    {
        public virtual DeAvatar Avatar { get; set; }
        public virtual Animator Animator => _animator;

        protected Mover _mover;
        protected CeilingDetector _ceilingDetector;
        protected Animator _animator;

        #region  Function ==>
        public virtual void Awake()
        {
            _animator = GetComponentInChildren<Animator>();
            _mover = GetComponent<Mover>();
            Avatar = GetComponent<DeAvatar>();

            // Paired with the unregister in OnDestroy. A time scale of 2 plays animations twice as
            // fast, and 0 freezes them.
            JEventHandler.RegisterEvent<float>("OnChangeTimeScale", OnChangeTimeScale);
        }
        public virtual void OnDestroy()
        {
            JEventHandler.UnregisterEvent<float>("OnChangeTimeScale", OnChangeTimeScale);
        }

        public void OnChangeTimeScale(float timeScale)
        {
            if (null != _animator)
            {
                _animator.speed = timeScale;
            }
        }

        #region Animator
        public bool IsAnimEnd()
        {
            AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
            // normalizedTime counts loops on layer 0, so a value of 1.2 means the current state
            // has passed its first full play.
            return ((1f < stateInfo.normalizedTime) ? true : false);
        }
        #endregion

        #region Controller
        public override Vector3 GetVelocity()
        {
            return Vector3.zero;
        }
        public override Vector3 GetMovementVelocity()
        {
            return Vector3.zero;
        }
        public override bool IsGrounded()
        {
            return false;
        }
        #endregion
        #endregion // <== Function
    }
}
