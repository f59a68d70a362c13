/*
 * Checks touch input, JImageHelper's image work and JMoviePlayer, some through a started scene's
 * output and some by calling the engine objects in this test's own process. xUnit makes a new
 * instance for each test and calls Dispose after it, which clears the touch handlers, the scene
 * and the temporary folder, so tests that share these statics start clean.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;
using Zensator;

namespace Tests
{
    public class InputMediaTest : IDisposable
    {
        /// <summary>
        /// Each instance gets its own folder. Only the ImageHelper scene writes into it;
        /// MakeTexture uses it just for a path that does not exist.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "InputMediaTest-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Handlers are registered through JEventHandler's static methods, so they are removed
            // here rather than left for the next test.
            foreach (var name in new[] { JEvents.OnTouchDown, JEvents.OnTouchDrag, JEvents.OnTouchUp, JEvents.OnTouchClick })
                JEventHandler.UnregisterEvent(name);
            // Drops the EventSystem, canvas and input objects the UI test made directly, along
            // with the object registry's entries.
            Frames.Reset();
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Splits off CR for CRLF output and keeps the matching lines in their order, so
        /// Assert.Equal also checks the order of events.
        /// </summary>
        static string[] Lines(string output, string prefix) =>
            output.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.StartsWith(prefix)).ToArray();

        [Fact]
        public void TouchStartRaisesDownDragUpAndClick()
        {
            // The first touch presses at 10,10 and drags to 30,20, giving Down, Drag and Up but no
            // Click; the second does not move, so it ends with a Click. Moved is the change since
            // the last point: 30-10=20 and 20-10=10.
            using var run = new SceneRun("Touch", "--touch", "10,10 30,20", "--touch", "50,50").UntilQuit();

            Assert.Equal(new[]
            {
                "[Touch] OnTouchDown at (10.00, 10.00, 0.00) moved (0.00, 0.00, 0.00)",
                "[Touch] OnTouchDrag at (30.00, 20.00, 0.00) moved (20.00, 10.00, 0.00)",
                "[Touch] OnTouchUp at (30.00, 20.00, 0.00) moved (0.00, 0.00, 0.00)",
                "[Touch] OnTouchDown at (50.00, 50.00, 0.00) moved (0.00, 0.00, 0.00)",
                "[Touch] OnTouchUp at (50.00, 50.00, 0.00) moved (0.00, 0.00, 0.00)",
                "[Touch] OnTouchClick at (50.00, 50.00, 0.00) moved (0.00, 0.00, 0.00)",
            }, Lines(run.Output, "[Touch]"));
        }

        [Fact]
        public void TouchOnUiRaisesNothing()
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
            var panel = new GameObject("Panel", typeof(RectTransform)).AddComponent<Image>();
            panel.transform.SetParent(canvas.transform, false);
            panel.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
            var input = new GameObject("InputSystem").AddComponent<JInputSystem>();
            int events = 0;
            // Drag is not counted, so a press and release yields at most three events.
            foreach (var name in new[] { JEvents.OnTouchDown, JEvents.OnTouchUp, JEvents.OnTouchClick })
                JEventHandler.RegisterEvent(name, (Action)(() => events++));

            // The first press and release is at (20,20) over the panel; the second is at
            // (200,200), outside it.
            foreach (var (position, pressed) in new[] { (new Vector3(20, 20, 0), true), (new Vector3(20, 20, 0), false), (new Vector3(200, 200, 0), true), (new Vector3(200, 200, 0), false) })
            {
                Input.SetMousePosition(position);
                Input.SetMouseButton(0, pressed);
                EngineLoop.Step();
                EngineLoop.Step();
                // While the pointer is over the panel, no event may have been raised yet.
                if (position.x < 100) Assert.Equal(0, events);
            }

            Assert.True(input.IsPointerOverUIObject(new Vector2(20, 20)));
            // Only the press outside the panel counts: Down, Up and Click make 3.
            Assert.Equal(3, events);
        }

        [Fact]
        public void ImageHelperStartCropsRotatesFlipsAndSaves()
        {
            using var run = new SceneRun("ImageHelper", "--out", _folder).UntilQuit();

            // The picture is 8x8: red top-left, green top-right, blue bottom-left, white bottom-right quarters.
            Color32 red = new Color32(255, 0, 0, 255), green = new Color32(0, 255, 0, 255), blue = new Color32(0, 0, 255, 255), white = new Color32(255, 255, 255, 255);
            // GetPixel counts y from the bottom, so (0,3) is the top-left pixel and (0,0) the
            // bottom-left.
            void Corners(string name, Color32 topLeft, Color32 topRight, Color32 bottomLeft, Color32 bottomRight)
            {
                var image = JImageHelper.LoadRuntimeImage(Path.Combine(_folder, name));
                Assert.Equal((4, 4), (image.width, image.height));
                Assert.Equal(new[] { topLeft, topRight, bottomLeft, bottomRight },
                    new[] { image.GetPixel(0, 3), image.GetPixel(3, 3), image.GetPixel(0, 0), image.GetPixel(3, 0) }.Select(c => (Color32)c));
            }
            Corners("crop.png", red, green, blue, white);
            // Blue moving to top-left and red to top-right is a clockwise quarter turn of the
            // picture.
            Corners("rotated.png", blue, red, white, green);
            // These corners match the source with its top and bottom rows swapped.
            Corners("flipped.png", blue, white, red, green);
            // JPEG is lossy, so only its size and the save line are checked, not its colours.
            var jpg = JImageHelper.LoadRuntimeImage(Path.Combine(_folder, "mirrored.jpg"));
            Assert.Equal((4, 4), (jpg.width, jpg.height));
            Assert.Contains("[Image] saved " + Path.Combine(_folder, "mirrored.jpg"), run.Output);
        }

        [Fact]
        public void MakeTextureFlipsRowsOnlyWhenAsked()
        {
            // Two rows of one pixel, the first row of bytes red, the second blue.
            var bytes = new byte[] { 255, 0, 0, 255, 0, 0, 255, 255 };
            // With bytes given, the first row of bytes (red) lands at y=1, the top; LoadTexture
            // with false keeps it at y=0.
            var flipped = JImageHelper.MakeTextureRGBA(1, 2, bytes);
            var kept = JImageHelper.MakeTextureRGBA(1, 2);
            JImageHelper.LoadTexture(kept, bytes, false);

            Assert.Equal(new Color32(255, 0, 0, 255), (Color32)flipped.GetPixel(0, 1));
            Assert.Equal(new Color32(0, 0, 255, 255), (Color32)flipped.GetPixel(0, 0));
            Assert.Equal(new Color32(255, 0, 0, 255), (Color32)kept.GetPixel(0, 0));
            // A missing file gives null rather than an exception.
            Assert.Null(JImageHelper.LoadRuntimeImage(Path.Combine(_folder, "missing.png")));
        }

        [Fact]
        public void MoviePlayerStartIsReadyWhilePlaying()
        {
            using var run = new SceneRun("MoviePlayer").UntilQuit();
            var player = (JMoviePlayer)run.Root;

            Assert.Contains("[Movie] ready: Test/TestMovie.mp4 on a 320x180 texture, playing True, shown True", run.Output);
            Assert.True(player._unity_player.isPlaying);
            Assert.True(player.Loop);
            // The player renders into the very texture the image shows.
            Assert.Same(player._unity_player.targetTexture, player._output_image.texture);
        }

        // A video that is not prepared (its file is missing) is neither played nor shown, however long it waits.
        [Fact]
        public void MoviePlayerWaitsForPreparation()
        {
            using var run = new SceneRun("MoviePlayer", "--video", "Test/Missing.mp4");
            var player = (JMoviePlayer)run.Root;
            // Without UntilQuit, the frames are stepped here until 1.5 seconds of game time have
            // passed.
            var until = Time.time + 1.5f;
            Frames.RunUntil(() => Time.time > until);

            Assert.False(player.IsPlaying);
            Assert.False(player._output_image.enabled);
            Assert.DoesNotContain("[Movie] ready", run.Output);
        }

        [Fact]
        public void RotatingByNinetyTwiceIsRotatingByOneEighty()
        {
            // Builds a 3x2 picture whose red values 0 to 5 mark each pixel's place.
            var image = Enumerable.Range(0, 6).Select(i => new Color32((byte)i, 0, 0, 255)).ToArray();
            Color32[] once = new Color32[6], twice = new Color32[6], half = new Color32[6];
            JImageHelper.RotateImage(image, once, 3, 2, eImageOrientationType.Angle90);
            // The first turn swaps width and height, so the second call passes 2 by 3.
            JImageHelper.RotateImage(once, twice, 2, 3, eImageOrientationType.Angle90);
            JImageHelper.RotateImage(image, half, 3, 2, eImageOrientationType.Angle180);

            Assert.Equal(half, twice);
        }
    }
}
