// Stand-in for UnityEngine.Video.VideoPlayer (the engine is not available here). Nothing is
// decoded: Prepare checks that the file at url exists, and a prepared clip has no frames, so
// playing runs the clock on the frame loop and ends at once at the clip's length of 0 (or keeps
// playing when looping). A missing file leaves the player unprepared, and Play does nothing.
using System;
using System.IO;

namespace UnityEngine.Video
{
    public class VideoPlayer : MonoBehaviour
    {
        bool _prepared;
        bool _playing;

        public string url { get; set; }

        public bool playOnAwake { get; set; } = true;

        public bool isLooping { get; set; }

        public VideoRenderMode renderMode { get; set; } = VideoRenderMode.MaterialOverride;

        public RenderTexture targetTexture { get; set; }

        /// <summary>The texture frames go to: the target texture in RenderTexture mode.</summary>
        public Texture texture => renderMode == VideoRenderMode.RenderTexture ? targetTexture : null;

        /// <summary>Playback position in seconds.</summary>
        public double time { get; set; }

        public ulong frameCount => 0;

        public float frameRate => 0f;

        public bool isPrepared => _prepared;

        public bool isPlaying => _playing;

        double length => frameRate > 0f ? frameCount / frameRate : 0.0;

        public void Prepare()
        {
            _prepared = FileExists(url);
            if (!_prepared)
                Debug.LogError($"VideoPlayer cannot read {url}");
        }

        public void Play()
        {
            if (!_prepared)
                Prepare();
            if (_prepared)
                _playing = true;
        }

        public void Pause()
        {
            _playing = false;
        }

        public void Stop()
        {
            _playing = false;
            time = 0.0;
        }

        void Update()
        {
            if (!_playing)
                return;

            time += Time.deltaTime;
            if (time < length)
                return;
            if (isLooping)
                time = length > 0.0 ? time % length : 0.0;
            else
                Stop();
        }

        /// <summary>url is a file URL ("file:///..." with any number of slashes) or a plain path.</summary>
        static bool FileExists(string location)
        {
            if (string.IsNullOrEmpty(location))
                return false;
            string path = location;
            if (path.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                path = Uri.UnescapeDataString(path.Substring(5)).TrimStart('/');
                // Keep a drive letter (C:/...) as is; elsewhere the path is rooted at "/".
                if (!(path.Length > 1 && path[1] == ':'))
                    path = "/" + path;
            }
            return File.Exists(path);
        }
    }
}
