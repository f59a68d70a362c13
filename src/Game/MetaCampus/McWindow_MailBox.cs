/*
 * Mailbox window with received, sent and write pages, chosen through OnTab, which shows one root
 * in SubWindows and refreshes the received or sent list. Both lists go through RefreshMailBoxs. It
 * clears the rows, awaits GetMails, then builds McListItem_Mail rows from a deferred query over
 * JNetDataCenter.ClientInstance.NetMails. Those rows call back through Instance to fill the detail
 * texts. The received page also lists mails with items, and opening a mail marks it read locally
 * and on the server. Sending builds a JNetData_Mail from the write page and switches to the sent
 * page.
 */
using Zensator.Game.MetaCampus;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.MetaCampus
{

    public class McWindow_MailBox : JWindow_base
    {
        #region 표시_내그
        public enum eSubWindowType
        {
            Receive,        // Receive
            Send,           // Send
            Write,          // Write
            Max,
        }

        [System.Serializable]
        public class NReceiveMailBox
        {
            public Transform    ListViewRoot_Mail;
            public GameObject   ListViewPrefab_Mail;

            public Text Title;
            public Text Sender;
            public Text SendDate;
            public Text Message;

            public Transform    ListViewRoot_Item;
            public GameObject   ListViewPrefab_Item;

            public GameObject   RemoveMessageBox;
        }

        [System.Serializable]
        public class NSendMailBox
        {
            public Transform    ListViewRoot_Mail;
            public GameObject   ListViewPrefab_Mail;

            public Text Title;
            public Text Receiver;
            public Text SendDate;
            public Text Message;
        }

        [System.Serializable]
        public class NWritePage
        {
            public GameObject GiftRoot;

            public InputField   ReceiveUserID;
            public InputField   Message;
            public Image[]      GiftItemIcons;

            public Image        GiftItemIcon;
            public Text         GiftItemName;
            public Text         GiftItemDesc;
            public Text         GiftItemCount;
        }


        #endregion // 표시_내그

        #region ex_변수
        /// <summary>
        /// Set in Awake. McListItem_Mail reaches this window only through this field.
        /// </summary>
        public static McWindow_MailBox Instance;


        private eSubWindowType _subWindowType = eSubWindowType.Receive;
        public eSubWindowType   CurrentTab      { get { return _subWindowType; } }

        #endregion // ex_변수

        #region 표시_인콘
        /// <summary>
        /// Indexed by eSubWindowType. The Write page has a root here, but OnTab does no refresh for
        /// it.
        /// </summary>
        public GameObject[] SubWindows = new GameObject[3];

        public NReceiveMailBox  ReceiveMailBox = new NReceiveMailBox();
        public NSendMailBox     SendMailBox = new NSendMailBox();
        public NWritePage       WritePage = new NWritePage();
        #endregion // 표시_인콘

        #region 내장_함수
        public override void Awake()
        {
            base.Awake();

            Instance = this;
        }

        /// <summary>
        /// Each enable returns to the received page, which refetches mail.
        /// </summary>
        public void OnEnable()
        {
            OnTab( (int)eSubWindowType.Receive );
        }
        #endregion // 내장_함수


        public void OnTab(int tab)
        {
            OnTab( (eSubWindowType)tab );
        }

        public void OnTab( eSubWindowType tab )
        {
            _subWindowType = tab;

            // For eSubWindowType.Max no index matches, so all pages are hidden.
            for (int i=0; i<SubWindows.Length; ++i)
                SubWindows[i].SetActive(i == (int)tab);

            switch (_subWindowType)
            {
            case eSubWindowType.Receive:
                RefreshReceiveMailBox();

                break;

            case eSubWindowType.Send:
                RefreshSendMailBox();
                break;
            }
        }

        //--------------------------------------------------------------
        // 
        // 받은 메일함
        // 
        //--------------------------------------------------------------
        public async void RefreshReceiveMailBox()
        {
            long receiverID = JNetDataCenter.ClientInstance.UserID;
            // Deferred query. It is enumerated only after RefreshMailBoxs has awaited GetMails,
            // and again for the item list, so both read the cache as it stands after that fetch.
            var netMails    = JNetDataCenter.ClientInstance.NetMails
                .Where(m => m.ReceiverUserID == receiverID);

            await RefreshMailBoxs(netMails, true, ReceiveMailBox.ListViewRoot_Mail, ReceiveMailBox.ListViewPrefab_Mail);

            // The item list is rebuilt with a row for each received mail that carries items.
            JUtil.DestroyAllChildren(ReceiveMailBox.ListViewRoot_Item, false);
            // A mail with items appears in both the mail list and this item list.
            foreach (var r in netMails.Where(m => m.Items.Count > 0))
                AddListItem<McListItem_MailItem>(ReceiveMailBox.ListViewPrefab_Item, ReceiveMailBox.ListViewRoot_Item).Initialize(r);

            // Clears the detail pane so no previously opened mail stays shown over the rebuilt
            // list.
            ResetReceiveMailBox();
        }

        public void ResetReceiveMailBox()
        {
            ReceiveMailBox.Title.text       = "";
            ReceiveMailBox.Sender.text      = "";
            ReceiveMailBox.SendDate.text    = "";
            ReceiveMailBox.Message.text     = "";
        }

        public async void OpenReceiveMail( McListItem_Mail mail )
        {
            var netdata         = mail.NetData;
            // Captured before the local state change. Example: a mail already in Read state gives
            // false, so no ReadMail request is sent. Because the state is set before the awaited
            // call, a failed request is not retried on the next open.
            bool wasUnread      = netdata.State != eMailState.Read;
            netdata.State       = eMailState.Read;

            ReceiveMailBox.Title.text       = netdata.Title;
            ReceiveMailBox.Sender.text      = netdata.SenderName;
            // Uses DateTime.ToString, the current culture's default format.
            ReceiveMailBox.SendDate.text    = netdata.SendDate.ToString();
            ReceiveMailBox.Message.text     = netdata.Message;


            if (wasUnread)
            {
                await JGameNetClient.ReadMail( netdata.MailID );
            }
        }



        // --------------------------------------------------------------------
        public void OnClick_RemoveAllMails()
        {
            ReceiveMailBox.RemoveMessageBox.SetActive( true );
        }

        public void OnClick_RemoveAllMessageBox_No()
        {
            ReceiveMailBox.RemoveMessageBox.SetActive( false );
        }
        public async void OnClick_RemoveAllMessageBox_Yes()
        {
            ReceiveMailBox.RemoveMessageBox.SetActive( false );
            await JGameNetClient.RemoveAllMail();

            // After the server call, only mails without items leave the local cache, whether sent
            // or received. Mails with unclaimed items therefore remain in both lists.
            JNetDataCenter.ClientInstance.NetMails.RemoveAll(m => m.Items.Count == 0);

            RefreshReceiveMailBox();
        }

        //--------------------------------------------------------------
        public void OnClick_RemoveMail()
        {
            // Shares RemoveMessageBox with the remove-all flow, so both actions confirm through
            // the same panel.
            ReceiveMailBox.RemoveMessageBox.SetActive( true );
        }

        public void OnClick_RemoveMessageBox_No()
        {
            ReceiveMailBox.RemoveMessageBox.SetActive( false );
        }

        public async void OnClick_RemoveMessageBox_Yes()
        {
            
        }


        //-----------------------------------------
        public void OnClick_ReceiveAllItems()
        {
            Debug.Log("OnClick_ReceiveAllItems");
        }


        /// <summary>
        /// Rows are destroyed before the awaited fetch, so the list is empty while it runs.
        /// netMails must be a deferred query to see the fetched data. The flag passed to each row
        /// decides whether a click calls OpenReceiveMail or OpenSendMail.
        /// </summary>
        public async Task RefreshMailBoxs( IEnumerable<JNetData_Mail> netMails, bool receiveMail, Transform listRoot, GameObject listPrefab)
        {
            JUtil.DestroyAllChildren(listRoot, false);

            await JGameNetClient.GetMails();

            foreach (var r in netMails)
            {
                AddListItem<McListItem_Mail>(listPrefab, listRoot).Initialize(receiveMail, r);
            }            
        }

        public async void RefreshSendMailBox()
        {
            long senderID = JNetDataCenter.ClientInstance.UserID;
            var receiveMails    = JNetDataCenter.ClientInstance.NetMails
                .Where(m => m.SenderUserID == senderID);

            await RefreshMailBoxs(receiveMails, false, SendMailBox.ListViewRoot_Mail, SendMailBox.ListViewPrefab_Mail);
        }

        public void ResetSendMailBox()
        {
            SendMailBox.Title.text      = "";
            SendMailBox.Receiver.text   = "";
            SendMailBox.SendDate.text   = "";
            SendMailBox.Message.text    = "";
        }

        public void OpenSendMail( McListItem_Mail mail )
        {
            var netdata = mail.NetData;

            SendMailBox.Title.text      = netdata.Title;
        }

        //-----------------------------------------
        public void ResetWritePage()
        {
            // Hides the gift area and resets the count text to 0; the receiver field is left as it
            // is.
            WritePage.GiftRoot.SetActive(false);

            WritePage.Message.text      = "";

            foreach (var ii in WritePage.GiftItemIcons)
                ii.sprite = null;

            WritePage.GiftItemIcon.sprite   = null;
            WritePage.GiftItemName.text     = "";
            WritePage.GiftItemDesc.text     = "";
            WritePage.GiftItemCount.text    = "0";

        }

        public void OnClick_WritePage_GiftItem( int index )
        {
            
        }
        public void OnClick_WritePage_GiftItemCountInc()
        {
            
        }
        public void OnClick_WritePage_GiftItemCountDec()
        {
            
        }



        //-----------------------------------------
        public void OnClick_SendMail()
        {
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.YESNO,
                "메일을 보내시겠습니까?", async (r) =>
                {
                    if (r == eMessageBoxButton.NO)
                        return;

                    // Field texts are read when YES is pressed, not when the send button was
                    // clicked. The title below is the first Min(length, 10) characters of the
                    // message. "Hello" stays "Hello", a 25-character message gives its first 10,
                    // and an empty message gives an empty title.
                    string message      = WritePage.Message.text;
                    string receiverID   = WritePage.ReceiveUserID.text;

                    ( string err, JNetData_Mail nm ) = await JGameNetClient.NewMail(new JNetData_Mail()
                    {
                        MailID              = JUniqueID.NewID(),
                        SenderUserID        = JNetDataCenter.ClientInstance.UserID,
                        SenderName          = JNetDataCenter.ClientInstance.NetUser.Name,
                        SenderAvatarKey     = JNetDataCenter.ClientInstance.MyAvatarKey,
                        ReceiverName        = receiverID,
                        ReceiverAvatarKey   = JNetDataCenter.ClientInstance.MyAvatarKey,
                        Message             = message,
                        Title               = (message).Substring(0, Mathf.Min(message.Length, 10)),
                        SendDate            = System.DateTime.Now
                    });

                    // A non-empty error shows a message box naming the entered receiver. Either
                    // way the page then switches to Send, which refetches and redraws the sent
                    // list.
                    if (err != "")
                    {
                        JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, receiverID+"가 존재하지 않습니다.");
                    }

                    OnTab(eSubWindowType.Send);

                });
        }

    }

}
