/*
 * Links the nearest JAvatarLocomotion on this object or a parent to this object's Animator on the
 * first animator-move callback that finds one, then writes the fixed timestep into it on every
 * callback.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JAnimatorHelper : MonoBehaviour
    {
        private JAvatarLocomotion _avatarLocomotion;
    
        public virtual void OnAnimatorMove()
        {
            // The parent search repeats on each callback until it finds a component.
            if (null == _avatarLocomotion)
            {
                _avatarLocomotion = transform.GetComponentInParent<JAvatarLocomotion>();
                if (_avatarLocomotion != null)
                    _avatarLocomotion.m_Animator = GetComponent<Animator>();
            }

            if (_avatarLocomotion != null)
            {
                _avatarLocomotion.m_DeltaTime = Time.fixedDeltaTime;
            }
        }
    }
}
