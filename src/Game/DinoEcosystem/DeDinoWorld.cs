/*
 * Holds the world's serialized Setting, whose Background is exposed through a read-only property,
 * and a State object that OnEnable resets each time the component is enabled.
 */
using Cysharp.Threading.Tasks;
using System;
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
    public class DeDinoWorld : DeBaseObject
    {
        protected DeNetData_DinoWorld         _netDreamCity;

        [Serializable]
        public class NSetting
        {
            public DeBackground   Background;
        }
        /// <summary>
        /// Reads through Setting on every access, so assigning a new Setting or Setting.Background
        /// changes what this returns.
        /// </summary>
        public DeBackground      Background { get { return this.Setting.Background; } }

        public class NState
        {
            public void Reset()
            {
            }
        }

        public NSetting          Setting    = new NSetting();
        public NState            State      = new NState();

        public void OnEnable()
        {
            State.Reset();
        }
    }
}
