/*
 * Keeps a set of JUser objects keyed by Guid and sends network messages to them. Users are found
 * either by Guid or by the network peer they use. Adding rejects duplicate Guids, and removing or
 * clearing can destroy the removed users as well.
 */
using Zensator.Network;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator
{
    public class JGameUserGroup : JEntity
    {
        /// <summary>
        /// Public and keyed by Guid at insert time; a user whose Guid changes after Add stays under
        /// its old key.
        /// </summary>
        public Dictionary<long, JUser> _users = new Dictionary<long, JUser>();

        public virtual int UserCount => _users.Count;
        public virtual Dictionary<long, JUser> Users => _users;

        public virtual bool Add(JUser user)
        {
            // A duplicate Guid returns false and leaves the existing entry in place; user must be
            // non-null because its Guid is read first.
            if (Exist(user.Guid))
                return false;

            _users[user.Guid] = user;

            JLogger.WriteFormat("[{0}] User_add({1})(Count:{2})", LogTag, user.Guid, UserCount);
            return true;
        }
        /// <summary>
        /// An unknown Guid returns false; otherwise the user-based overload does the removal.
        /// </summary>
        public virtual bool Remove(long guid, bool destory)
        {
            var user = Find(guid);
            if (user != null)
                return Remove(user, destory);

            return false;
        }
        /// <summary>
        /// Removes by the user's current Guid and logs the new count; destory set to true also
        /// destroys the user.
        /// </summary>
        public virtual bool Remove(JUser user, bool destory = true)
        {
            if (user != null)
            {
                _users.Remove(user.Guid);
                JLogger.WriteFormat("[{0}] User_remove({1})(Count:{2})", LogTag, user.Guid, UserCount);

                if (destory)
                    user.Destroy();

                return true;
            }
            return false;
        }
        public virtual void Clear(bool destory)
        {
            // Users are destroyed before the dictionary is cleared, so each is still in the group
            // while being destroyed.
            if (destory)
                _users.Values.ForEach((u) => { u.Destroy(); });

            _users.Clear();
        }
        public virtual IEnumerable<JUser> ToList()
        {
            // Returns the live value collection rather than a copy, so adding or removing users
            // while enumerating it throws.
            return _users.Values;
        }
        public virtual JUser Find(long guid)
        {
            if (Exist(guid))
                return _users[guid];

            return null;
        }
        /// <summary>
        /// Linear scan comparing each stored TCP client by reference; the first match wins.
        /// </summary>
        public virtual JUser Find(JNetPeer netpeer)
        {
            foreach (var item in _users.Values)
            {
                if (item._tcp_client == netpeer)
                    return item;
            }
            return null;
        }

        public virtual bool Exist(long guid)
        {
            return _users.ContainsKey(guid);
        }

        public virtual void Broadcast(JNetMessage message)
        {
            foreach (var user in _users.Values)
            {
                if (user != null)
                    user.NetSendMessage(message);
            }
        }
        public virtual void Broadcast(JNetMessage message, JNetPeer except)
        {
            foreach (var user in _users.Values)
            {
                // Skips null entries and the user whose client is the excluded peer.
                if (user != null && user._tcp_client != except)
                    user.NetSendMessage(message);
            }
        }
    }
}
