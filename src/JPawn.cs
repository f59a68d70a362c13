/*
 * Represents a pawn entity that belongs to at most one game scene and keeps its state and
 * controllers as components on the same GameObject. HP, speeds and loading state read and write an
 * IPawnState component, which is added as JPawnState on first use if none exists. EnterScene and
 * ExitScene keep the scene's pawn list and the enter/exit events in step, and destroying the pawn
 * exits its scene. Controllers are created on demand: the first becomes the main PawnController,
 * and further types are kept in a dictionary keyed by type.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Zensator
{
        public class JPawn : JEntity
        {
                protected JGameScene _currentScene;
                /// <summary>
                /// The main controller. It is either the first one created by GetOrAddController or
                /// the one found by the PawnController getter.
                /// </summary>
                protected JPawnController _pawnController;
                /// <summary>
                /// Extra controllers, one per requested type. They are created lazily, and only
                /// once a main controller exists.
                /// </summary>
                protected Dictionary<Type, JPawnController> _pawnControllers;

                public virtual JGameScene CurrentScene { get { return _currentScene; } set { _currentScene = value; } }
                /// <summary>
                /// PawnAnimator may be null, while AttachmentController is added if it is missing.
                /// </summary>
                public virtual JPawnAnimator PawnAnimator { get { return this.GetEntityComponent<JPawnAnimator>(); } }
                public virtual JPawnAttachmentController AttachmentController { get { return this.GetOrAddEntityComponent<JPawnAttachmentController>(); } }

                public virtual JPawnController PawnController
                {
                        get
                        {
                                // Falls back to GetComponent and caches the result. A null result
                                // is looked up again on the next access.
                                if (null == _pawnController)
                                        _pawnController = gameObject.GetComponent<JPawnController>();

                                return _pawnController;
                        }
                        set { _pawnController = value; }
                }

                public virtual eLoadingState LoadingState
                {
                        get { return PawnState.LoadingState; }
                        set { PawnState.LoadingState = value; }
                }

                public virtual IPawnState PawnState
                {
                        get
                        {
                                // The lookup runs on every access. A JPawnState is added only when
                                // no IPawnState component exists, so an implementation already on
                                // the object is used instead.
                                var pawnState = gameObject.GetComponent<IPawnState>();
                                if (pawnState == null)
                                {
                                        pawnState = gameObject.AddComponent<JPawnState>();
                                }
                                return pawnState;
                        }
                }

                public virtual float HP { get { return PawnState.HP; } set { PawnState.HP = value; } }
                public virtual float MaxHP { get { return PawnState.MaxHP; } set { PawnState.MaxHP = value; } }
                public virtual bool IsLive { get { return PawnState.IsLive; } }
                public virtual float MoveSpeed { get { return PawnState.MoveSpeed; } set { PawnState.MoveSpeed = value; } }
                public virtual float RotSpeed { get { return PawnState.RotSpeed; } set { PawnState.RotSpeed = value; } }

                public override void Awake()
                {
                        base.Awake();
                        // Assigned after base.Awake, so this value is the one left in place.
                        SerializeCreateMethod = eSerializeCreateMethod.ActorAsset;
                }

                public override void OnDestroy()
                {
                        // Returns early when the pawn is already destroyed, so the scene is exited
                        // only once.
                        if (_destroyed) return;

                        ExitScene();
                        base.OnDestroy();
                }

                public virtual void EnterScene(JGameScene scene)
                {
                        // Entering while already in a scene first leaves that scene, which raises
                        // its exit event. Passing null just leaves the current scene.
                        if (_currentScene != null)
                        {
                                ExitScene();
                        }

                        _currentScene = scene;
                        // The pawn is added to the scene before the enter event fires, so handlers
                        // already find it in the scene.
                        if (_currentScene != null)
                        {
                                _currentScene.AddPawn(this);
                                JEventHandler.ExecuteEvent(JEvents.OnScene_PawnEnter, scene, this);
                        }
                }

                public virtual void ExitScene()
                {
                        if (null == _currentScene)
                                return;

                        // The scene is kept in a local because the field is cleared before the
                        // exit event, which still needs to name the scene.
                        var scene = _currentScene;
                        _currentScene.RemovePawn(this);
                        _currentScene = null;
                        JEventHandler.ExecuteEvent(JEvents.OnScene_PawnExit, scene, this);
                }

                public T GetOrAddController<T>() where T : JPawnController
                {
                        // With no main controller yet, a T is added and becomes the main
                        // controller, linked to this pawn.
                        if (null == _pawnController)
                        {
                                _pawnController = gameObject.AddComponent<T>();
                                _pawnController.Pawn = this;
                                return _pawnController as T;
                        }

                        // A request matching the main controller's type returns the main
                        // controller. Other types go to the dictionary, where each is added only
                        // once.
                        if (_pawnController.IsSameType<T>())
                        {
                                return _pawnController as T;
                        }
                        else
                        {
                                if (null == _pawnControllers)
                                        _pawnControllers = new Dictionary<Type, JPawnController>();

                                Type type = typeof(T);
                                if (!_pawnControllers.ContainsKey(type))
                                {
                                        _pawnControllers[type] = gameObject.AddComponent<T>();
                                        _pawnControllers[type].Pawn = this;
                                }

                                return _pawnControllers[type] as T;
                        }
                }

                public T GetController<T>() where T : JPawnController
                {
                        // Never creates anything. Returns null when T has not been added.
                        if (null == _pawnController)
                        {
                                return null;
                        }

                        if (_pawnController.IsSameType<T>())
                        {
                                return _pawnController as T;
                        }
                        else
                        {
                                Type type = typeof(T);
                                if (null != _pawnControllers && _pawnControllers.ContainsKey(type))
                                {
                                        return _pawnControllers[type] as T;
                                }
                        }
                        return null;
                }
        }
}
