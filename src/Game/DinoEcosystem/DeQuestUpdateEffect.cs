using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
    /// <summary>
    /// Particle that curls away and then homes on TargetPosition, ending on arrival or after three
    /// seconds.
    /// </summary>
    public class DeQuestUpdateEffect : JEffect
    {
        private Vector3 _moveDir;
        private bool _leftTurn;
        private float _length = 5f;

        private float _theta;

        private float _startSpeed = 0;
        private float _speed = 0;

        public override bool OnInitialized()
        {
            // x is 0 to 1 and y -1 to 1, so the start direction always points right; upward starts
            // turn left.
            _moveDir = new Vector3(UnityEngine.Random.Range(0.0f, 1.0f), (UnityEngine.Random.Range(0.0f, 1.0f) - 0.5f) * 2.0f);
            _moveDir.Normalize();

            _leftTurn = (0 <= _moveDir.y);

            // Play time starts at 1 and grows to the 3-second limit, so the effect lives at most
            // about two seconds.
            _playTime = 1f;

            _startSpeed = UnityEngine.Random.Range(2f, 5f);

            _theta = UnityEngine.Random.Range(2f, 5f);

            return true;
        }

        public override void FixedUpdate()
        {
            if (!_pause)
            {
                float dt = Time.fixedDeltaTime;
                _playTime += dt;

                Vector3 dir = (TargetPosition - transform.position).normalized;

                float dot = Vector3.Dot(_moveDir, dir);
                // Once heading within about 25 degrees of the target it locks on and accelerates
                // quadratically; otherwise it keeps turning by theta degrees each step.
                if (0.9f < dot)
                {
                    _moveDir = dir;

                    _speed = _startSpeed * _playTime + 5f * _playTime * _playTime;
                }
                else
                {
                    _moveDir = _moveDir.RotateZ(_leftTurn ? _theta : -_theta);

                    _speed = _startSpeed + _playTime;
                }
                transform.position += _speed * dt * _moveDir;

                // Squared distance under 0.1, about 0.32 units, counts as arrival.
                if ((TargetPosition - transform.position).sqrMagnitude < 0.1f || _playTime > 3f)
                {
                    Destroy();
                }
            }
        }
        public override void SetParent(Transform parent)
        {
            gameObject.transform.SetParent(parent, false);
        }
    }
}
