/*
 * Root of the city game. It exposes the scene references set in its serializable Setting and
 * tracks the local and other sim users. It also builds sim user objects on demand. MakeSimUser
 * creates a named child under Setting.SimUserRoot and attaches a role-specific DcSimUser
 * component, either the player or the AI variant. It then initialises the component with the room
 * data before returning it.
 */
using System;
using System.Collections.Generic;
using Zensator;
using UnityEngine;
using UnityEngine.Networking;


namespace Zensator.Game.DreamCity
{

    // Token: 0x02000037 RID: 55
    public class DcDreamCity : DcBaseObject
    {
        /// <summary>
        /// Filled in the Unity inspector, because NSetting is serializable. Background,
        /// FieldUnitManager and SimUserRoot are read straight from it.
        /// </summary>
        public NSetting Setting = new NSetting();
        public NState State = new NState();
        protected DcNetData_DreamCity _netDreamCity;
        // Token: 0x0400015C RID: 348
        protected DcSimUser _mySimUser;

        // Token: 0x0400015D RID: 349
        protected List<DcSimUser> _simUsers = new List<DcSimUser>();

        public DcSimUser SimUser
        {
            get
            {
                return this._mySimUser;
            }
            set
            {
                this._mySimUser = value;
            }
        }
        public DcBackground Background
        {
            get
            {
                return this.Setting.Background;
            }
        }
        public DcFieldUnitManager FieldUnitManager
        {
            get
            {
                return this.Setting.FieldUnitManager;
            }
        }
        public DcNetData_DreamCity NetDreamCity
        {
            get
            {
                return this._netDreamCity;
            }
            set
            {
                this._netDreamCity = value;
            }
        }
        // Token: 0x06000182 RID: 386 RVA: 0x00002100 File Offset: 0x00000300
        public void OnEnable()
        {
            this.State.Reset();
        }
        public DcSimUser MakeSimUser(eSimUserType simUserType, bool userAI)
        {
            DcSimUser dcSimUser = null;
            // Produces objects named like "SimUser-Mayor", placed under SimUserRoot.
            GameObject gameObject = JUtil.CreateGameObject(string.Format("SimUser-{0}", simUserType), this.Setting.SimUserRoot);
            switch (simUserType)
            {
                case eSimUserType.Mayor:
                    // For each role, userAI selects the AI component type instead of the
                    // player-controlled one.
                    dcSimUser = (userAI ? gameObject.AddComponent<DcSimUserAI_Mayor>() as DcSimUser : gameObject.AddComponent<DcSimUser_Mayor>() as DcSimUser);
                    break;
                case eSimUserType.Construction:
                    dcSimUser = (userAI ? gameObject.AddComponent<DcSimUserAI_Construction>() as DcSimUser : gameObject.AddComponent<DcSimUser_Construction>() as DcSimUser);
                    break;
                case eSimUserType.FireDepartment:
                    dcSimUser = (userAI ? gameObject.AddComponent<DcSimUserAI_FireDepartment>() as DcSimUser : gameObject.AddComponent<DcSimUser_FireDepartment>() as DcSimUser);
                    break;
                case eSimUserType.Welfare:
                    dcSimUser = (userAI ? gameObject.AddComponent<DcSimUserAI_Welfare>() as DcSimUser : gameObject.AddComponent<DcSimUser_Welfare>() as DcSimUser);
                    break;
                case eSimUserType.Observer:
                    // Observer has a single component type, so userAI is ignored for it.
                    dcSimUser = (gameObject.AddComponent<DcSimUser_Observer>() as DcSimUser);
                    break;
            }
            // Only the five listed types create a component. The returned sim user is already
            // bound to this object's ServerGameRoom.
            dcSimUser.InitServerData(this.ServerGameRoom);
            return dcSimUser;
        }

        [Serializable]
        public class NSetting
        {
            public DcBackground Background;

            public DcFieldUnitManager FieldUnitManager;

            public Transform SimUserRoot;
        }

        public class NState
        {
            // Token: 0x06000186 RID: 390 RVA: 0x00003C88 File Offset: 0x00001E88
            public void Reset()
            {
            }
        }
    }

}
