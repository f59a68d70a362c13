using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Zensator
{
    /// <summary>
    /// Opens and closes windows by type. A window of type T is made from the prefab
    /// "GuiPath/T.prefab" through JAssetManager and put under one screen canvas that outlives
    /// scene loads, together with the black curtain that FadeOutAsync and FadeInAsync move.
    /// </summary>
    public class JWindowManager : JSingleton<JWindowManager>
    {
        private const float _defaultFadeTime = 0.5f;

        private Transform _root;
        private CanvasGroup _curtain;
        /// <summary>
        /// Counts fades, so a fade started later takes the curtain over from one still running.
        /// </summary>
        private int _fadeVersion;
        /// <summary>
        /// Windows whose prefab is still loading, so asking again waits for the same window
        /// instead of making a second one.
        /// </summary>
        private Dictionary<Type, Task<JWindow_base>> _loadingWindows = new Dictionary<Type, Task<JWindow_base>>();

        /// <summary>
        /// Made on first use and kept across scene loads, so a scene can change behind the
        /// curtain.
        /// </summary>
        protected Transform Root
        {
            get
            {
                if (_root == null)
                {
                    var go = new GameObject("JWindowManager");
                    // The screen canvas every window and the curtain hang under.
                    go.AddComponent<Canvas>();
                    Object.DontDestroyOnLoad(go);
                    _root = go.transform;
                }
                return _root;
            }
        }

        protected CanvasGroup Curtain
        {
            get
            {
                if (_curtain == null)
                {
                    var go = new GameObject("FadeCurtain");
                    var rect = go.AddComponent<RectTransform>();
                    rect.SetParent(Root);
                    stretch(rect);
                    go.AddComponent<Image>().color = Color.black;
                    _curtain = go.AddComponent<CanvasGroup>();
                    _curtain.alpha = 0f;
                    go.SetActive(false);
                }
                return _curtain;
            }
        }

        /// <summary>
        /// Darkens the screen.
        /// </summary>
        public async Task FadeOutAsync(float fadeTime = _defaultFadeTime)
        {
            await fadeAsync(1f, fadeTime);
        }

        /// <summary>
        /// Clears the screen again, then tells every shown window through FadeEnd.
        /// </summary>
        public async Task FadeInAsync(float fadeTime = _defaultFadeTime)
        {
            if (false == await fadeAsync(0f, fadeTime))
                return;

            foreach (var window in JObjectManager.ObjectList().OfType<JWindow_base>().Where(w => w != null && w.IsActive).ToList())
            {
                window.FadeEnd();
            }
        }

        /// <summary>
        /// Shows the window of type T, loading its prefab first when no such window exists yet.
        /// A window that has to be loaded shows up once its prefab is in, a frame or more later.
        /// fullScreen stretches the window over the whole canvas.
        /// </summary>
        public void OpenWindow<T>(bool fullScreen = false) where T : JWindow_base
        {
            openWindowAsync<T>(fullScreen).WrapErrors();
        }

        /// <summary>
        /// OpenWindow that can be awaited: gives the window once it is shown, or null when its
        /// prefab cannot be loaded.
        /// </summary>
        public Task<T> OpenWindowAsync<T>(bool fullScreen = false) where T : JWindow_base
        {
            return openWindowAsync<T>(fullScreen);
        }

        /// <summary>
        /// OpenWindowAsync that places the window at (x, y) on the canvas.
        /// </summary>
        public async Task<T> OpenWindowAsync<T>(float x, float y) where T : JWindow_base
        {
            var window = await openWindowAsync<T>(false);
            if (window != null)
            {
                placeWindow(window, x, y);
            }
            return window;
        }

        /// <summary>
        /// Shows again a window that is already there, placed at (x, y) on the canvas.
        /// </summary>
        public void OpenWindow(JWindow_base window, float x, float y, bool fullScreen = false)
        {
            if (window == null)
                return;

            placeWindow(window, x, y);
            showWindow(window, fullScreen);
        }

        /// <summary>
        /// The window of type T that is there (shown or hidden), or null.
        /// </summary>
        public T FindWindow<T>() where T : JWindow_base
        {
            return findWindow<T>();
        }

        /// <summary>
        /// Whether a window of type T is there and shown.
        /// </summary>
        public bool IsOpends<T>() where T : JWindow_base
        {
            var window = findWindow<T>();
            return window != null && window.IsActive;
        }

        /// <summary>
        /// Hides the window of type T when it is shown; otherwise shows it (loading it first when
        /// needed) at (x, y) on the canvas. Gives the window, or null when it was hidden or cannot
        /// be loaded.
        /// </summary>
        public async Task<T> ToggleWindowAsync<T>(float x, float y) where T : JWindow_base
        {
            if (IsOpends<T>())
            {
                CloseWindow<T>(false);
                return null;
            }

            var window = await openWindowAsync<T>(false);
            var rect = window == null ? null : window.GetComponent<RectTransform>();
            if (rect != null)
            {
                rect.anchoredPosition = new Vector2(x, y);
            }
            return window;
        }

        /// <summary>
        /// Shows a window made from the given prefab (set in an inspector rather than loaded by
        /// type). A window of the prefab's window type that is already there is shown instead of
        /// making another. Returns null when the prefab holds no window.
        /// </summary>
        public JWindow_base OpenWindowPrefab(GameObject prefab, bool fullScreen)
        {
            var prefab_window = prefab == null ? null : prefab.GetComponent<JWindow_base>();
            if (prefab_window == null)
            {
                JLogger.WriteError("[JWindowManager] No window in prefab:{0}", prefab == null ? "null" : prefab.name);
                return null;
            }

            var window_type = prefab_window.GetType();
            var window = JObjectManager.ObjectList().OfType<JWindow_base>()
                .FirstOrDefault(w => w != null && w != prefab_window && w.GetType() == window_type);
            if (window == null)
            {
                var go = Object.Instantiate(prefab, Root);
                go.name = window_type.Name;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                window = go.GetComponent<JWindow_base>();
            }

            showWindow(window, fullScreen);
            return window;
        }

        /// <summary>
        /// Closes through the window itself, so a window's own CloseWindow override runs too.
        /// </summary>
        public void CloseWindow<T>(bool destroy = false) where T : JWindow_base
        {
            var window = findWindow<T>();
            if (window != null)
            {
                window.CloseWindow(destroy);
            }
        }

        /// <summary>
        /// Hides the window, or destroys it: it leaves the object registry at once and its
        /// GameObject goes at the end of the frame, so opening the same type again makes a new one.
        /// </summary>
        public void CloseWindow(JWindow_base window, bool destroy)
        {
            if (window == null)
                return;

            if (destroy)
            {
                window.Destroy();
            }
            else
            {
                window.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Hangs the object straight under the window canvas, in front of every window, keeping
        /// where it is on the screen (e.g. a drag's floating point drawn above its window).
        /// </summary>
        public void MoveToCanvas(Transform target)
        {
            if (target == null)
                return;

            target.SetParent(Root, true);
            target.SetAsLastSibling();
        }

        /// <summary>
        /// Every message gets a box of its own, so a second message never takes over a box that is
        /// still waiting for an answer. callback gets the button pressed.
        /// </summary>
        public void ShowMessageBox(eMessageBoxType type, string message, Action<eMessageBoxButton> callback = null)
        {
            JLogger.Write("[MessageBox]{0}", message);
            showMessageBoxAsync(type, message, callback).WrapErrors();
        }

        private async Task showMessageBoxAsync(eMessageBoxType type, string message, Action<eMessageBoxButton> callback)
        {
            var box = await instantiateWindowAsync<JWindow_MessageBox>();
            if (box == null)
                return;

            box.SetMessage(type, message, callback);
            showWindow(box, false);
        }

        private async Task<T> openWindowAsync<T>(bool fullScreen) where T : JWindow_base
        {
            var window = findWindow<T>();
            if (window == null)
            {
                Task<JWindow_base> loading;
                if (false == _loadingWindows.TryGetValue(typeof(T), out loading))
                {
                    loading = loadWindowAsync<T>();
                    _loadingWindows[typeof(T)] = loading;
                }
                window = await loading as T;
            }
            if (window == null)
                return null;

            showWindow(window, fullScreen);
            return window;
        }

        private async Task<JWindow_base> loadWindowAsync<T>() where T : JWindow_base
        {
            try
            {
                return await instantiateWindowAsync<T>();
            }
            finally
            {
                _loadingWindows.Remove(typeof(T));
            }
        }

        /// <summary>
        /// Windows are JEntities, so each one is in JObjectManager from its Awake on, whether this
        /// manager made it or the scene holds it.
        /// </summary>
        private T findWindow<T>() where T : JWindow_base
        {
            return JObjectManager.ObjectList().OfType<T>().FirstOrDefault(w => w != null);
        }

        private async Task<T> instantiateWindowAsync<T>() where T : JWindow_base
        {
            var prefab_name = getPrefabName(typeof(T));
            // Cached, so a window opened again is not loaded again.
            var window = await JAssetManager.InstantiateAsync<T>(prefab_name, Vector3.zero, Quaternion.identity, Root, true);
            if (window == null)
            {
                JLogger.WriteError("[JWindowManager] No window prefab:{0}", prefab_name);
                return null;
            }

            window.gameObject.name = typeof(T).Name;
            window.transform.localPosition = Vector3.zero;
            window.transform.localScale = Vector3.one;
            return window;
        }

        /// <summary>
        /// A window class may declare a static GuiPath of its own, hiding JWindow_base.GuiPath;
        /// the nearest one up the class chain is used.
        /// </summary>
        private static string getPrefabName(Type window_type)
        {
            string gui_path = null;
            for (var type = window_type; type != null; type = type.BaseType)
            {
                var property = type.GetProperty("GuiPath", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (property != null)
                {
                    gui_path = property.GetValue(null) as string;
                    break;
                }
            }

            if (string.IsNullOrEmpty(gui_path))
                return window_type.Name + ".prefab";
            return gui_path.TrimEnd('/') + "/" + window_type.Name + ".prefab";
        }

        /// <summary>
        /// Puts the window in front of the others, but never in front of a curtain that is up.
        /// </summary>
        private void showWindow(JWindow_base window, bool fullScreen)
        {
            if (fullScreen)
            {
                stretch(window.GetComponent<RectTransform>());
            }

            window.transform.SetAsLastSibling();
            window.Open();

            if (_curtain != null && _curtain.gameObject.activeSelf)
            {
                _curtain.transform.SetAsLastSibling();
            }
        }

        private static void placeWindow(JWindow_base window, float x, float y)
        {
            var rect = window.GetComponent<RectTransform>();
            if (rect != null)
            {
                rect.anchoredPosition = new Vector2(x, y);
            }
            else
            {
                window.transform.localPosition = new Vector3(x, y, 0f);
            }
        }

        /// <summary>
        /// Returns false when a later fade took the curtain over before this one ended.
        /// </summary>
        private async Task<bool> fadeAsync(float target_alpha, float fade_time)
        {
            var curtain = Curtain;
            var version = ++_fadeVersion;

            curtain.gameObject.SetActive(true);
            curtain.transform.SetAsLastSibling();

            var start_alpha = curtain.alpha;
            for (float time = 0f; time < fade_time; time += Time.deltaTime)
            {
                curtain.alpha = Mathf.Lerp(start_alpha, target_alpha, time / fade_time);
                await new WaitForUpdate();

                if (version != _fadeVersion || curtain == null)
                    return false;
            }
            curtain.alpha = target_alpha;

            // A clear curtain is switched off, so it no longer catches clicks meant for the windows.
            if (target_alpha <= 0f)
            {
                curtain.gameObject.SetActive(false);
            }
            return true;
        }

        private static void stretch(RectTransform rect)
        {
            if (rect == null)
                return;

            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
            rect.anchoredPosition = Vector2.zero;
        }
    }
}
