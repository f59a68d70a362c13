/*
 * A mail box window with receive, send and write pages. OnTab activates one page and rebuilds its
 * list. RefreshMailBoxs clears the list, fetches mails from the server and adds a row for each
 * mail in the given query. The receive page also rebuilds an item list for mails with attachments.
 * Rows call back through the static Instance to fill the reader pane, and the write page builds a
 * new mail record, sends it, then switches to the send page. All filtering reads
 * JNetDataCenter.ClientInstance.NetMails, which both the rows and this window also edit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using UnityObject = UnityEngine.Object;


namespace Zensator.Game.DreamFantasia
{
    public class DfWindow_MailBox : JWindow_base
    {
        static public DfWindow_MailBox Instance;

        /// <summary>
        /// These values index SubWindows; Max sizes the array.
        /// </summary>
        public enum eSubWindowType
        {
            Receive,
            Send,
            Write,

            Max
        }
        public GameObject       [] SubWindows = new GameObject[(int)eSubWindowType.Max];

        [Serializable] public class NReceiveMailBox
        {
            public Transform     ListViewRoot_Mail;
            public GameObject    ListViewPrefab_Mail;
            public Text          Title;
            public Text          Sender;
            public Text          SendDate;
            public Text          Message;
            public Transform     ListViewRoot_Item;
            public GameObject    ListViewPrefab_Item;
            /// <summary>
            /// This one box serves both the remove-all prompt and the single remove prompt.
            /// </summary>
            public GameObject    RemoveMessageBox;
        }
        public NReceiveMailBox  ReceiveMailBox = new NReceiveMailBox();

        [Serializable] public class NSendMailBox
        {
            public Transform     ListViewRoot_Mail;
            public GameObject    ListViewPrefab_Mail;
            public Text          Title;
            public Text          Receiver;
            public Text          SendDate;
            public Text          Message;
        }
        public NSendMailBox     SendMailBox = new NSendMailBox();

        [Serializable] public class NWritePage
        {
            public GameObject    GiftRoot;
            public InputField    ReceiveUserID;
            public InputField    Message;
            public Image[]       GiftItemIcons;
            public Image         GiftItemIcon;
            public Text          GiftItemName;
            public Text          GiftItemDesc;
            public Text          GiftItemCount;
        }
        public NWritePage       WritePage = new NWritePage();


        private eSubWindowType  _subWindowType;
        public eSubWindowType CurrentTab => _subWindowType;
        #region JWindow_base
        public override void Awake()
        {
            base.Awake();

            Instance = this;
        }
        /// <summary>
        /// Each enable starts on the receive page.
        /// </summary>
        public void OnEnable()
        {
            OnTab(eSubWindowType.Receive);
        }
        #endregion

        #region JUIComponent_MailBox
        public void OnTab(int tab)
        {
            OnTab((eSubWindowType)tab);
        }
        public void OnTab(eSubWindowType tab)
        {
            _subWindowType = tab;

            for (int i = 0; i < SubWindows.Length; i++)
            {
                SubWindows[i].SetActive(i == (int)tab);
            }

            // The write page has no refresh case; showing it leaves its fields as they were.
            switch(_subWindowType)
            {
                case eSubWindowType.Receive:
                    RefreshReceiveMailBox();
                    break;
                case eSubWindowType.Send:
                    RefreshSendMailBox();
                    break;
            }
        }
        public async void RefreshReceiveMailBox()
        {
            var receiverID = JNetDataCenter.ClientInstance.UserID;
            // Where is lazy, so this query is evaluated only when enumerated: after the GetMails
            // call inside RefreshMailBoxs, and again for the item list below.
            var netMails = JNetDataCenter.ClientInstance.NetMails.Where(m => m.ReceiverUserID == receiverID);
            await RefreshMailBoxs(netMails, true, ReceiveMailBox.ListViewRoot_Mail, ReceiveMailBox.ListViewPrefab_Mail);

            // The item list is rebuilt with a row for each received mail that carries items.
            JUtil.DestroyAllChildren(ReceiveMailBox.ListViewRoot_Item);
            foreach (var mail in netMails.Where(m => m.Items.Count > 0))
            {
                AddListItem<DfListItem_MailItem>(ReceiveMailBox.ListViewPrefab_Item, ReceiveMailBox.ListViewRoot_Item).Initialize(mail);
            }

            // The reader pane is cleared after the rebuild, since the row of any previously opened
            // mail has been destroyed.
            ResetReceiveMailBox();
        }
        public void ResetReceiveMailBox()
        {
            ReceiveMailBox.Title.text = "";
            ReceiveMailBox.Sender.text = "";
            ReceiveMailBox.SendDate.text = "";
            ReceiveMailBox.Message.text = "";
        }
        /// <summary>
        /// Marks the mail as read locally before the pane is filled, and tells the server only if
        /// it was unread, so reopening a read mail sends nothing. The row's read icon is not
        /// changed here; it shows the new state on the next rebuild.
        /// </summary>
        public async void OpenReceiveMail(DfListItem_Mail mail)
        {
            var netMail = mail.NetData;
            var wasUnread = netMail.State != eMailState.Read;
            netMail.State = eMailState.Read;

            ReceiveMailBox.Title.text = netMail.Title;
            ReceiveMailBox.Sender.text = netMail.SenderName;
            ReceiveMailBox.SendDate.text = netMail.SendDate.ToString();
            ReceiveMailBox.Message.text = netMail.Message;

            if(wasUnread)
            {
                await JGameNetClient.ReadMail(netMail.MailID);
            }
        }
        public void OnClick_RemoveAllMails()
        {
            ReceiveMailBox.RemoveMessageBox.SetActive(true);
        }
        public void OnClick_RemoveAllMessageBox_No()
        {
            ReceiveMailBox.RemoveMessageBox.SetActive(false);
        }
        /// <summary>
        /// After the server call, only mails without items are dropped from the local list, so
        /// mails that still carry items stay until claimed. The receive page is then rebuilt, which
        /// fetches mails again.
        /// </summary>
        public async void OnClick_RemoveAllMessageBox_Yes()
        {
            ReceiveMailBox.RemoveMessageBox.SetActive(false);
            await JGameNetClient.RemoveAllMail();

            JNetDataCenter.ClientInstance.NetMails.RemoveAll(m => m.Items.Count == 0);
            RefreshReceiveMailBox();
        }
        public void OnClick_RemoveMail()
        {
            ReceiveMailBox.RemoveMessageBox.SetActive(true);
        }
        public void OnClick_RemoveMessageBox_No()
        {
            ReceiveMailBox.RemoveMessageBox.SetActive(false);
        }
        public async void OnClick_RemoveMessageBox_Yes()
        {
        }
        public void OnClick_ReceiveAllItems()
        {
            Debug.Log("OnClick_ReceiveAllItems");
        }

        /// <summary>
        /// Clears the list before awaiting the fetch, so the list is empty while the request is
        /// pending; the caller's query is enumerated after the fetch.
        /// </summary>
        public async Task RefreshMailBoxs(IEnumerable<JNetData_Mail> netMails, bool receiveMail, Transform listRoot, GameObject listPrefab)
        {
            JUtil.DestroyAllChildren(listRoot);

            await JGameNetClient.GetMails();

            foreach (var m in netMails)
            {
                var itemFriend = AddListItem<DfListItem_Mail>(listPrefab, listRoot);
                itemFriend.Initialize(receiveMail, m);
            }
        }
        public async void RefreshSendMailBox()
        {
            var senderID = JNetDataCenter.ClientInstance.UserID;
            // Sent mails are those whose SenderUserID is this user, using the same lazy query
            // pattern as the receive page.
            var netMails = JNetDataCenter.ClientInstance.NetMails.Where(m => m.SenderUserID == senderID);
            await RefreshMailBoxs(netMails, false, SendMailBox.ListViewRoot_Mail, SendMailBox.ListViewPrefab_Mail);
        }
        public void ResetSendMailBox()
        {
            SendMailBox.Title.text = "";
            SendMailBox.Receiver.text = "";
            SendMailBox.SendDate.text = "";
            SendMailBox.Message.text = "";
        }
        /// <summary>
        /// Fills only the title of the send page's reader.
        /// </summary>
        public void OpenSendMail(DfListItem_Mail mail)
        {
            var netMail = mail.NetData;
            SendMailBox.Title.text = netMail.Title;
        }
        /// <summary>
        /// Clears the write page's message and gift fields and resets the gift count to 0; the
        /// receiver field is left as it is.
        /// </summary>
        public void ResetWritePage()
        {
            WritePage.GiftRoot.SetActive(false);
            WritePage.Message.text = "";
            foreach (var i in WritePage.GiftItemIcons)
            {
                i.sprite = null;
            }
            WritePage.GiftItemIcon.sprite = null;
            WritePage.GiftItemName.text = "";
            WritePage.GiftItemDesc.text = "";
            WritePage.GiftItemCount.text = "0";
        }
        public void OnClick_WritePage_GiftItem(int index)
        {
        }
        public void OnClick_WritePage_GiftItemCountInc()
        {
        }
        public void OnClick_WritePage_GiftItemCountDec()
        {
        }
        public void OnClick_SendMail()
        {
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.YESNO, "메일을 보내시겠습니까?", async (r) =>
            {
                if (r == eMessageBoxButton.NO)
                    return;

                var msg = WritePage.Message.text;
                // ReceiverAvatarKey is set to the sender's own key.
                var receiverID = WritePage.ReceiveUserID.text;

                // The ID is made on the client, and the receiver field is stored as ReceiverName.
                // The title is the first ten characters of the message: a 25-character message
                // gets a 10-character title, and a 4-character one is used whole.
                var netMail = new JNetData_Mail()
                {
                    MailID = JUniqueID.NewID(),

                    SenderUserID = JNetDataCenter.ClientInstance.UserID,
                    SenderName = JNetDataCenter.ClientInstance.NetUser.Name,
                    SenderAvatarKey = JNetDataCenter.ClientInstance.MyAvatarKey,
                    ReceiverName = receiverID,
                    ReceiverAvatarKey = JNetDataCenter.ClientInstance.MyAvatarKey,

                    Message = msg,
                    Title = msg.Substring(0, Mathf.Min(msg.Length, 10)),
                    SendDate = DateTime.Now,
                };

                var result = await JGameNetClient.NewMail(netMail);
                var errMsg = result.Item1;
                // Any non-empty error text is shown as a receiver-not-found message naming the
                // typed ID; the page switches to the send list either way.
                if (errMsg != "")
                {
                    JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, $"{receiverID}가 존재하지 않습니다.");
                }

                OnTab(eSubWindowType.Send);
            });
        }
        #endregion
    }
}
