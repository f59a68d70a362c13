using Xunit;

namespace Tests
{
    // DinoEcosystem's world (the DinoEcosystem start, its own process): the ground, the tutorial, placing through the quick
    // slot, the ecosystem and the world's windows, as the player works them (--step, see start/Scenes.DinoEcosystemWorld.cs).
    public class DinoEcosystemWorldTest
    {
        // Logged in from the lobby: the 70x70 ground is 50x50 grass inside a 10-tile wasteland border, the graph is
        // scanned once it is all in, the loading curtain lifts and the tutorial asks (the game clock stopped); skipping
        // it closes it, marks it done and starts the clock.
        [Fact]
        public void TheGroundIsBuiltTheCurtainLiftsAndTheTutorialCanBeSkipped()
        {
            using var client = new StartProcess("DinoEcosystem", "--step", "world dino1", "--step", "tutorial skip");
            client.WaitFor("[DinoEcosystem] world: grass 2500 (inside 2500), wasteland 2400, scans 1, curtain lifted, tutorial asks True, time scale 0", 90);
            client.WaitFor("[DinoEcosystem] tutorial skipped: window closed True, complete ControllDesc, time scale 1", 30);
        }

        // Started instead: its pages follow the player's taps up to moving the character, which starts the clock.
        [Fact]
        public void TheTutorialIsSteppedThrough()
        {
            using var client = new StartProcess("DinoEcosystem", "--step", "world dino1", "--step", "tutorial steps");
            client.WaitFor("[DinoEcosystem] tutorial page Start: True", 90);
            client.WaitFor("[DinoEcosystem] tutorial page JoyStick: ", 30);
            client.WaitFor("[DinoEcosystem] tutorial page JoyStickMovement: time scale 1", 30);
        }
    }
}
