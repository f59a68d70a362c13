// Stand-in for DOTween's updater: a hidden "[DOTween]" object, made on the first tween and kept
// across scene loads, that steps every running tween in its Update by Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent _instance;

        readonly List<Tween> _tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (_instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<DOTweenComponent>();
            }
            _instance._tweens.Add(tween);
        }

        /// <summary>Kills every running tween found by id; with complete they jump to their end first.</summary>
        internal static int Kill(object id, bool complete)
        {
            if (_instance == null)
                return 0;

            var found = _instance._tweens.FindAll(tween => Equals(tween.id, id));
            foreach (var tween in found)
            {
                tween.Kill(complete);
                _instance._tweens.Remove(tween);
            }
            return found.Count;
        }

        void Update()
        {
            // Tweens added while stepping (e.g. from a callback) wait for the next frame.
            var running = _tweens.ToArray();
            float dt = Time.deltaTime;
            foreach (var tween in running)
            {
                if (!tween.Step(dt))
                    _tweens.Remove(tween);
            }
        }
    }
}
