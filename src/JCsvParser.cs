namespace Zensator
{
    /// <summary>
    /// CSV settings loader options.
    /// </summary>
    public class JCsvParser
    {
        /// <summary>
        /// When true, CSV settings are loaded asynchronously. JEngineRoot turns it off when a
        /// virtual content server answers in-process, so settings are ready as soon as they are
        /// asked for.
        /// </summary>
        public static bool SettingLoadAsync = true;
    }
}
