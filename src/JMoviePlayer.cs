/*
 * Plays a video from the streaming assets folder onto a RawImage through Unity's VideoPlayer.
 * Start or the first Play builds a child VideoPlayer that renders into a RenderTexture sized to
 * the image. Playing then prepares the clip in a coroutine, shows the image, starts playback,
 * optionally pauses on the first frame and raises _event_ready. _playing tracks state for Stop and
 * OnDisable, and only the Unity plugin type does anything.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Zensator
{
    /// <summary>
    /// 영상을 출력해 줍니다.
    /// output image 를 설정해줘야 합니다.
    /// </summary>
    public class JMoviePlayer : MonoBehaviour
    {
        public eMoviePluginType _plugin_type = eMoviePluginType.Unity;  // 비디오 재생 플러그인

        public RawImage _output_image = null;       // 재생할 비디오 출력용 화면
        public string _video_path;                  // 비디오 파일 경로

        public bool _auto_play = false;             // 재생 시작 여부
        public bool _pause_firstframe = false;      // 첫 프레임에서 포즈할지 여부

        protected bool _playing = false;            // 재생 여부

        public bool IsPlaying { get { return _playing; } }  // 재생 여부 확인

        public Action   _event_ready;                        // 재생 준비 완료 이벤트

        private bool    _video_ready = false;       // 재생 준비 여부 확인
        public bool     _looping = true;    // 반복 재생 여부

        public long Length // 전체 플레이타임
        {
            get
            {
                if (_unity_player != null)
                {
                    // Whole seconds are truncated before scaling to milliseconds: 250 frames at 30
                    // fps is 8.33 s, cast to 8, giving 8000.
                    return (long)(_unity_player.frameCount / _unity_player.frameRate) * 1000;
                }

                return 0;
            }
        }
        public float LengthInTime  // 전체 플레이 시간
        {
            get { return Length / 1000.0f; }
        }
        public bool Loop // 반복 재생 여부
        {
            get { return _unity_player != null ? _unity_player.isLooping : false; }
            set { if (_unity_player != null) _unity_player.isLooping = value; }
        }

        #region unity player
        public VideoPlayer _unity_player = null;

        public virtual void Start()
        {
            // Skips setup if a VideoPlayer already exists; with no output image set,
            // initialization leaves the player null.
            if (!IsInitialized())
            {
                InitMediaPlayer(_output_image);
                if (_auto_play)
                    Play(_pause_firstframe);
            }
        }

        public virtual bool IsInitialized()
        {
            if (_plugin_type == eMoviePluginType.Unity && _unity_player != null)
            {
                return true;
            }

            return false;
        }

        public virtual void InitMediaPlayer(RawImage ui_image)
        {
            if (_plugin_type == eMoviePluginType.Unity)
            {
                unityplayer_initialize(ui_image);
            }
        }

        public virtual void OnEnable()
        {
            _playing = false;

            if (null == _output_image)
            {
                // Falls back to the first RawImage among the children, inactive ones included.
                _output_image = GetComponentInChildren<RawImage>(true);
            }
        }

        public virtual void OnDisable()
        {
            if (IsPlaying)
            {
                Stop();
            }
        }

        public virtual void Play(string path)
        {
            if (path != _video_path)
            {
                // A new path stops any current playback and resets _playing before the new clip
                // starts; the first frame is not paused on this route.
                OnDisable();
                OnEnable();
            }

            _video_path = path;
            Play(false);
        }

        public virtual void Play()
        {
            Play(_pause_firstframe);
        }

        public virtual void Play(bool pause_firstframe)
        {
            if (!IsInitialized())
            {
                InitMediaPlayer(_output_image);
            }

            _pause_firstframe = pause_firstframe;

            if (_plugin_type == eMoviePluginType.Unity)
            {
                playImpl_unity();
            }
        }

        public virtual void Pause()
        {
            if (_plugin_type == eMoviePluginType.Unity)
            {
                pauseImpl_unity();
            }
        }

        public virtual void Stop()
        {
            if (_plugin_type == eMoviePluginType.Unity)
            {
                stopImpl_unity();
            }
        }

        public virtual void SetPlayerTime(long playedTime)
        {
            if (_plugin_type == eMoviePluginType.Unity)
            {
                if (_unity_player == null)
                    return;

                // Milliseconds in, seconds out: 1500 seeks to 1.5 s.
                _unity_player.time = playedTime / 1000.0;
            }
        }

        private string getMovieFullPath()
        {
            string path = "";
            if (_plugin_type == eMoviePluginType.Unity)
            {
                path = _video_path.Replace('\\', '/');
            }

            return path;
        }

        /// <summary>
        /// Yields each frame until the first playback has started.
        /// </summary>
        public System.Collections.IEnumerable PauseOnReady()
        {
            while (!_video_ready)
            {
                yield return null;
            }

            yield break;
        }

        void unityplayer_initialize(RawImage ui_image)
        {
            _output_image = ui_image;

            if (null == _output_image)
            {
                return;
            }

            GameObject go = new GameObject("MoviePlayer");
            _unity_player = go.AddComponent<VideoPlayer>();
            _unity_player.transform.parent = this.transform;

            // render mode - texture
            _unity_player.renderMode = VideoRenderMode.RenderTexture;
            // Sized from the output image's rectangle.
            _unity_player.targetTexture = new RenderTexture((int)((RectTransform)ui_image.transform).rect.width, (int)((RectTransform)ui_image.transform).rect.height, 24);
            // Copies the inspector looping flag at creation; later changes go through Loop.
            _unity_player.isLooping = _looping;

            // Kept hidden until the playback coroutine has prepared the clip and assigned its
            // texture.
            _output_image.enabled = false;
        }

        private void playImpl_unity()
        {
            // VideoPlayer 는 다른 스트림에서 로드 시 file 을  요구함..
            string videopath = string.Empty;
            videopath = "file:///" + Application.streamingAssetsPath;
            videopath = videopath + "/" + _video_path;

            _unity_player.url = videopath;
            StartCoroutine( unity_player_playVideo() );
        }

        private void stopImpl_unity()
        {
            if (_unity_player == null)
                return;

            _playing = false;

            _unity_player.Stop();
            // Seeks back to time 0 after stopping.
            SetPlayerTime(0);
        }

        private void pauseImpl_unity()
        {
            if (_unity_player == null)
                return;

            if(_unity_player.isPlaying)
            {
                _unity_player.Pause();
            }
            // _playing is cleared even when the player was not playing, so OnDisable will not call
            // Stop afterwards.
            _playing = false;
        }

        private System.Collections.IEnumerator unity_player_playVideo()
        {
            // Prepare loads the clip without starting it; Play is called only once isPrepared is
            // true, so the texture below exists.
            _unity_player.playOnAwake = false;
            _unity_player.Prepare();

            WaitForSeconds waitTime = new WaitForSeconds(1);

            // Checked once a second until preparation has finished.
            while (!_unity_player.isPrepared)
            {
                Debug.Log("Preparing Movie");
                yield return waitTime;
            }

            Debug.Log("Done Preparing Movie ");

            _output_image.texture = _unity_player.texture;
            _unity_player.Play();

            _playing = true;

            if (_pause_firstframe)
            {
                // Pausing right after Play leaves the first frame on screen; Pause sets _playing
                // back to false.
                this.Pause();
            }

            _output_image.enabled = true;
            // The first-frame pause applies to one start only; the flag is cleared so later Play
            // calls without an argument do not pause.
            _pause_firstframe = false;

            if (null != _event_ready)
            {
                _event_ready();
            }

            // PauseOnReady waits on this flag, which turns true after the first start.
            _video_ready = true;

            Debug.Log("Done Playing Movie ");
        }

        #endregion unity player
    }
}
