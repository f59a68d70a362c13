using UnityEngine;
using System.Collections.Generic;

namespace Zensator.Game
{
    [JNonSerialized]
    public class JAvatarPlayerController : JAvatarController
    {
        /// <summary>
        /// Axis names are read from Unity's input manager, so they must match the axes defined
        /// there.
        /// </summary>
        [SerializeField]
        protected string m_HorizontalInputName = "Horizontal";                                  // The name given to the Horizontal input.
        [SerializeField]
        protected string m_ForwardInputName = "Vertical";                                       // The name given to the Forward input.
        
        /// <summary>
        /// The input source and active event list are held here; m_InputEnabled starts false, so
        /// input is off until it is set.
        /// </summary>
        private JPlayerInput m_PlayerInput;
        private List<ActiveInputEvent> m_ActiveInputList;

        private bool m_InputEnabled = false;
        /// <summary>
        /// Axis values are cached per frame so movement code reads one consistent value.
        /// </summary>
        protected float m_HorizontalMovement;                               // The current value of the movement on the horizontal axis.
        protected float m_ForwardMovement;                                  // The current value of the movement on the forward axis.

        public string HorizontalInputName
        {
            get => m_HorizontalInputName;
            set => m_HorizontalInputName = value;
        }

        public string ForwardInputName
        {
            get => m_ForwardInputName;
            set => m_ForwardInputName = value;
        }

        public override void Awake()
        {
            base.Awake();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
