/*
 * Static message queues shared by the whole process: main, next, outgoing network and saved.
 * Messages enter through SetMessageBase, which first passes them to MessageCaseProcess with bAlloc
 * true and drops them if that returns null. Saved messages go to the save list, network messages
 * go to the send list when networking is on, and local messages go to the main list.
 * GetMainMessage pops main messages in order; EndMessage either deletes a finished message or
 * parks it in the next list, which GetMainMessage moves back into main once main runs dry.
 * Deletion goes through MessageCaseProcess with bAlloc false.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using log4net.Filter;

namespace Zensator.Game
{
    public static class JMessageManager
    {
        static bool m_bNetwork = false;
        static bool m_bHost = false;
        static long m_ControlPlayerID;
        static bool m_bSaveLodingMessage;

        /// <summary>
        /// Holds messages deferred by EndMessage until the main list is empty.
        /// </summary>
        static List<JMESSAGE_DATA> m_MainMessageList = new List<JMESSAGE_DATA>();
        static List<JMESSAGE_DATA> m_NextMessageList = new List<JMESSAGE_DATA>();
        static List<JMESSAGE_DATA> m_SendNetMessageList = new List<JMESSAGE_DATA>();
        static List<JMESSAGE_DATA> m_SaveMessageList = new List<JMESSAGE_DATA>();

        public static void SetNetwork(bool bNetwork)
        {
            m_bNetwork = bNetwork;
        }

        public static bool IsNetwork()
        {
            return m_bNetwork;
        }

        public static void SetHost(bool bHost)
        {
            m_bHost = bHost;
        }

        public static bool IsHost()
        {
            return m_bHost;
        }

        public static void SetControlPlayerID(long playerID)
        {
            m_ControlPlayerID = playerID;
        } 

        public static long GetControlPlayerID()
        {
            return m_ControlPlayerID;
        }

        public static JMESSAGE_DATA GetMainMessage()
        {
            JMESSAGE_DATA pMessage = null;

            // First in, first out: the oldest message is taken and its process count raised before
            // it is returned.
            if (m_MainMessageList.Count > 0)
            {
                pMessage = m_MainMessageList[0];
                m_MainMessageList.Remove(m_MainMessageList[0]);

                pMessage.PlusProcessCount();
            }

            // On the call that finds main empty, next is moved into main and null is returned.
            // Example: with main empty and next [A, B], this call returns null and the following
            // one returns A.
            if (pMessage == null)
            {
                foreach (JMESSAGE_DATA pData in m_NextMessageList)
                {
                    m_MainMessageList.Add(pData);
                }

                m_NextMessageList.Resize(0);
            }

            return pMessage;
        }

        /// <summary>
        /// Same effect as DeleteSendNetworkMessageList.
        /// </summary>
        public static void DestroySendNetworkMessage()
        {
            DeleteList(m_SendNetMessageList);
        }

        public static void EndMessage(JMESSAGE_DATA pData, bool bEnd = true, bool bCheckProcess = true)
        {
            // bEnd true deletes at once; with bCheckProcess false the message is requeued whatever
            // its count.
            if (bEnd == true)
            {
                DeleteMessage(pData);
                return;
            }

            if (bCheckProcess == true)
            {
                // An unfinished message whose count exceeds 2 is deleted rather than requeued:
                // count 3 is deleted, count 2 goes back to the next list.
                if (pData.m_iProcessCount > 2)
                {
                    DeleteMessage(pData);
                    return;
                }
            }
            
            m_NextMessageList.Add(pData);
        }

        public static void RecvNetworkMessage(string pMessageBuffer, bool bSave = false)
        {
        }

        public static bool ProcessNoSaveMessage(JMESSAGE_DATA pData, bool bSave)
        {
            return bSave;
        }

        /// <summary>
        /// Pops the oldest outgoing message, or returns null when none is queued.
        /// </summary>
        public static JMESSAGE_DATA GetSendNetworkMessage()
        {
            JMESSAGE_DATA pMessage = null;

            if(m_SendNetMessageList.Count > 0)
            {
                pMessage = m_SendNetMessageList[0];
                m_SendNetMessageList.Remove(m_SendNetMessageList[0]);
            }

            return pMessage;
        }

        public static void SetMessageToMain(JMESSAGE_DATA pData, bool bSave = false)
        {
            SetMessageBase(pData, false, bSave);
        }

        public static void SetMessageToSave(JMESSAGE_DATA pData)
        {
            SetMessageBase(pData, false, true);
        }

        public static void SetMessageToNetwork(JMESSAGE_DATA pData)
        {
            SetMessageBase(pData, true, false);
        }

        public static void SetMessageBase(JMESSAGE_DATA pData, bool bNetwork = true, bool bSave = false)
        {
            JMESSAGE_DATA pDestMsg = null;

            pDestMsg = MessageCaseProcess(pData, true);
            if (pDestMsg == null)
            {
                return;
            }

            // Saved messages skip the network check and wait for GetSavedMessage.
            if(bSave == true)
            {
                m_SaveMessageList.Add(pDestMsg);
                JLogger.WriteFormat("SaveMessage [%d]\n", m_SaveMessageList.Count);
            }
            else
            {
                PushMessage(pDestMsg, bNetwork);
            }
        }

        public static JMESSAGE_DATA GetSavedMessage()
        {
            JMESSAGE_DATA pMessage = null;

            // Same first-in, first-out pop for the save list; returns null when it is empty.
            if (m_SaveMessageList.Count > 0)
            {
                pMessage = m_SaveMessageList[0];
                m_SaveMessageList.Remove(m_SaveMessageList[0]);
            }

            return pMessage;
        }

        public static void SetSaveLodingMessage(bool bSave)
        {
            m_bSaveLodingMessage = bSave;
        }

        public static bool IsSaveLodingMessage()
        {
            return m_bSaveLodingMessage;
        }

        public static int GetMainMessageCount() { return m_MainMessageList.Count; }
        public static int GetNextMessageCount() { return m_NextMessageList.Count; }
        public static int GetSendMessageCount() { return m_SendNetMessageList.Count; }
        public static int GetSaveMessageCount() { return m_SaveMessageList.Count; }

        public static void DeleteSendNetworkMessageList()
        {
            DeleteList(m_SendNetMessageList);
        }

        public static void DeleteMainMessageList()
        {
            DeleteList(m_MainMessageList);
        }

        public static void DeleteMessage(JMESSAGE_DATA pData)
        {
            MessageCaseProcess(pData, false);
        }

        static void SaveMessage(JMESSAGE_DATA pData)
        {
        }

        static void PushMessage(JMESSAGE_DATA pData, bool bNetwork)
        {
            if (bNetwork == true)
            {
                // With networking off, a network message is deleted instead of queued.
                if (m_bNetwork)
                {
                    m_SendNetMessageList.Add(pData);
                }
                else
                {
                    DeleteMessage(pData);
                }
            }
            else
            {
                m_MainMessageList.Add(pData);
            }
        }

        static void DeleteList(List<JMESSAGE_DATA> messageList)
        {
            // Each message is handed to DeleteMessage before the list is cleared.
            foreach (JMESSAGE_DATA pData in messageList)
            {
                DeleteMessage(pData);
            }
            
            messageList.Clear();
        }

        static void MessagePoolInit(bool bCreate)
        {
        }

        static JMESSAGE_DATA MessageCaseProcess(JMESSAGE_DATA pData, bool bAlloc, bool bDebug = false)
        {
            return null;
        }
    }
}
