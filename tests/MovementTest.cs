/*
 * Tests movement: a third-person pawn walking on key input with a camera that follows and shakes,
 * a path finder reaching its target with and without an RVO simulator, and remote-pawn sync that
 * either eases between received states or walks by speed. The constructor fixes the frame time at
 * one sixtieth of a second, and disposal zeroes it and resets the frame loop. Scene runs are
 * checked through their root object and the positions they print.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Pathfinding.RVO;
using UnityEngine;
using Xunit;
using Zensator;

namespace Tests
{
    public class MovementTest : IDisposable
    {
        public MovementTest() => EngineLoop.FrameTime = 1f / 60f;

        public void Dispose()
        {
            EngineLoop.FrameTime = 0f;
            Frames.Reset();
        }

        /// <summary>
        /// Parses the first group of the pattern's first match as an invariant-culture float; with
        /// no match the group is empty, float.Parse throws and the test fails.
        /// </summary>
        static float Number(string output, string pattern) =>
            float.Parse(Regex.Match(output, pattern).Groups[1].Value, CultureInfo.InvariantCulture);

        [Fact]
        public void ThirdPersonPawnWalksFacingItsWayWithTheCameraFollowingAndShaking()
        {
            using var run = new SceneRun("ThirdPerson", "--keys", "W").UntilQuit();
            var pawn = (JPawn)run.Root;
            var camera = JCameraController.Current;

            // The camera sits at +x above the pawn, so W walks the pawn along -x: 60 frames at 3 units a second.
            Assert.Equal(-3f, pawn.Position.x, 1);
            Assert.Equal(0f, pawn.Position.z, 3);
            Assert.Equal(-1f, pawn.ForwardDirection.x, 3);
            // The camera must stay within 0.05 of the offset (5, 7, 0) from the pawn.
            Assert.True(Vector3.Distance(camera.transform.position, pawn.Position + new Vector3(5, 7, 0)) < 0.05f);
            // No printed facing may start with an x of 1.00, the way opposite to its walk.
            Assert.DoesNotContain("facing (1.00", run.Output);
            // The shake must lift the camera by more than 0.1 and then settle it back under 0.05.
            Assert.True(Number(run.Output, @"shake: the camera moved up to ([\d.]+)") > 0.1f);
            Assert.True(Number(run.Output, @"came back to ([\d.]+)") < 0.05f);
        }

        [Fact]
        public void PathFinderWalksToItsTargetWithoutAnRvoSimulator()
        {
            using var run = new SceneRun("PathFinder", "--target", "0,0,60").UntilQuit();
            var finder = (JPathFinder)run.Root;

            Assert.Contains("[PathFinder] path found True: (0.00, 0.00, 0.00) (0.00, 0.00, 60.00)", run.Output);
            Assert.True(finder.IsArrivedMoveTarget);
            // The finder counts a waypoint reached within 10 units.
            Assert.InRange(finder.Position.z, 50f, 60f);
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Fact]
        public void PathFinderUsesItsOneRvoControllerWithASimulator()
        {
            new GameObject("RVOSimulator").AddComponent<RVOSimulator>();
            var finder = new GameObject("PathFinder").AddComponent<JPathFinder>();
            bool arrived = false;
            JEventHandler.RegisterEvent(finder.gameObject, "OnPath_Arrived", (Action)(() => arrived = true));

            finder.FindPath(new Vector3(30, 0, 0));
            // Frames run until the arrival event fires.
            Frames.RunUntil(() => arrived);

            Assert.Single(finder.GetComponents<RVOController>());
            Assert.Same(finder.GetComponent<RVOController>(), finder._controller);
            // The target is x 30 and a waypoint counts as reached from 10 units out, so x lies
            // between 20 and 30.
            Assert.InRange(finder.Position.x, 20f, 30f);
        }

        [Fact]
        public void SyncMovementStartMovesTheRemotePawnBetweenTheStatesItGets()
        {
            using var run = new SceneRun("SyncMovement").UntilQuit();
            float target = 0f, previous = 0f, last = 0f;
            int between = 0;
            // Each received line moves the last pawn position into previous and sets the new
            // target; each pawn line must lie between those two, and those strictly between count
            // as interpolated.
            foreach (var line in run.Output.Split('\n'))
            {
                var received = Regex.Match(line, @"received \(([-\d.]+),");
                var at = Regex.Match(line, @"pawn at \(([-\d.]+),");
                if (received.Success)
                {
                    previous = last;
                    target = float.Parse(received.Groups[1].Value, CultureInfo.InvariantCulture);
                }
                else if (at.Success)
                {
                    last = float.Parse(at.Groups[1].Value, CultureInfo.InvariantCulture);
                    Assert.InRange(last, previous, target);
                    if (last > previous && last < target) between++;
                }
            }
            // A final target beyond 7 shows the states kept coming; more than ten in-between
            // positions show the pawn eased rather than jumped.
            Assert.True(target > 7f);
            Assert.True(between > 10);
        }

        [Fact]
        public void SyncMovementBySpeedWalksSmallGapsAndSnapsLargeOnes()
        {
            var pawn = new GameObject("RemotePawn");
            var sync = new JSyncMovement(pawn.transform, JSyncMovement.eInterpolationType.Speed) { _move_speed = 6f };
            // At speed 6 with 0.1 s frames, one update may cover 0.6 units.
            EngineLoop.FrameTime = 0.1f;
            EngineLoop.Step();
            sync.Update();

            sync._sync_position = new Vector3(2, 0, 0);
            sync.Update();
            // The gap of 2 is walked: 0 + 6 × 0.1 = 0.6.
            Assert.Equal(0.6f, pawn.transform.position.x, 3);

            sync._sync_position = new Vector3(10, 0, 0);
            // The gap of 9.4 is not walked but snapped, putting the pawn straight on 10.
            sync.Update();
            Assert.Equal(10f, pawn.transform.position.x, 3);
        }
    }
}
