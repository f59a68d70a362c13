/*
 * Finds attachment points on a pawn and parents attachments to them. Named sockets come from
 * JAttachmentSocket components in the hierarchy, indexed by SocketName on first use. A name not
 * yet indexed is looked up by transform name, tagged with a socket component and added to the
 * index. Human-body sockets come from the pawn animator's bone transforms, and link attachments
 * supply their own transform. Attach reparents an attachment to the socket it finds; Detach
 * reparents it to a given parent or to the scene root.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zensator
{
        [RequireComponent(typeof(JPawn))]
        public class JPawnAttachmentController : JPawnComponent
        {
                protected Dictionary<string, JAttachmentSocket> _customSockets;

                public virtual Dictionary<string, JAttachmentSocket> CustomSockets
                {
                        get
                        {
                                // Built on first access and then kept. Sockets added to the
                                // hierarchy later are picked up only through FindCustomSocket.
                                if (_customSockets == null)
                                        findAllCustomSockets();
                                return _customSockets;
                        }
                }

                private void findAllCustomSockets()
                {
                        _customSockets = new Dictionary<string, JAttachmentSocket>();
                        // GetComponentsInChildren includes this object and, by default, only
                        // active ones. The first socket found with a given name wins.
                        JAttachmentSocket[] sockets = GetComponentsInChildren<JAttachmentSocket>();
                        foreach (var socket in sockets)
                        {
                                if (!_customSockets.ContainsKey(socket.SocketName))
                                        _customSockets.Add(socket.SocketName, socket);
                        }
                }

                public Transform FindHumanSocket(HumanBodyBones bone)
                {
                        // Returns null when the pawn has no animator.
                        if (null == PawnAnimation) return null;

                        return PawnAnimation.UnityAnimator.GetBoneTransform(bone);
                }

                public Transform FindCustomSocket(string socketName)
                {
                        if (!CustomSockets.ContainsKey(socketName))
                        {
                                // Searches under the pawn by transform name. If nothing matches,
                                // the pawn's own transform is returned and nothing is cached, so
                                // the search repeats on the next call.
                                Transform t = JUtil.FindTransform(transform, socketName);
                                if (null == t)
                                {
                                        return transform;
                                }
                                else
                                {
                                        // The found transform gets a socket component (an existing
                                        // one is reused) renamed to this key. The CustomSockets
                                        // read above has already built _customSockets, so the Add
                                        // works and later calls hit the index.
                                        var attachmentSoket = t.gameObject.GetOrAddComponent<JAttachmentSocket>();
                                        attachmentSoket.SocketName = socketName;
                                        _customSockets.Add(socketName, attachmentSoket);
                                }
                        }

                        return CustomSockets[socketName].transform;
                }

                public Transform FindSocket(IAttachment attachment)
                {
                        if (attachment.AttachmentType == eAttachmentType.HumanBody)
                                return FindHumanSocket(attachment.AttachmentHumanSocketBone);
                        else if (attachment.AttachmentType == eAttachmentType.Custom)
                                return FindCustomSocket(attachment.AttachmentCustomSocketName);
                        else if (attachment.AttachmentType == eAttachmentType.Link)
                                return attachment.AttachmentLink;
                        // Unknown attachment types fall back to the pawn's transform.
                        return transform;
                }

                public void Attach(IAttachment attachment)
                {
                        Transform socketTM = FindSocket(attachment);
                        // Null comes only from a human-body lookup that finds no bone or from a
                        // null link. In that case the attachment is left where it is.
                        if (null == socketTM) return;

                        attachment.AttachmentTransform.parent = socketTM;
                        JUtil.ResetTransform(attachment.AttachmentTransform);
                }

                public void Detach(IAttachment attachment, Transform parentTM = null)
                {
                        if (attachment == null) return;
                        // A null parentTM, which is the default, moves the attachment to the scene
                        // root.
                        attachment.AttachmentTransform.parent = parentTM;
                }
        }
}
