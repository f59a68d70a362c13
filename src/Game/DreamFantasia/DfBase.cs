/*
 * Game base for the DreamFantasia project, holding the village scene name and an
 * avatar-type-to-key table.
 */
using Zensator;

namespace Zensator.Game.DreamFantasia
{
    public class DfBase : JGameBase
    {
        public static string SceneName_Village = "DreamFantasiaVillage";

        /// <summary>
        /// The enum value indexes a seven-entry table, so values outside 0 to 6 throw
        /// IndexOutOfRangeException.
        /// </summary>
        public static int ToAvatarKey(eAvatarType avatarType)
        {
            return new[]
            {
                22000110, 22000120, 22000210, 22000220, 22000230, 22000240, 22000250
            }[(int) avatarType];
        }
    }
}
