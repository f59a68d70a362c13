/*
 * Holds game-wide settings as public fields and exposes read-only lookups over them. The scalar
 * getters return a field unchanged. The base sound and effect lookups return null when their list
 * is empty; otherwise they index the list directly, so an index past the end of a non-empty list
 * throws ArgumentOutOfRangeException. FindBaseActionFileName uses a class type's integer value as
 * an index into the eight-slot BaseActionFiles array, so a value of 8 or more throws
 * IndexOutOfRangeException.
 */
namespace Zensator.Game {
    using System;
    using System.Collections.Generic;
    
    
    [Serializable()]
    public class JDataInfo_GameBase {
        
        public int PCLevelMax;
        
        public bool ExecuteTutorial;
        
        public string TitleBGMFileName;
        
        /// <summary>
        /// Sized to five slots up front; each slot stays null until something fills it.
        /// </summary>
        public string[] LoadingBGMFileName = new string[5];
        
        public int PvpDropPackageKey;
        
        public int ExtendableWarehouseSlot;
        
        public float AttackDurabilityDecreaseRate;
        
        public float DamageDurabilityDecreaseRate;
        
        public int DestructionBattleItemKey;
        
        public List<BaseSound> BaseSounds = new List<BaseSound>();
        
        public List<IntruderDrop> IntruderDrops = new List<IntruderDrop>();
        
        /// <summary>
        /// One file per player class, read by FindBaseActionFileName with the
        /// eAvatarPlayerClassType value as the index; entries start null.
        /// </summary>
        public string[] BaseActionFiles = new string[8];
        
        public List<BaseEffect> BaseEffects = new List<BaseEffect>();
        
        public int MentoDropPackageKey;
        
        public int FindPCMaxLevel() {
            return this.PCLevelMax;
        }
        
        public int FindExtendableWarehouseSlot() {
            return this.ExtendableWarehouseSlot;
        }
        
        public bool IsExecuteTutorial() {
            return this.ExecuteTutorial;
        }
        
        public string FindBaseSoundFileName(int idx) {
            if ((this.BaseSounds.Count == 0)) {
                return null;
            }
            return this.BaseSounds[idx].SoundFileName;
        }
        
        public string FindBaseSoundDesc(int idx) {
            if ((this.BaseSounds.Count == 0)) {
                return null;
            }
            return this.BaseSounds[idx].Desc;
        }
        
        public string FindBaseActionFileName(eAvatarPlayerClassType pcType) {
            return this.BaseActionFiles[((int)(pcType))];
        }
        
        public string FindBaseEffectFileName(int idx) {
            if ((this.BaseEffects.Count == 0)) {
                return null;
            }
            return this.BaseEffects[idx].EffectFileName;
        }
        
        /// <summary>
        /// Reads the same BaseEffects entry as FindBaseEffectFileName and FindBaseEffectDesc, so
        /// one index selects the normal file, the adult file and the description together.
        /// </summary>
        public string FindBaseAdultEffectFileName(int idx) {
            if ((this.BaseEffects.Count == 0)) {
                return null;
            }
            return this.BaseEffects[idx].AdultEffectFileName;
        }
        
        public string FindBaseEffectDesc(int idx) {
            if ((this.BaseEffects.Count == 0)) {
                return null;
            }
            return this.BaseEffects[idx].Desc;
        }
    }
}
