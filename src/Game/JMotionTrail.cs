/*
 * Spawns fading ghost copies of a target's skinned meshes at intervals while active. The manager
 * calls UpdateTrail every frame. A trail ends when its lifetime runs out, when its ghost count is
 * used up, or when the target is gone or inactive. Ghosts are pooled child objects: an inactive
 * child is reused, otherwise child 0 is cloned, up to 200 children. The trail returns to the
 * manager's pool only after spawning has stopped and no ghost is still showing.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JMotionTrail : JObject
    {
        public GameObject _target_object;
        private bool _is_active = false;
        public float _additive_value = 0.1f;
        /// <summary>
        /// The MinValue defaults are placeholders until a Start method runs; int.MinValue in
        /// _ghost_count means there is no count limit.
        /// </summary>
        public float _ghost_delay = float.MinValue;
        public int _ghost_count = int.MinValue;

        /// <summary>
        /// Number of ghosts currently enabled, kept up to date by activate_ghost and
        /// deactivate_ghost.
        /// </summary>
        private uint active_ghost_count = 0;


        private Color? _color1 = null;
        private Color? _color2 = null;
        private float? _rim_mul = null;
        private float? _rim_pow = null;

        private float _life_time;
        private float _life_timer;
        private float _delay_timer = 0;

        public override void OnDestroy()
        {
            base.OnDestroy();
            StopAllCoroutines();
            JMotionTrailManager.Instance.RemoveMotionTrail(this);
        }


        /// <summary>
        /// 잔상 실제 발생 시간, delay 마다 잔상 발생, lifetime 잔상 오브젝트 유지 시간
        /// </summary>
        public void StartTrailDelay(GameObject target_object, float ghost_time, float ghost_delay, float lifetime, Color? color1 = null, Color? color2 = null, float? rim_mul = null, float? rim_pow = null)
        {
            if (target_object == null)
            {
                Debug.Log("<color=red>타겟 스킨메쉬가 없습니다.</color>");
                StopTrail();
            }
            _is_active = true;
            _target_object = target_object;
            // Fade step for the ghost animation, which advances every 0.1 s. For ghost_time 0.5
            // this is 0.2, giving the values 0, 0.2 … 1.0, about 0.6 s in all.
            _additive_value = 0.1f / ghost_time;
            _ghost_delay = ghost_delay;
            // Delay mode has no count limit. Only the lifetime stops it (0 means unlimited), or
            // losing the target.
            _ghost_count = int.MinValue;
            _life_time = lifetime;
            _color1 = color1;
            _color2 = color2;
            _rim_mul = rim_mul;
            _rim_pow = rim_pow;

            _delay_timer = 0;
            _life_timer = 0;
        }

        /// <summary>
        /// 잔상 실제 발생 시간, count 생성 횟수, lifetime 잔상 오브젝트 유지 시간
        /// </summary>
        public void StartTrailCount(GameObject target_object, float ghost_time, int ghost_count, float lifetime, Color? color1 = null, Color? color2 = null, float? rim_mul = null, float? rim_pow = null)
        {
            if (target_object == null)
            {
                Debug.Log("<color=red>타겟 스킨메쉬가 없습니다.</color>");
                StopTrail();
            }
            if (lifetime == 0)
                lifetime = 0.01f;
            _is_active = true;
            _target_object = target_object;
            _additive_value = 0.1f / ghost_time;
            _ghost_delay = lifetime / ghost_count;
            _ghost_count = ghost_count;
            // Count mode never stops on time; the count alone ends it.
            _life_time = 0;
            _color1 = color1;
            _color2 = color2;
            _rim_mul = rim_mul;
            _rim_pow = rim_pow;

            _delay_timer = 0;
            _life_timer = 0;
        }

        public void UpdateTrail(float delta)
        {
            if (!_is_active)
                return;

            _delay_timer += delta;

            // A _life_time of 0 means no time limit. Stopping here returns, so this frame
            // spawns no ghost.
            if (_life_time != 0)
            {
                _life_timer += delta;
                if (_life_timer >= _life_time)
                {
                        StopTrail();
                        return;
                }
            }

            if (_delay_timer < _ghost_delay)
                return;
            // Subtracting instead of zeroing keeps the leftover time. Still, at most one ghost
            // spawns per call, even if several delays have passed.
            _delay_timer -= _ghost_delay;

            if (_ghost_count != int.MinValue)
            {
                _ghost_count--;
                // The ghost for this final step is still spawned below. The trail is pooled later,
                // through deactivate_ghost, when its last ghost disappears.
                if (_ghost_count == 0)
                    _is_active = false;
            }


            /* 잔상 생성하는 곳 [s] */
            bool is_making_trail = false;

            if (_target_object == null || false == _target_object.activeSelf)
            {
                StopTrail();
                return;
            }

            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.activeSelf == false)
                {
                    is_making_trail = true;
                    setting_ghost(transform.GetChild(i).gameObject);
                    break;
                }
            }

            // 잔상 생성
            if (!is_making_trail && transform.childCount < 200)
            {
                // Child 0 is the template, so the prefab needs at least one ghost child.
                GameObject trail = GameObject.Instantiate(transform.GetChild(0).gameObject);
                // The clone stays inactive until setting_ghost has filled it, because activating
                // it runs the ghost's OnEnable.
                trail.SetActive(false);
                trail.transform.parent = transform;

                setting_ghost(trail);
            }
            /* 잔상 생성하는 곳 [e] */
        }
        private void setting_ghost(GameObject ghost)
        {
            // 복사한 잔상의 위치를 타겟의 스킨메쉬로
            ghost.transform.position = _target_object.transform.position;
            ghost.transform.rotation = _target_object.transform.rotation;

            // 복사한 잔상에 타겟의 스킨메쉬 추가
            var skin_mesh_list = _target_object.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer skin_mesh in skin_mesh_list)
            {
                // Ghost renderers clear this list when disabled, so a reused ghost holds only the
                // current target's meshes.
                ghost.GetComponent<JMotionTrailGhostRenderer>()._skin_meshs.Add(skin_mesh);
            }

            ghost.GetComponent<JMotionTrailGhostRenderer>()._value_detail = _additive_value;
            ghost.GetComponent<JMotionTrailGhostRenderer>()._color1 = _color1;
            ghost.GetComponent<JMotionTrailGhostRenderer>()._color2 = _color2;
            ghost.GetComponent<JMotionTrailGhostRenderer>()._rim_mul = _rim_mul;
            ghost.GetComponent<JMotionTrailGhostRenderer>()._rim_pow = _rim_pow;
            ghost.GetComponent<JMotionTrailGhostRenderer>()._parent = this;

            // The ghost is activated last, so its OnEnable sees the fields set above.
            ghost.SetActive(true);
        }
        public void activate_ghost()
        {
            active_ghost_count++;
        }
        public void deactivate_ghost()
        {
            active_ghost_count--;
            // The trail goes back to the pool only when spawning has ended and its last ghost is
            // gone.
            if (!_is_active && active_ghost_count == 0)
                JMotionTrailManager.Instance.EndMotionTrail(this);
        }

        private void StopTrail()
        {
            _is_active = false;
            if (active_ghost_count == 0)
                JMotionTrailManager.Instance.EndMotionTrail(this);
        }
    }
}
