/*
 * Guild detail panel that holds only inspector references and has no methods. It references a
 * member list root with its entry prefab, text labels and a slider for guild stats, and the guild
 * action buttons.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
	public class JWindow_GuildList : JWindow_base
	{
		public Transform	_detail_guild_member_root;
		public GameObject	_prefab_guild_member;

		public Text		_detail_guild_name;
		public Text		_detail_guild_level;
		public Text		_detail_guild_point;
		public Text		_detail_accum_guild_point;
		public Slider	_detail_guild_point_slider;
		public Text		_detail_guild_member_count;
		public Text		_detail_guild_message;

		public GameObject	_button_guild_join;
		public GameObject	_button_guild_dungeon;
		public GameObject	_button_guild_skill;
		public GameObject	_button_guild_member_list;
		public GameObject	_button_guild_dropOut;
		public GameObject	_button_guild_contribute;
	}
}
