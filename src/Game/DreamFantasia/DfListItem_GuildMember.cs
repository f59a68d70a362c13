/*
 * Shows one guild member's name in a list row and exposes the bound record through NetData; the
 * profile, message and managing handlers only log.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityObject = UnityEngine.Object;


namespace Zensator.Game.DreamFantasia
{
    public class DfListItem_GuildMember : JListItem_base
    {
        public Text             MemberName;

        private JNetData_GuildMember _netdata;

        /// <summary>
        /// Gives read-only access to the record passed to Initialize; it is null until Initialize
        /// runs.
        /// </summary>
        public JNetData_GuildMember NetData => _netdata;

        public void Initialize(JNetData_GuildMember netdata)
        {
            _netdata = netdata;
            MemberName.text = netdata.UserName;
        }
        public void OnClick_Profile()
        {
            Debug.Log("OnClick_Profile");
        }
        public void OnClick_Message()
        {
            Debug.Log("OnClick_Message");
        }
        public void OnClick_Managing()
        {
            Debug.Log("OnClick_Managing");
        }
    }
}
