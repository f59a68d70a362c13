/*
 * Main HUD window of the dino world that shows the user's level and experience, the three resource
 * counters, the active quest list and collapsible side tabs, and opens or toggles the other
 * windows. OnEnable loads resource data, fills every widget through RefreshData with the font
 * effect turned off, and then subscribes to level, resource and quest events; OnDisable saves the
 * data and removes those subscriptions. Resource changes are compared with PrevResourceValues to
 * show the difference as a floating text effect. Quest completion adds experience and levels the
 * user up in place before the level display is redrawn.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem
{
    public class DeWindow_DinoWorld : JWindow_base
    {
        [Serializable]
        public class NSetting
        {
            public RectTransform        LeftTab;
            public RectTransform        RightTab;
            public GameObject[]         LeftTabArrows   = new GameObject[2];
            public GameObject[]         RightTabArrows  = new GameObject[2];

            public Transform            QuestRootTM;
            public GameObject           QuestWarning;

            public Text[]               ResourceTexts   = new Text[3];
            /// <summary>
            /// Last value shown for each resource, indexed by eResourceType; OnChangeResource
            /// compares against it to get the delta that the font effect displays.
            /// </summary>
            public float[]              PrevResourceValues = new float[3];

            public GameObject           Rain;
            public GameObject           Snow;
            public GameObject[]         WeatherGOs      = new GameObject[3];
            public Text                 WeatherDescText;
        }

        [Serializable]
        public class NLevelInfo
        {
            public Text     NickNameText;
            public Text     ExpText;
            public Image    ExpImage;
        }

        public NSetting         Setting = new NSetting();
        public NLevelInfo       UserInfo = new NLevelInfo();
        public DeQuickSlot[]    QuickSlots = new DeQuickSlot[4];

        /// <summary>
        /// Anchored positions captured in Awake, used as the collapsed positions that tabs slide
        /// back to.
        /// </summary>
        private Vector2         _leftOpenButtonStartPos;
        private Vector2         _rightOpenButtonStartPos;

        public bool             UseFontEffect { get; set; }

        public override void Awake()
        {
            base.Awake();

            _leftOpenButtonStartPos   = this.Setting.LeftTab.anchoredPosition;
            _rightOpenButtonStartPos  = this.Setting.RightTab.anchoredPosition;
        }

        public void OnEnable()
        {            
            this.Setting.Rain.SetActive( false );
            this.Setting.Snow.SetActive( false );

            // The font effect is off while RefreshData fills the counters, so opening the window
            // does not spawn floating numbers for the initial values.
            this.UseFontEffect = false;
            DeResourceManager.Instance.ReadDatas();

            this.RefreshData();
            this.UseFontEffect = true;

            JEventHandler.RegisterEvent( "OnChangeLevelInfo", this.OnChangeLevelInfo );
            JEventHandler.RegisterEvent<eResourceType, float>( "OnChangeResource", this.OnChangeResource );
            JEventHandler.RegisterEvent<int>( "OnCompleteQuest", this.OnCompleteQuest );
        }

        public override void OnDisable()
        {
            // Data is written before the handlers are removed, and unsubscription runs in the
            // reverse order of registration.
            DeResourceManager.Instance.WriteDatas();

            JEventHandler.UnregisterEvent<int>( "OnCompleteQuest", this.OnCompleteQuest );
            JEventHandler.UnregisterEvent<eResourceType, float>( "OnChangeResource", this.OnChangeResource );
            JEventHandler.UnregisterEvent( "OnChangeLevelInfo", this.OnChangeLevelInfo );

            base.OnDisable();
        }

        public override void RefreshData()
        {
            OnChangeLevelInfo();
            OnChangeQuestInfo();

            // Each previous value is set before its OnChangeResource call, so the values compare
            // equal and no delta effect is produced; Plant and Animal are shown starting from 0.
            this.Setting.PrevResourceValues[ ( int )eResourceType.Energy ] = DeResourceManager.Instance.Energy;
            OnChangeResource( eResourceType.Energy, DeResourceManager.Instance.Energy );

            this.Setting.PrevResourceValues[ ( int )eResourceType.Plant ] = 0;
            OnChangeResource( eResourceType.Plant, 0 );

            this.Setting.PrevResourceValues[ ( int )eResourceType.Animal ] = 0;
            OnChangeResource( eResourceType.Animal, 0 );
        }

        public void OnClick_Lobby()
        {
            SceneManager.ChangeScene<DeScene_Lobby>().WrapErrors();
        }

        public void OnClick_ResourceInfo(int idx)
        {
            // Casts the button's integer argument to eResourceType and forwards it to the enum
            // overload.
            OnClick_ResourceInfo( (eResourceType)idx );
        }

        public async void OnClick_ResourceInfo( eResourceType resourceType )
        {
            JSoundManager.Instance.PlayEffect( "Click1.wav", 0.6f );

            var window = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<DeWindow_ResourceInfo>();
            // The window is moved onto the clicked counter's text and then shifted by (30, -70) in
            // anchored space.
            window.transform.position = this.Setting.ResourceTexts[ (int)resourceType ].transform.position;
            window.GetComponent<RectTransform>().anchoredPosition += new Vector2( 30, -70 );

            window.Init( resourceType );
        }

        public void OnChangeResource( eResourceType resourceType, float value )
        {
            var tapIdx = (int)resourceType;
            // Only indices 0 to 2 are handled, matching the three-element ResourceTexts and
            // PrevResourceValues arrays.
            if( tapIdx < 0 || 3 <= tapIdx )
                return;

            // The counter shows the value truncated to an int, so 12.7 appears as "12".
            this.Setting.ResourceTexts[tapIdx].text = ( ( int )value ).ToString();
            if( UseFontEffect && value != this.Setting.PrevResourceValues[ tapIdx ] )
            {
                // The effect receives the change, not the new value; for example, going from 10 to
                // 15 passes 5.
                createEffect( this.Setting.ResourceTexts[tapIdx].transform.position, value - this.Setting.PrevResourceValues[ tapIdx ] );
            }

            this.Setting.PrevResourceValues[tapIdx] = value;
        }

        private async void createEffect( Vector3 pos, float param )
        {
            // The effect is spawned at the origin under the UI effect parent and positioned
            // afterwards through Init; the method returns quietly if the spawn fails or the prefab
            // has no DeFontEffect.
            var effect = await JEffectManager.Instance.SpawnAsync( "Assets/Data/14. Effects/FontEffect.prefab", Vector3.zero, Quaternion.identity, JEffectManager.Instance.UIEffectParent );
            if( null == effect )
                return;

            var fontEffect = effect.GetComponent<DeFontEffect>();
            if( null == fontEffect )
                return;

            fontEffect.Init( pos, param );
        }

        public void OnChangeLevelInfo()
        {
            var netMyUser = DeClientInstance.NetMyUser;

            this.UserInfo.NickNameText.text = NetworkManager.nickName;
            this.UserInfo.ExpText.text      = netMyUser.CurExp.ToString() + " / " + netMyUser.GoalExp.ToString();
            // The casts make this a float division, so 30 / 100 fills 0.3 of the bar instead of 0.
            this.UserInfo.ExpImage.fillAmount = ( float )netMyUser.CurExp / ( float )netMyUser.GoalExp;
        }

        public void OnCompleteQuest( int questKey )
        {
            var quest = DeQuestManager.Instance.FindCompleteQuest( questKey );
            if( null == quest )
                return;

            var netMyUser = DeClientInstance.NetMyUser;
            netMyUser.CurExp        += quest.RewardExp;

            // Levels up as many times as the experience allows, doubling the goal each time; for
            // example, CurExp 80 and GoalExp 100 with a reward of 150 gives 230, then one level-up
            // leaves CurExp 130 with GoalExp 200, where the loop stops.
            while( netMyUser.GoalExp <= netMyUser.CurExp )
            {
                netMyUser.Level++;
                netMyUser.CurExp -= netMyUser.GoalExp;
                netMyUser.GoalExp *= 2;
            }

            OnChangeLevelInfo();
        }

        public void OnChangeQuestInfo()
        {
            var activeQuest = DeQuestManager.Instance.ActiveQuests;
            // With no active quests only the warning is shown and the list is left untouched.
            if( null == activeQuest || 0 == activeQuest.Count )
            {
				this.Setting.QuestWarning.SetActive( true );
                this.Setting.QuestRootTM.gameObject.SetActive( false );
                return;
			}
			else
            {
                this.Setting.QuestWarning.SetActive( false );
                this.Setting.QuestRootTM.gameObject.SetActive( true );
            }

			// Children are destroyed from the last index down to the first, so the list starts
			// over before new items are created.
			for( int cIdx = this.Setting.QuestRootTM.childCount - 1; 0 <= cIdx; cIdx-- )
				Destroy( this.Setting.QuestRootTM.GetChild( cIdx ).gameObject );

			// The list is filled without waiting for it, so the method returns before the items
			// exist.
			_ = setQuestInfo();

			async UniTask setQuestInfo()
			{
                // Active quests are read again because this runs asynchronously and the collection
                // can change in between.
                activeQuest = DeQuestManager.Instance.ActiveQuests;
                if( null == activeQuest || 0 == activeQuest.Count )
					return;

				foreach( var quest in activeQuest.Values )
				{
					// Each item is awaited before the next is created, so items are added under
					// QuestRootTM in the order the quest values are enumerated.
					var listItem = await JAssetManager.InstantiateAsync<DeListItem_QuestSmall>( "Assets/Data/15. Gui/Prefabs/ListItem_QuestSmall.prefab", Vector3.zero, Quaternion.identity, this.Setting.QuestRootTM );
					listItem.LocalPosition = Vector3.zero;
					listItem.RefreshData( quest );
				}
			}
        }

        public void OnClick_LeftTabArrow( bool isExpand )
        {
            JSoundManager.Instance.PlayEffect( "Click1.wav", 0.6f );

            // Arrow 0 is shown while the tab is expanded and arrow 1 while it is collapsed.
            this.Setting.LeftTabArrows[0].gameObject.SetActive( isExpand );
            this.Setting.LeftTabArrows[1].gameObject.SetActive( !isExpand );

            // Expanding slides the tab to the anchor origin, and collapsing slides it back to the
            // position recorded in Awake, over 0.5 seconds.
            this.Setting.LeftTab.DOAnchorPos( isExpand ? Vector2.zero : _leftOpenButtonStartPos, 0.5f ).SetEase( Ease.InOutBack );
        }

        public void OnClick_RightTabArrow( bool isExpand )
        {
            JSoundManager.Instance.PlayEffect( "Click1.wav", 0.6f );

            this.Setting.RightTabArrows[0].gameObject.SetActive( isExpand );
            this.Setting.RightTabArrows[1].gameObject.SetActive( !isExpand );

            this.Setting.RightTab.DOAnchorPos( isExpand ? Vector2.zero : _rightOpenButtonStartPos, 0.5f ).SetEase( Ease.InOutBack );
        }

        public void OnClick_Inventory( int idx )
        {
            OnClick_Inventory( ( eInstallType )idx );
        }

        public async void OnClick_Inventory( eInstallType tab )
        {
            JSoundManager.Instance.PlayEffect( "Click1.wav", 0.6f );

            // The click sound plays even when the tab is None or lower, in which case nothing else
            // happens.
            if( tab <= eInstallType.None )
                return;

            var inven = DeWindow_Inventory.Instance;
            if( null == inven )
            {
                var invenWindow = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<DeWindow_Inventory>( 0, 150 );
                inven = invenWindow;

                // A newly opened inventory selects the tab only once its awake completes, via this
                // callback instead of calling OnTab directly.
                inven.OnAwakeComplete = () => inven.OnTab( tab );
            }
            else
            {   
                // An existing inventory is toggled: closed when active, otherwise reopened at (0,
                // 150) with the requested tab selected.
                if( inven.IsActive )
                {
                    inven.CloseWindow();
                }
                else
                {
                    JSingleton<JWindowManager>.Instance.OpenWindow( inven, 0, 150 );
                    inven.OnTab( tab );
                }
            }
        }

        public void OnClick_Report()
        {
            onClick_WindowButton<DeWindow_Report>();
        }

        public void OnClick_Mail()
        {
            onClick_WindowButton<DeWindow_Post>();
        }

        public void OnClick_FriendList()
        {
            onClick_WindowButton<DeWindow_Friend>();
        }

        public void OnClick_Quest()
        {
            onClick_WindowButton<DeWindow_Quest>();
        }

        public void OnClick_Setting()
        {
            onClick_WindowButton<DeWindow_Setting>();
        }

        public void OnClick_Help()
        {
            onClick_WindowButton<DeWindow_Help>();
        }

        /// <summary>
        /// Toggles a window of type T: opens it when it does not exist, closes it when active and
        /// reopens it otherwise. The click sound is awaited before the lookup, and x and y are used
        /// only when an existing window is reopened.
        /// </summary>
        public async void onClick_WindowButton<T>( float x = 0, float y = 0, bool fullScreen = false ) where T : JWindow_base
        {
            await JSoundManager.Instance.PlayEffectAsync( "Click1.wav", 0.6f );
            var window = JSingleton<JWindowManager>.Instance.FindWindow<T>();
            if( null == window )
            {
                await JSingleton<JWindowManager>.Instance.OpenWindowAsync<T>( fullScreen );
            }
            else
            {
                if( window.IsActive )
                {
                    window.CloseWindow();
                }
                else
                {
                    JSingleton<JWindowManager>.Instance.OpenWindow( window, x, y, fullScreen );
                }
            }
        }
    }
}
