/*
 * Shows one guild member by name and keeps the member record reachable through NetData. The
 * profile, message and managing clicks only write a log line.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Zensator.Game.DinoAdventure
{
    /// 길드원 리스트이템
    public class DaListItem_GuildMember : JListItem_base
    {
        public Text                 MemberName;

        private JNetData_GuildMember _netdata;


        /// <summary>
        /// Read-only access to the record passed to Initialize; it is null until Initialize runs.
        /// </summary>
        public JNetData_GuildMember NetData => _netdata;


        public void                 Initialize(JNetData_GuildMember netdata)
        {
            _netdata        = netdata;
            MemberName.text = netdata.UserName;
        }



        /// 클릭
        public void                 OnClick_Profile()
        {
            Debug.Log("OnClick_Profile");
        }

        public void                 OnClick_Message()
        {
            Debug.Log("OnClick_Message");
        }

        public void                 OnClick_Managing()
        {
            Debug.Log("OnClick_Managing");
        }

    }
}
