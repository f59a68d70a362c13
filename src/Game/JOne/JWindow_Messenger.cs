/*
 * Builds rich-text chat strings: the sender name in bold and the message, each wrapped in a color
 * tag chosen from the user type and then the chat type.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
	public class JWindow_Messenger : JWindow_base
	{
		public static JWindow_Messenger Instance;

		#region UI 처리
		
		public static void MakeUIText(JNetData_Chat net_talk, out string talk_user_name, out string talk_msg)
		{
			// 채팅 닉네임 클릭
			string user_name_click_string = "";
			string user_name_color = toColor(50, 226, 179);         // 닉네임 color
			string msg_color = toColor(255, 255, 255);              // 메시지 color

			if (net_talk.ChatUserType == eChatUserType.Admin)
			{
				msg_color = user_name_color = toColor(255, 255, 0);
			}
			else if (net_talk.ChatUserType == eChatUserType.System)
			{
				msg_color = user_name_color = toColor(151, 30, 233);
			}

			// 공지색깔
			if (net_talk.ChatType == (int)eChatType.ChatType_GUILD)
			{
				// Chat type is checked after user type and overrides only msg_color. So an admin
				// guild message keeps the (255,255,0) name but gets the (40,255,0) message.
				msg_color = toColor(40, 255, 0);
			}
			// 길드 공지
			else if (net_talk.ChatType ==  (int)eChatType.ChatType_NOTICE)
			{
				msg_color = toColor(255, 0, 195);
			}

			talk_user_name = "<b>" + user_name_color + net_talk.Name + "</color></b>" + user_name_click_string;
			talk_msg = msg_color + net_talk.ChatMessage + "</color>";
		}

		private static string toColor(int r, int g, int b)
		{
			// Each channel prints as two lowercase hex digits, so (255,0,195) gives
			// <color=#ff00c3>. Values must stay within 0 to 255 to keep two digits.
			return string.Format("<color=#{0}{1}{2}>", r.ToString("x2"), g.ToString("x2"), b.ToString("x2"));
		}
		#endregion
	}
}
