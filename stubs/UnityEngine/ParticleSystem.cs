// Stand-in for UnityEngine's ParticleSystem (the engine is not available here): an effect that is either playing or
// stopped; no particles are made or drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
