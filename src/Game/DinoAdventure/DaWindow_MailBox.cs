/*
 * Mail menu window with received, sent and write tabs. Each mailbox tab rebuilds its list through
 * RefreshMailBoxs. That method clears the rows, waits for GetMails and then adds one
 * DaListItem_Mail per mail matching the tab's filter. The rows call back through the static
 * Instance to fill the detail panel. Sending builds a mail locally, posts it with NewMail after a
 * yes/no confirmation and switches to the sent tab to show the new list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    //메일메뉴
    public class DaWindow_MailBox : JWindow_base
    {
        /// <summary>
        /// The order must match TabRoots, which OnTab indexes by these values.
        /// </summary>
        public enum eTab
        {
            Receive,
            Send,
            Write,
            Max
        }



        [System.Serializable]
        public class NReceiveMailBox
        {
            public Transform        ListViewRoot;
            public GameObject       ListViewPrefab;
            public Text             Title;                  
            public Text             Sender;                 
            public Text             SendDate;               
            public Text             Message;                
            /// <summary>
            /// Confirmation panel for deleting all mail, shown and hidden by the RemoveAll click
            /// handlers.
            /// </summary>
            public GameObject       RemoveAllMessageBox;
        }

        [System.Serializable]
        public class NSendMailBox
        {
            public Transform        ListViewRoot;
            public GameObject       ListViewPrefab;
            public Text             Title;
            public Text             Receiver;
            public Text             SendDate;
            public Text             Message;
        }

        [System.Serializable]
        public class NWritePage
        {
            /// <summary>
            /// Text typed here ends up in the new mail's ReceiverName.
            /// </summary>
            public InputField       ReceiveUserID;
            public InputField       Message;
            public Transform        ListViewRoot;
            public GameObject       ListViewPrefab;
        }



        public static               DaWindow_MailBox Instance;

        public GameObject[]         TabRoots = new GameObject[(int)eTab.Max];
        public NReceiveMailBox      ReceiveMailBox = new NReceiveMailBox();
        public NSendMailBox         SendMailBox = new NSendMailBox();
        public NWritePage           WritePage = new NWritePage();
       

        private eTab                _currentTab;
        public eTab                 CurrentTab => _currentTab;



        //------------------------------ 메소드 ------------------------------

        #region Method

        public override void        Awake()
        {
            base.Awake();
            Instance = this;
        }

        public void                 OnEnable()
        {
            // Each time the window is shown, it starts on the received tab.
            OnTab((int)eTab.Receive);
        }



        public void                 OnTab(int tab)
        {
            OnTab((eTab)tab);
        }



        public void                 OnTab(eTab tab)
        {
            _currentTab = tab;
            for (int i = 0; i < TabRoots.Length; i++)
            {
                TabRoots[i].SetActive(i == (int)tab);
            }

            switch (_currentTab)
            {
                case eTab.Receive:
                    RefreshReceiveMailBox();
                break;
                
                case eTab.Send:
                    RefreshSendMailBox();
                break;
                
                case eTab.Write:
                    ResetWritePage();
                break;
            }
        }



        /// 받은 메일 새로 고침
        public async void           RefreshReceiveMailBox()
        {
            var receiverID = JNetDataCenter.ClientInstance.UserID;
            // Filters on ReceiverUserID. The LINQ query is deferred, so it is enumerated only
            // inside RefreshMailBoxs, after GetMails has completed.
            var netMails = JNetDataCenter.ClientInstance.NetMails.Where(m => m.ReceiverUserID == receiverID);
            await RefreshMailBoxs(netMails, true, ReceiveMailBox.ListViewRoot, ReceiveMailBox.ListViewPrefab);
            // The detail panel is cleared after the rows are rebuilt, so no mail shows as opened.
            ResetReceiveMailBox();
        }



        /// 받은 메일 초기화
        public void                 ResetReceiveMailBox()
        {
            ReceiveMailBox.Title.text = "";
            ReceiveMailBox.Sender.text = "";
            ReceiveMailBox.SendDate.text = "";
            ReceiveMailBox.Message.text = "";
        }



        /// 리스트 아이템
        public async void           OpenReceiveMail(DaListItem_Mail mail)
        {
            var netData = mail.NetData;
            // unread is captured before the state changes, so ReadMail goes to the server only on
            // the first open. Later opens just redisplay the local fields.
            bool unread = netData.State != eMailState.Read;
            netData.State = eMailState.Read;
            ReceiveMailBox.Title.text       = netData.Title;
            ReceiveMailBox.Sender.text      = netData.SenderName;
            // SendDate is shown with the default DateTime string for the current culture.
            ReceiveMailBox.SendDate.text    = netData.SendDate.ToString();
            ReceiveMailBox.Message.text     = netData.Message;
            if (unread)
            {
                await JGameNetClient.ReadMail(netData.MailID);
            }
        }


        /// 받은 메일 전체 삭제
        public void                 OnClick_RemoveAllMails()
        {
            ReceiveMailBox.RemoveAllMessageBox.SetActive(true);
        }

        public void                 OnClick_RemoveAllMessageBox_No()
        {
            ReceiveMailBox.RemoveAllMessageBox.SetActive(false);
        }

        /// 받은 메일과 아이템이 없는 모든 메일이 삭제됩니다.
        public async void           OnClick_RemoveAllMessageBox_Yes()
        {
            // The panel is hidden first, so it doesn't stay open during the server call.
            ReceiveMailBox.RemoveAllMessageBox.SetActive(false);
            await JGameNetClient.RemoveAllMail();
            // Locally drops every mail whose Items list is empty, sent mails included, so only
            // mails still holding items remain.
            JNetDataCenter.ClientInstance.NetMails.RemoveAll(m => m.Items.Count == 0);
            RefreshReceiveMailBox();
        }


        /// 받은 메일의 아이템 과 골드를 모두 받습니다.
        public void                 OnClick_ReceiveAllItems()
        {
            Debug.Log("OnClick_ReceiveAllItems");
        }




        /// 메일 보낸 메일함 새로 고침
        public async System.Threading.Tasks.Task      RefreshMailBoxs(IEnumerable<JNetData_Mail> netMails, bool receiveMail, 
                                            Transform listRoot, GameObject listPrefab)
        {
            // Rows are cleared before awaiting GetMails, so the list is empty while the request
            // runs.
            JUtil.DestroyAllChildren(listRoot);
            await JGameNetClient.GetMails();
            foreach (var netMail in netMails)
            {
                var item = AddListItem<DaListItem_Mail>(listPrefab, listRoot);
                item.Initialize(receiveMail, netMail);
            }
        }



        /// 보낸 메일 새로 고침
        public async void           RefreshSendMailBox()
        {
            var senderID = JNetDataCenter.ClientInstance.UserID;
            // Sent mails are those whose SenderUserID is the current user.
            var netMails = JNetDataCenter.ClientInstance.NetMails.Where(m => m.SenderUserID == senderID);
            await RefreshMailBoxs(netMails, false, SendMailBox.ListViewRoot, SendMailBox.ListViewPrefab);
        }



        /// 보낸 메일 초기화
        public void                 ResetSendMailBox()
        {
            SendMailBox.Title.text      = "";
            SendMailBox.Receiver.text   = "";
            SendMailBox.SendDate.text   = "";
            SendMailBox.Message.text    = "";
        }



        /// 리스트 아이템
        public void                 OpenSendMail(DaListItem_Mail mail)
        {
            // Unlike OpenReceiveMail, this neither changes the mail state nor calls the server.
            var netData = mail.NetData;
            SendMailBox.Title.text          = netData.Title;
            SendMailBox.Receiver.text       = netData.ReceiverName;
            SendMailBox.SendDate.text       = netData.SendDate.ToString();
            SendMailBox.Message.text        = netData.Message;
        }




        /// 메일쓰기를 초기화 합니다.
        public void                 ResetWritePage()
        {
            // Runs when the write tab opens, so leftover receiver and message text is discarded.
            WritePage.ReceiveUserID.text = "";
            WritePage.Message.text = "";
        }






        /// 메일보내기
        public void         OnClick_SendMail()
        {
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.YESNO, "메일을 보내시겠습니까?", async r =>
            {
                if (r == eMessageBoxButton.NO)
                    return;

                // The texts are read when the YES answer arrives, not when the send button was
                // clicked.
                var messageText     = WritePage.Message.text;
                // The title is the first 10 characters of the message, with Mathf.Min keeping
                // Substring in range. A 25-character message gives its first 10 characters, and
                // "Hi" stays "Hi". The mail gets a fresh JUniqueID and the local time as SendDate.
                var receiverID      = WritePage.ReceiveUserID.text;
                (string error, JNetData_Mail) r1 = await JGameNetClient.NewMail(new JNetData_Mail()
                {
                    MailID              = JUniqueID.NewID(),
                    SenderUserID        = JNetDataCenter.ClientInstance.UserID,
                    SenderName          = JNetDataCenter.ClientInstance.NetUser.Name,
                    SenderAvatarKey     = JNetDataCenter.ClientInstance.MyAvatarKey,
                    ReceiverName        = receiverID,
                    ReceiverAvatarKey   = JNetDataCenter.ClientInstance.MyAvatarKey,
                    Message             = messageText,
                    Title               = messageText.Substring(0, Mathf.Min(messageText.Length, 10)),
                    SendDate            = System.DateTime.Now,
                });

                // Any non-empty error is answered with a message naming the typed receiver.
                // Whether it failed or not, the window then switches to the sent tab, which
                // reloads mail from the server.
                if (r1.error != "")
                {
                    JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, receiverID + "가 존재하지 않습니다.", null);
                }
                OnTab(eTab.Send);
            });
        }

        #endregion
    }
}
