namespace Zensator
{
    /// <summary>
    /// Something that runs over time and can be started, paused, resumed and stopped.
    /// </summary>
    public interface IPlayable
    {
        void Play();
        void Pause();
        void Resume();
        void Stop();
    }
}
