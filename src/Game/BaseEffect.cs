/*
 * Serializable record pairing an effect file name, an adult-variant file name and a description.
 */
namespace Zensator.Game {
    using System;
    
    
    [Serializable()]
    public class BaseEffect {
        
        public string EffectFileName;
        
        public string AdultEffectFileName;
        
        public string Desc;
    }
}
