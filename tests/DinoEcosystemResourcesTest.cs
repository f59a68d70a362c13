using Xunit;

namespace Tests
{
    // DinoEcosystem's resources, quests, level and collection book (the DinoEcosystem start, its own process), as the
    // player works them (--step, see start/Scenes.DinoEcosystemResources.cs).
    public class DinoEcosystemResourcesTest
    {
        // Logged in with an ID: level 1 with 0/100 experience and 50 energy. With the quest window open, three chicks
        // placed count for the animal quest and the chick quest (3101, quest 3000), whose complete button shows; pressed,
        // it gives its 5 experience. Each animal adds 3 to the animal counter; the next energy recovery adds 10 x level.
        // The collection book lists every row, unlocked, and shows the chick's description.
        [Fact]
        public void QuestsCountPlacementsGiveExperienceEnergyRecoversAndTheBookListsTheRows()
        {
            using var client = new StartProcess("DinoEcosystem", "--step", "world dino1", "--step", "tutorial skip", "--step", "hud", "--step", "quests",
                "--step", "pick 3101", "--step", "tap 0,3", "--step", "tap 2,3", "--step", "tap -2,3", "--step", "complete 3000",
                "--step", "recover", "--step", "report 3101");
            client.WaitFor("[DinoEcosystem] hud: energy 50, plants 0, animals 0, level 1 exp 0 / 100", 90);
            client.WaitFor("[DinoEcosystem] quest 3000 [메인] 병아리는 귀여워 I - 병아리를 3마리 배치!: 0/3, reward + 5, complete button False", 30);
            client.WaitFor("[DinoEcosystem] tapped 33,38 with Chick: tile Tile_Grass(0), units 2 -> 3, energy 44 -> 41", 30);
            client.WaitFor("[DinoEcosystem] completed quest 3000: button shown True, done True, active 1000 2000, hud energy 41, plants 0, animals 9, level 1 exp 5 / 100", 30);
            client.WaitFor("[DinoEcosystem] recovered: energy 41 -> 51 (recovery 10 x level 1), hud energy 51", 30);
            client.WaitFor("[DinoEcosystem] collection book Collection (14 / 14): 101 102 103 104 105 201 1001 1002 3001 3002 3101 10001 10002 10003", 30);
            client.WaitFor("[DinoEcosystem] collection Chick (동물): 고사리를 먹습니다.", 30);
        }

        // With 96 experience gathered (as a restore gives it), the chick quest's 5 reach the level's goal of 100: level 2,
        // the 1 left over is carried and the goal doubles to 200; the next energy recovery gives 10 x level 2, and the one
        // after it comes a minute of game time later, also with the game's clock run fast.
        [Fact]
        public void AQuestReachingTheGoalRaisesTheLevelAndTheRecovery()
        {
            using var client = new StartProcess("DinoEcosystem", "--step", "world dino1", "--step", "tutorial skip", "--step", "exp 96", "--step", "quests",
                "--step", "pick 3101", "--step", "tap 0,3", "--step", "tap 2,3", "--step", "tap -2,3", "--step", "complete 3000", "--step", "recover", "--step", "recover");
            client.WaitFor("[DinoEcosystem] experience: hud energy 50, plants 0, animals 0, level 1 exp 96 / 100", 90);
            client.WaitFor("[DinoEcosystem] completed quest 3000: button shown True, done True, active 1000 2000, hud energy 41, plants 0, animals 9, level 2 exp 1 / 200", 60);
            client.WaitFor("[DinoEcosystem] recovered: energy 41 -> 61 (recovery 10 x level 2), hud energy 61", 30);
            var next = client.WaitFor("[DinoEcosystem] recovered: energy 61 -> 81 (recovery 10 x level 2), hud energy 81", 30);
            Assert.EndsWith(", after about 60 s of game time", next);
        }
    }
}
