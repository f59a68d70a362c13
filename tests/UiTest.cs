using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zensator;

namespace Tests
{
    public class UiTest : IDisposable
    {
        public void Dispose()
        {
            EngineLoop.FrameTime = 0f;
            Frames.Reset();
        }

        [Fact]
        public void HudStartShowsLabelsOverTheirTargetsAndDamageNumbersThatGo()
        {
            Scenes.Create(StartOptions.Parse(new[] { "Hud" }));
            Frames.RunUntil(() => Time.time >= 0.3f);

            var hero = GameObject.Find("Hero").transform;
            var label = JEntitySingleton<JHeadUpDisplayManager>.Instance.GetHudCanvas(eHudType.Overlay2D).FindHud(hero);
            Assert.Equal(Camera.main.WorldToScreenPoint(hero.position + new Vector3(0f, 2f, 0f)), label.transform.position);
            // The world canvas shows the label 10 units from the camera and hides the one 40 units away.
            var world = GameObject.Find("WorldHud").GetComponent<JHeadUpDisplayCanvas>();
            Assert.True(world.FindHud(hero).gameObject.activeSelf);
            Assert.False(world.FindHud(GameObject.Find("Monster").transform).gameObject.activeSelf);

            var numbers = label.GetComponentsInChildren<JDamageFont>();
            Assert.Equal(new[] { "10", "11", "12", "13", "14", "Miss" }, numbers.Select(n => n._text.text));
            Assert.Equal(new[] { 25, 25, 30, 30, 25, 25 }, numbers.Select(n => n._text.fontSize));

            // Destroying the World3D canvas made on the root canvas leaves that canvas with the manager and the label.
            var manager = JEntitySingleton<JHeadUpDisplayManager>.Instance;
            manager.DestroyHudCanvas(manager.GetHudCanvas(eHudType.World3D));
            int frame = Time.frameCount;
            Frames.RunUntil(() => Time.frameCount > frame);
            Assert.True(manager != null && label != null);

            Frames.RunUntil(() => EngineLoop.IsQuitting);
            Assert.Empty(label.GetComponentsInChildren<JDamageFont>(true));
        }

        // Fading and growing used to step 0.02 a frame whatever VisibleTime was: at 20 frames a second a critical
        // number (0.3 s) was destroyed still 88% opaque, and "Miss" (0.5 s) had only grown to a fifth of its size.
        [Fact]
        public void DamageNumbersFadeOutAndGrowInWithinTheirVisibleTime()
        {
            EngineLoop.FrameTime = 0.05f;
            Scenes.Create(StartOptions.Parse(new[] { "Hud" }));
            var lastAlpha = new Dictionary<string, float>();
            var largestScale = new Dictionary<string, float>();
            Frames.RunUntil(() =>
            {
                foreach (var number in UnityEngine.Object.FindObjectsOfType<JDamageFont>())
                {
                    lastAlpha[number._text.text] = number._text.color.a;
                    largestScale[number._text.text] = Math.Max(largestScale.GetValueOrDefault(number._text.text), number.transform.localScale.x);
                }
                return EngineLoop.IsQuitting;
            });

            Assert.Equal(6, lastAlpha.Count);
            Assert.All(lastAlpha, pair => Assert.True(pair.Value < 0.2f, pair.Key + " left at alpha " + pair.Value));
            Assert.Equal(1f, largestScale["Miss"]);
        }

        // A jumping number used to land on the fixed point (0, 150, 0) of its label, whatever place it appeared at.
        [Fact]
        public void JumpingDamageNumberLandsAboveWhereItAppeared()
        {
            Scenes.Create(StartOptions.Parse(new[] { "Hud" }));
            Frames.RunUntil(() => Time.time >= 0.1f);
            var manager = JEntitySingleton<JHeadUpDisplayManager>.Instance;
            var label = manager.GetHudCanvas(eHudType.Overlay2D).FindHud(GameObject.Find("Hero").transform);

            manager.MakeDamageFont(label, eDFAppearPosition.None, eDFAnimationOption.Jump, "Jump", Color.white, 25);
            var number = label.GetComponentsInChildren<JDamageFont>().Single(n => n._text.text == "Jump");
            var appeared = number.transform.localPosition;
            float landed = Time.time + number.VisibleTime + 0.1f;
            Frames.RunUntil(() => Time.time >= landed);

            Assert.True(appeared + new Vector3(0f, 150f, 0f) == number.transform.localPosition, "appeared at " + appeared + ", landed at " + number.transform.localPosition);
        }

        [Fact]
        public void WindowsStartRunsPopupsLoadingFocusAndButtonLocks()
        {
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Scenes.Create(StartOptions.Parse(new[] { "Windows" }));
                Frames.RunUntil(() => EngineLoop.IsQuitting);
            }
            finally
            {
                Console.SetOut(console);
            }
            var lines = output.ToString().Split(Environment.NewLine);

            Assert.Contains("[Popup] created: open Notice(Normal, layer -1), Confirm(Layer, layer 0), Confirm(Layer, layer 1); top layer 1", lines);
            Assert.Contains("[Popup] notice deleted: open Confirm(Layer, layer 0); top layer 0", lines);
            var popups = JPopupManager._instance;
            Assert.Single(popups._openPopups);
            Assert.Equal("BG", popups._openPopups[0].transform.GetChild(0).name);

            // A question asked while another is open is dropped; its answer runs the first one's callback.
            Assert.Contains("[Popup] PopupManager shows 'Leave the room?'", lines);
            Assert.Single(lines, "[Popup] confirmed");
            Assert.Contains("[Popup] PopupManager shows 'Saved.'", lines);

            Assert.Contains("[Loading] 46 % (slider 0.456)", lines);
            Assert.False(JWindow_Loading.Instance.IsActive);

            Assert.Contains("[Window] Inventory focused: back to front Status, Inventory", lines);
            // The lock that was not unlocked times out; the one unlocked before its time never does.
            Assert.Single(lines, "[Window] Status: lock timed out");
            Assert.DoesNotContain("[Window] Status: unlocked lock timed out", lines);
            Assert.All(GameObject.Find("Status").GetComponentsInChildren<Button>(), button => Assert.True(button.interactable));
        }
    }
}
