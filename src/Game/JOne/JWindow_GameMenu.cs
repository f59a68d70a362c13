/*
 * Game menu window that declares the menu groups and their child entries as enums, along with
 * inspector references for the quick and search area, the main and child menu lists, the list item
 * prefabs and the headline and lower mode objects. The values in every enum run consecutively from
 * zero, and each ends in a Max member equal to its entry count, so Max can size arrays and bound
 * loops. Awake defers entirely to the base window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
    public class JWindow_GameMenu : JWindow_base
    {
        /// <summary>
        /// Adventure children: seven entries, so Max is 7.
        /// </summary>
        public enum eChildMenu_Adventure
        {
            BlackSpirit = 0,
            AdventureJournalBookshelf = 1,
            WorldMap = 2,
            DropItem = 3,
            HeaderNotification = 4,
            Request = 5,
            BreakInTheDark = 6,
            Max = 7
        }

        /// <summary>
        /// Support center children, eight entries; Max is 8.
        /// </summary>
        public enum eChildMenu_AdventurerSupportCenter
        {
            Update = 0,
            Event = 1,
            KnownIssues = 2,
            BlackDesertInstitute = 3,
            Declaration = 4,
            ItemRecovery = 5,
            Indivisual_Inquiry = 6,
            CouponRedemption = 7,
            Max = 8
        }

        /// <summary>
        /// Character menu children, eight entries.
        /// </summary>
        public enum eChildMenu_Characters
        {
            MyInfo = 0,
            Technology = 1,
            Inventory = 2,
            Knowledge = 3,
            Beauty = 4,
            Dyeing = 5,
            DyeMix = 6,
            Escape = 7,
            Max = 8
        }

        /// <summary>
        /// Community children, twelve entries, the largest of the child lists.
        /// </summary>
        public enum eChildMenu_Community
        {
            Guild = 0,
            Friend = 1,
            FindParty = 2,
            SocialAction = 3,
            BeautyAlbum = 4,
            KeywordBlock = 5,
            BlackDesertTV = 6,
            OfficialWebsite = 7,
            PhotoGallery = 8,
            EunakAlbum = 9,
            DialogGroup = 10,
            AdventurerNote = 11,
            Max = 12
        }

        public enum eChildMenu_Convenience
        {
            FindNPC = 0,
            Notepad = 1,
            Pet = 2,
            Fairy = 3,
            Maid_ButlerList = 4,
            Campsite = 5,
            Max = 6
        }

        /// <summary>
        /// Game information children; the rank entries sit next to one another, from 3 to 7.
        /// </summary>
        public enum eChildMenu_GameInformation
        {
            Help = 0,
            ProductionNote = 1,
            Shortcut = 2,
            FieldRanking = 3,
            GuildRank = 4,
            TargetRank = 5,
            BattlegroundHeroRank = 6,
            BloodAltarRank = 7,
            Copyright = 8,
            Max = 9
        }

        public enum eChildMenu_Life
        {
            FishBook = 0,
            TradeInformation = 1,
            Processing = 2,
            WorkerList = 3,
            Residence = 4,
            Garden = 5,
            AlchemyStone = 6,
            CrewManagement = 7,
            Barter = 8,
            Max = 9
        }

        public enum eChildMenu_Reward
        {
            Achievements = 0,
            BlackSpiritGiftBox = 1,
            ConnetRewards = 2,
            BlackSpiritAdventures = 3,
            Max = 4
        }

        public enum eChildMenu_Settings
        {
            GameSettings = 0,
            UiEditing = 1,
            EasyShortcutKey = 2,
            SettingsStorage = 3,
            ConnectionTermination = 4,
            MoveServer = 5,
            Max = 6
        }

        public enum eChildMenu_Shop
        {
            PearlShop = 0,
            IntegratedExchange = 1,
            Max = 2
        }

        public enum eChildMenu_War
        {
            RedBattlefield = 0,
            FreeDuel = 1,
            IndividualBattle = 2,
            SavageCrack = 3,
            ArshaSpear = 4,
            PreOccupationStatus = 5,
            BloodAltar = 6,
            Max = 7
        }

        /// <summary>
        /// Two lower-area modes, matching the length of DownPartModeObject.
        /// </summary>
        public enum eDownMenuMode
        {
            Normal = 0,
            Search = 1,
            Max = 2
        }

        /// <summary>
        /// Top-level menu groups. Every group except RecentlyUsedMenu has its own eChildMenu_ enum
        /// listing its children.
        /// </summary>
        public enum eGameMenuContent
        {
            RecentlyUsedMenu = 0,
            GameInformation = 1,
            Characters = 2,
            Reward = 3,
            Shop = 4,
            Adventure = 5,
            Life = 6,
            War = 7,
            Convenience = 8,
            Community = 9,
            Settings = 10,
            AdventurerSupportCenter = 11,
            Max = 12
        }

        /// <summary>
        /// Two headline modes, matching the two entries of HeadLineModeObject.
        /// </summary>
        public enum eHeadLineMode
        {
            NormalMode = 0,
            SetMode = 1,
            Max = 2
        }

        /// <summary>
        /// Three normal-mode headline objects, matching the length of HeadLine_NormalModeObject.
        /// </summary>
        public enum eHeadLineNormalModeObject
        {
            QuickMenuSetting = 0,
            OpenPosition = 1,
            DisgnChange = 2,
            Max = 3
        }

        public static JWindow_GameMenu Instance;

        /// <summary>
        /// Header attributes only group the fields below them under labels in the inspector; they
        /// have no effect at run time.
        /// </summary>
        [Header("Quick & Search Part")]
        public GameObject QuickMenuIconList_Root;

        public GameObject SelectQuickMenuName;

        public GameObject SearchField;

        /// <summary>
        /// Hidden in the inspector, so it cannot be assigned there.
        /// </summary>
        [HideInInspector]
        public GameObject SelectQuickMenu;

        public GameObject MenuList_Root;

        public GameObject ChildMenuList_Root;

        public GameObject SearchListRoot;

        [HideInInspector]
        public GameObject SelectMainMenu;

        [Header("List Item Part")]
        public GameObject ListItem_ChildMenu;

        public GameObject ListItem_SearchMode;

        [Header("HeadLine Part")]
        public GameObject[] HeadLineModeObject = new GameObject[2];

        /// <summary>
        /// Literal length 3, equal to eHeadLineNormalModeObject.Max.
        /// </summary>
        public GameObject[] HeadLine_NormalModeObject = new GameObject[3];

        [Header("MainMenu Part")]
        public GameObject[] DownPartModeObject = new GameObject[2];

        public override void Awake()
        {
            base.Awake();
        }

        public void Add_ChildList()
        {
        }

        public void Add_SearchList()
        {
        }
    }
}
