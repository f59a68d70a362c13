// What each program's scene holds: the root component and the settings its inspector would hold.
using System;
using System.Collections.Generic;
using UnityEngine;
using Zensator;

namespace Start
{
    public static class Scenes
    {
        static readonly Dictionary<string, Func<StartOptions, Component>> _scenes = new Dictionary<string, Func<StartOptions, Component>>
        {
            { "EngineServer", EngineServer },
        };

        public static IEnumerable<string> Names => _scenes.Keys;

        public static Component Create(StartOptions options)
        {
            return _scenes.TryGetValue(options.Name, out var create) ? create(options) : null;
        }

        // The scene's objects are loaded inactive, their inspector settings are applied, then they wake up.
        static T CreateRoot<T>(string name, Action<T> settings) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var root = go.AddComponent<T>();
            settings?.Invoke(root);
            go.SetActive(true);
            return root;
        }

        static Component EngineServer(StartOptions options)
        {
            return CreateRoot<JServerRoot>("EngineServer", root =>
            {
                if (options.Port > 0) root.NetSetting.FieldServerPort = options.Port;
            });
        }
    }
}
