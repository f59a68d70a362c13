/*
 * Declares only the nested NSelectedCharacter, which groups a slot's root object, its active,
 * inactive and selected objects, and an avatar key.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Zensator.Game.JOne
{
    public class JWindow_CharacterCreation : JWindow_base
    {
        public class NSelectedCharacter
        {
            public GameObject MyGo;
            public GameObject ActiveGo;
            public GameObject DeActiveGo;
            public GameObject SelectedGo;
            public int AvatarKey;
        }
       
    }
}
