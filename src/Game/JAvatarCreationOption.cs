/*
 * Bundles the network data and placement settings used to build one avatar, and picks the action
 * script that avatar will run. The three-argument constructor fills the avatar, skill and item
 * data; every other field is set by direct assignment. ActionScript reads NetAvatar, so NetAvatar
 * must be assigned before that property is read.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JAvatarCreationOption
    {
        public JNetData_Avatar NetAvatar;
        public JNetData_SkillInventory NetSkillInven;
        public JNetData_ItemInventory NetItemInven;
        public JNetData_QuickSlot[] NetQuickSlots;
        public bool Lobby;
        public eAssetLoadType AssetLoadType;
        public eNetRole NetRole;
        public bool ReuseAsset;

        public JUser OwnerUser;
        public JAvatar ParentAvatar;
        public Transform ParentTM;

        public JActionScript ActionScript
        {
            get
            {
                JActionScript script;

                // The observer flag wins over the avatar key: an observer always gets the fixed
                // observer script, whatever its AvatarKey is.
                if (JBitMask.IsMaskSet(NetAvatar.MaskFlags, (int) eAvatarStatusFlag.OBSERVER))
                {
                    script = JActionScriptManager.Find("CharacterAction_Observer.XMA");
                }
                else
                {
                    script = JActionScriptManager.Find(NetAvatar.AvatarKey);
                }

                // A failed lookup is logged with the avatar key and returns null, so callers must
                // handle a missing script.
                if (script == null)
                {
                    JLogger.WriteError("Load ActionScript Failed! [AvatarKey: {0}]", NetAvatar.AvatarKey);
                    return null;
                }                    

                return script;
            }
        }

        public JAvatarCreationOption()
        {
        }

        public JAvatarCreationOption(JNetData_Avatar netAvatar, JNetData_SkillInventory netSkillInventory, JNetData_ItemInventory netItemInventory)
        {
            NetAvatar = netAvatar;
            NetSkillInven = netSkillInventory;
            NetItemInven = netItemInventory;
        }
    }
}
