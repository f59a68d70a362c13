/*
 * Drives an animal through a small named-state machine built on the A* Pathfinding AI components.
 * Awake builds the Idle, Run, Die, FindFood and Eat states as closures over this controller. Each
 * state has a Begin run on entry and a Loop run every FixedUpdate with the scaled physics step,
 * and none sets End. Idle wanders and hands off to Run, Run returns to Idle on arrival or when
 * stuck, FindFood paths to food and switches to Eat within reach, and Eat bites through
 * DeAnimal.Eat. DeAnimal's FieldUpdate pushes FindFood and Die from outside through ChangeState.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using BestHTTP;
using BestHTTP.WebSocket;
using DG.Tweening;
using Pathfinding;
using static Zensator.Game.DinoEcosystem.DeAnimalController;

namespace Zensator.Game.DinoEcosystem
{
    /// <summary>
    /// Per-state data: Begin on entry, Loop each tick with the elapsed time, End on exit. It also
    /// holds a timer and three int and three float scratch slots that each state's closures use as
    /// their own counters.
    /// </summary>
    public class State
    {
        public string Name;
        public float Delay;
        public Action Begin;
        public Action<float> Loop;
        public Action End;
        public int[] IntParams = new int[3];
        public float[] FloatParams = new float[3];
        
        public State(string name)
        {
            this.Name = name;
            Init();
        }

        public State(string name, Action begin, Action<float> loop, Action end)
        {
            this.Name = name;
            this.Begin = begin;
            this.Loop = loop;
            this.End = end;
            Init();
        }
        /// <summary>
        /// Resets the timer and all scratch slots. Every Begin below calls it, so no counter
        /// carries over from an earlier visit.
        /// </summary>
        public void Init()
        {
            Delay = 0.0f;
            for (int i = 0; i < 3; ++i)
            {
                IntParams[i] = 0;
                FloatParams[i] = 0.0f;
            }
        }
    }

    public class DeAnimalController : DeAvatarController
    {
        [Serializable]
        public class NMovementSetting
        {
            public float        MovementSpeed = 7.0f;   ///< 이동 속도
            public float        Gravity = 10.0f;        ///< 중력값
        }
        [Serializable]
        public class NAISetting
        {
            /// <summary>
            /// Copied into AIPath.useAnimator during Awake.
            /// </summary>
            public bool UseAnimator = true;
        }

        public NMovementSetting MovementSetting = new NMovementSetting();
        public NAISetting AISetting = new NAISetting();

        public enum eAnimalState
        {
            None,
            Idle,
            Moving,
            Eating,
        }
         
        public enum eAICommand
        {
            None,
            Normal,
        }

        /// <summary>
        /// _astarAi handles stopping and the destination, and _aiPath supplies the arrival and
        /// repath flags.
        /// </summary>
        private IAstarAI            _astarAi;
        private AIPath              _aiPath;

        private Vector3             _destination = Vector3.zero;
        private Vector3             _prevPos;
        
        /// <summary>
        /// Null until OnEnable enters Idle, and FixedUpdate does nothing while it is null.
        /// </summary>
        private State               _currentState = null;
        private Dictionary<string, State> _states = new Dictionary<string, State>();

        /// <summary>
        /// Set by FindFood.Begin and read by Eat, whose Begin uses it unchecked, so Eat must be
        /// entered from FindFood with a live target.
        /// </summary>
        private DeFieldUnit         _targetUnit;

        public DeAnimal Animal { get { return Avatar as DeAnimal; } set { Avatar = value; } }

        public override void Awake()
        {
            base.Awake();
            _astarAi = this.GetComponent<IAstarAI>();
            _aiPath = this.GetComponent<AIPath>();
            _aiPath.useAnimator = AISetting.UseAnimator;

            // Falls back to an Animator on this object when base.Awake left none.
            if (null == _animator)
                _animator = this.GetComponent<Animator>();

            _states.Clear();
            
            // State Addition
            {
                {
                    State idle = new State("Idle");
                    idle.Begin = () => 
                    {
                        idle.Init();
                        _astarAi.isStopped = false;
                        _animator.CrossFade("Movement", 0.0f);
                        // Waits 3 to 5 seconds before wandering; Init has already cleared the
                        // destination-picked flag in IntParams[0].
                        idle.FloatParams[0] = UnityEngine.Random.Range(3.0f, 5.0f);
                    };
                    idle.Loop = (float deltaTime) => 
                    { 
                        idle.Delay += deltaTime;
                        if (idle.FloatParams[0] <= idle.Delay)
                        {
                            // Picks only one destination per visit: a random XZ direction scaled
                            // by 0.2 to 1.0 times MoveSearchRange, which is 1 to 5 with the
                            // default of 5.
                            if (0 == idle.IntParams[0])
                            {
                                Vector3 dir = JUtil.RandomVectorXZ(10.0f, 10.0f, true);
                                setDestination(this.transform.position + dir * (JUtil.RandomRange(0.2f, 1.0f) * Animal.MoveSearchRange));
                                idle.IntParams[0] = 1;
                            }

                            Vector3 pos = this.transform.position;

                            // Switches to Run once the path component flags a path recalculation.
                            if (_aiPath.shouldRecalculatePath)
                            {
                                ChangeState("Run");
                            }
                        }
                    };

                    _states.Add(idle.Name, idle);
                }
                {
                    State run = new State("Run");
                    run.Begin = () => 
                    { 
                        run.Init();
                        _astarAi.isStopped = false;
                        // Seeds the previous position so the first tick does not record a jump.
                        _prevPos = this.transform.position;
                    };
                    run.Loop = (float deltaTime) => 
                    {
                        // FloatParams[1] sums the squared step lengths and FloatParams[0] times a
                        // 3-second window.
                        Vector3 pos = this.transform.position;
                        float dist = (pos - _prevPos).sqrMagnitude;
                        _prevPos = pos;
                        run.FloatParams[1] += dist;
                        // Arrival ends the run at once.
                        if (_aiPath.reachedDestination)
                        {
                            ChangeState("Idle");
                            return;
                        }

                        run.FloatParams[0] += deltaTime;
                        // Every 3 seconds, if the summed squared steps stay under 0.0001, the
                        // animal counts as stuck and returns to Idle to pick a new spot. For
                        // example, 150 steps of 0.0005 sum to 0.0000375 and count as stuck, while
                        // steps of 0.001 sum to 0.00015 and do not.
                        if (3.0f < run.FloatParams[0])
                        {
                            run.FloatParams[0] = 0;
                            if (run.FloatParams[1] < 0.0001f)
                                ChangeState("Idle");
                            run.FloatParams[1] = 0;
                        }
                    };

                    _states.Add(run.Name, run);
                }
                {
                    State die = new State("Die");
                    die.Begin = () => {
                        die.Init();
                        _animator.CrossFade("Die", 0.0f);
                        _astarAi.isStopped = true;
                        // Opacity starts at 1 and Loop fades it.
                        die.FloatParams[0] = 1.0f;

                        // Calls DeAnimal.SetDead, which asks for Die again; the request is ignored
                        // because _currentState is set before Begin runs.
                        Avatar.SetDead();

                        if (null != Animal.HudInfo && false == Animal.HudInfo.IsHide)
                            Animal.HudInfo.SetHide(false, true);
                    };
                    die.Loop = (float deltaTime) => {
                        // Fading starts only after the Die animation ends and runs at 0.75 per
                        // second, so Live turns false about 1.33 seconds later.
                        if (IsAnimEnd() == true)
                        {
                            die.FloatParams[0] -= deltaTime * 0.75f;
                            if (die.FloatParams[0] <= 0.0f)
                            {
                                // With Live false, DeAnimal.FieldUpdate returns false.
                                Animal.Live = false;
                            }
                            else
                            {
                                Avatar.SkinnedMeshMaterial.SetFloat("_Opacity", die.FloatParams[0]);
                            }
                        }
                    };
                    
                    _states.Add(die.Name, die);
                }
                {
                    State findFood = new State("FindFood");
                    findFood.Begin = () => 
                    {
                        _astarAi.isStopped = false;
                        _animator.CrossFade("Movement", 0.0f);
                        findFood.Init();
                        // Leaves for Idle at once when the gauge is above 55. A Begin can hand off
                        // like this because changeState assigns _currentState before invoking
                        // Begin.
                        if (false == Animal.IsHungry)
                        {
                            ChangeState("Idle");
                            return;
                        }
                        // The range is passed squared, so a SearchRange of 15 becomes 225.
                        _targetUnit = DeGameObjectManager.Instance.FindInTargetRange(Animal, Mathf.Pow(Animal.SearchRange, 2.0f));
                        if (null == _targetUnit)
                        {
                            ChangeState("Idle");
                            return;
                        }
                        // The path targets the food's position at entry and is not refreshed while
                        // hunting.
                        setDestination(_targetUnit.Position);
                    };
                    findFood.Loop = (float deltaTime) => 
                    {
                        // Gives up when the target is gone or no longer live.
                        if (null == _targetUnit || false == _targetUnit.Live)
                        {
                            ChangeState("Idle");
                            return;
                        }
                        // Reach is tested on the XZ plane as the two collider radii plus 30% of
                        // this animal's radius; for example, radii 0.5 and 1.0 give 1.8.
                        Vector3 diff = _targetUnit.Position - Animal.Position;
                        diff.y = 0.0f;
                        float distance = diff.magnitude;
                        float eatDist = (_targetUnit.ColliderRadius) + Animal.ColliderRadius;
                        float distMargin = Animal.ColliderRadius * 0.3f;

                        if (distance <= eatDist + distMargin)
                        {
                            ChangeState("Eat");
                        }
                    };

                    _states.Add(findFood.Name, findFood);
                }
                {
                    State eat = new State("Eat");
                    eat.Begin = () =>
                    {
                        eat.Init();
                        // Halts the agent and resets the destination to the current spot, so a
                        // later isStopped = false, as in Idle.Begin, leaves it standing until a
                        // new destination is set.
                        _astarAi.isStopped = true;
                        setDestination(Animal.Position);
                        // Turns to face the target horizontally.
                        Vector3 diff = _targetUnit.Position - Animal.Position;
                        diff.y = 0.0f;
                        this.transform.rotation = Quaternion.LookRotation(diff.normalized);
                        _animator.CrossFade("Eat", 0.0f);
                    };
                    eat.Loop = (float deltaTime) =>
                    {
                        // Eating lasts one Eat animation, after which the animal goes to Idle even
                        // if it is still hungry; FieldUpdate's cooldown can send it back to
                        // FindFood.
                        if (true == IsAnimEnd())
                        {
                            ChangeState("Idle");
                            return;
                        }

                        // Once the gauge rises above 55, biting stops but the animation keeps
                        // playing to its end.
                        if (true == Animal.IsHungry)
                        {
                            if (null != _targetUnit && true == _targetUnit.Live)
                            {
                                Vector3 diff = _targetUnit.Position - Animal.Position;
                                // This distance includes height, unlike FindFood's; y is zeroed
                                // only afterwards, for facing.
                                float distance = diff.magnitude;
                                float eatDist = (_targetUnit.ColliderRadius) + Animal.ColliderRadius;
                                float distMargin = Animal.ColliderRadius * 0.3f;
                                // The target has moved out of reach, so chase it again.
                                if (eatDist + distMargin < distance)
                                {
                                    ChangeState("FindFood");
                                    return;
                                }
                                diff.y = 0.0f;
                                this.transform.rotation = Quaternion.LookRotation(diff.normalized);
                                eat.FloatParams[0] += deltaTime;
                                // One bite for every 0.13 seconds of accumulated time.
                                if (0.13f < eat.FloatParams[0])
                                {
                                    eat.FloatParams[0] = 0;
                                    Animal.Eat(_targetUnit);
                                }
                            }
                        }
                    };

                    _states.Add(eat.Name, eat);
                }
            }
        }
        public void OnEnable()
        {
            // Every enable restarts in Idle. Unity runs Awake before OnEnable, so the states
            // already exist here.
            ChangeState("Idle");
        }

        public void OnDisable()
        {
        }

        /// <summary>
        /// Stores the target at the animal's current height so the path request stays level.
        /// Without an A* agent, only the stored value changes.
        /// </summary>
        private void setDestination(Vector3 destination)
        {
            _destination = destination;
            if (_astarAi != null)
            {
               _destination.y = this.transform.position.y;
               _astarAi.destination = _destination;
            }
        }

        public virtual void FixedUpdate()
        {
            // Ticks use the physics step scaled by DeRoot.TimeScale, so the states speed up or
            // slow down with it.
            if (null != _currentState)
                _currentState.Loop(Time.fixedDeltaTime * DeRoot.TimeScale);
        }

        /// <summary>
        /// Returns false only for an unknown name; asking for the current state returns true but
        /// changes nothing.
        /// </summary>
        public bool ChangeState(string stateName)
        {
            State state = null;
            if (_states.TryGetValue(stateName, out state))
            {
                changeState(state);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Assigns _currentState before calling Begin, so a Begin that calls ChangeState ends in
        /// the new state, and a re-entrant request for the same state is dropped.
        /// </summary>
        private bool changeState(State state)
        {
            if (state == _currentState) return false;

            if (null != _currentState)
                _currentState.End?.Invoke();

            _currentState = state;
            _currentState.Begin?.Invoke();

            return true;
        }
    }
}
