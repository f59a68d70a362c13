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

        // Started instead: its pages follow the player's taps; the player walks (W) until the jump page stops the clock
        // again, taps through the object pages, opens the terrain tab, clicks the house, presses Select and taps its quick slot, each on its page; the house
        // tapped onto the ground is placed with no energy spent; the help and end pages tapped through, the tutorial is
        // done, its window closed and the clock running.
        [Fact]
        public void TheTutorialIsSteppedThroughToItsEnd()
        {
            using var client = new StartProcess("DinoEcosystem", "--step", "world dino1", "--step", "tutorial steps");
            client.WaitFor("[DinoEcosystem] tutorial page JoyStickMovement: time scale 1", 120);
            client.WaitFor("[DinoEcosystem] tutorial page Jump: 캐릭터 점프 버튼 입니다. (walked over 5: True), time scale 0", 30);
            client.WaitFor("[DinoEcosystem] tutorial page Object2", 30);
            client.WaitFor("[DinoEcosystem] tutorial page Object3: inventory open True", 30);
            client.WaitFor("[DinoEcosystem] tutorial page Object4: description True, tooltip True", 30);
            client.WaitFor("[DinoEcosystem] tutorial page Object5: quick slot House, inventory closed True", 30);
            client.WaitFor("[DinoEcosystem] tutorial page Object6: selected True", 30);
            client.WaitFor("[DinoEcosystem] tutorial page Help: units 1, energy 50 -> 50", 30);
            client.WaitFor("[DinoEcosystem] tutorial page End: True", 30);
            client.WaitFor("[DinoEcosystem] tutorial done: window closed True, complete ControllDesc, in progress False, time scale 1", 30);
        }

        // Items chosen through the inventory (tooltip with the energy it needs, description, Select) onto their quick slot,
        // then tapped onto the ground: a land paint repaints, the tile's own land raises it and lowers it again, water
        // turns grass to water and water back to floor, a building, a plant and an animal are placed, the climates set
        // the weather; each placement spends its energy, and with too little energy nothing is placed.
        [Fact]
        public void QuickSlotItemsArePlacedAndSpendEnergy()
        {
            using var client = new StartProcess("DinoEcosystem", "--step", "world dino1", "--step", "tutorial skip",
                "--step", "pick 104", "--step", "tap 2,0", "--step", "pick 101", "--step", "tap 3,0", "--step", "tap 3,0",
                "--step", "pick 102", "--step", "tap 4,0", "--step", "tap 4,0", "--step", "pick 201", "--step", "tap 5,0",
                "--step", "pick 1001", "--step", "tap -3,0", "--step", "pick 3001", "--step", "tap 0,3",
                "--step", "pick 10001", "--step", "tap 0,0", "--step", "pick 10002", "--step", "tap 0,0", "--step", "pick 10003", "--step", "tap 0,0",
                "--step", "energy 1", "--step", "pick 201", "--step", "tap 5,3");
            client.WaitFor("[DinoEcosystem] inventory tab Terrain (06 / 56): tooltip Sand 필요 에너지 : 1, description [Sand] 고운 모래", 90);
            client.WaitFor("[DinoEcosystem] quick slot Terrain: Sand, selected True, inventory closed True");
            client.WaitFor("[DinoEcosystem] tapped 37,35 with Sand: tile Sand(2), units 0 -> 0, energy 50 -> 50");
            client.WaitFor("[DinoEcosystem] tapped 38,35 with Tile_Grass: tile Tile_Grass(0), raised Tile_Grass(0), units 0 -> 0, energy 50 -> 49");
            client.WaitFor("[DinoEcosystem] tapped 38,35 with Tile_Grass: tile Tile_Grass(0), units 0 -> 0, energy 49 -> 49");
            client.WaitFor("[DinoEcosystem] tapped 39,35 with Tile_Water: tile Tile_Water(Water), units 0 -> 0, energy 49 -> 48");
            client.WaitFor("[DinoEcosystem] tapped 39,35 with Tile_Water: tile Tile_Floor(1), units 0 -> 0, energy 48 -> 48");
            client.WaitFor("[DinoEcosystem] tapped 40,35 with House: tile Tile_Grass(0), units 0 -> 1, energy 48 -> 38");
            client.WaitFor("[DinoEcosystem] inventory tab Plant (02 / 56)");
            client.WaitFor("[DinoEcosystem] tapped 32,35 with Fern: tile Tile_Grass(0), units 1 -> 2, energy 38 -> 33");
            client.WaitFor("[DinoEcosystem] tapped 35,38 with Triceratops: tile Tile_Grass(0), units 2 -> 3, energy 33 -> 23");
            client.WaitFor("[DinoEcosystem] tapped 35,35 with Sun: tile Tile_Grass(0), units 3 -> 3, energy 23 -> 21, weather 맑음 rain False snow False");
            client.WaitFor("[DinoEcosystem] tapped 35,35 with Rain: tile Tile_Grass(0), units 3 -> 3, energy 21 -> 19, weather 비 rain True snow False");
            client.WaitFor("[DinoEcosystem] tapped 35,35 with Snow: tile Tile_Grass(0), units 3 -> 3, energy 19 -> 17, weather 눈 rain False snow True");
            client.WaitFor("[DinoEcosystem] tapped 40,38 with House: tile Tile_Grass(0), units 3 -> 3, energy 1 -> 1", 30);
        }

        // A fern and a plant-eater placed and left alone: the fern grows to full size, the animal gets hungry and eats it
        // (near its food, its looking for it may pass between two looks: AHungryAnimalWalksToItsFood follows that); the
        // plant-eater tapped shows its info panel, whose remove button kills it, and the dead unit is removed from the world.
        // The watch begins once the animal is placed, so the fern's first size and whether the animal is still hungry
        // when first seen eating depend on how long the placing took.
        [Fact]
        public void PlantsGrowAnimalsGetHungryAndEatAndDeadUnitsAreRemoved()
        {
            using var client = new StartProcess("DinoEcosystem", "--step", "world dino1", "--step", "tutorial skip",
                "--step", "pick 1001", "--step", "tap -3,0", "--step", "pick 3001", "--step", "tap -3,3",
                "--step", "watch 25", "--step", "touch Triceratops", "--step", "touch remove", "--step", "watch 4");
            client.WaitFor("[DinoEcosystem] Fern: grown ", 90);
            client.WaitFor("[DinoEcosystem] Triceratops: Eat, ", 90);
            client.WaitFor("[DinoEcosystem] Fern: grown 100%, hp up", 30);
            client.WaitFor("[DinoEcosystem] touched Triceratops: info panel shown True on Triceratops", 60);
            client.WaitFor("[DinoEcosystem] removed from the panel: Triceratops live False, panel shown False");
            client.WaitFor("[DinoEcosystem] removed Triceratops, units left ", 30);
        }

        // A meat-eater placed, and its prey beside it as it gets hungry: it goes for the prey and bites it; the bite moves
        // 30 to 59 of the prey's food to the meat-eater, which is fed by it. On a slow frame the first bite falls in the
        // first frame of eating, so the watch may first see it eating already fed.
        [Fact]
        public void AMeatEaterHuntsAnotherAnimal()
        {
            using var client = new StartProcess("DinoEcosystem", "--step", "world dino1", "--step", "tutorial skip", "--step", "hunt 3002,3101");
            Assert.Contains(" and Chick placed ", client.WaitFor("[DinoEcosystem] hunt: TRex (food ", 90));
            client.WaitFor("[DinoEcosystem] TRex: FindFood, hungry", 30);
            client.WaitFor("[DinoEcosystem] TRex: Eat, ", 30);
            Assert.Contains("(the same True, 30 to 59 True)", client.WaitFor("[DinoEcosystem] TRex bit Chick: ", 30));
            client.WaitFor("[DinoEcosystem] hunt over: TRex ate True, fed True", 30);
        }

        // A fern and a plant-eater a few tiles apart: once hungry, the animal walks from out of eating reach to the fern
        // until it is within reach, and eats.
        [Fact]
        public void AHungryAnimalWalksToItsFood()
        {
            using var client = new StartProcess("DinoEcosystem", "--step", "world dino1", "--step", "tutorial skip",
                "--step", "pick 1001", "--step", "tap -3,0", "--step", "pick 3001", "--step", "tap 0,3", "--step", "walk Triceratops");
            client.WaitFor("[DinoEcosystem] Triceratops walks to its food Fern, ", 120);
            client.WaitFor("out of reach at the start True, within reach now True, Eat", 60);
        }

        // Water made around a tile (eight grass tiles turned to water) and a plant-eater placed on it: it walks off its
        // tile into the water and dies there, well fed, and the dead animal is removed from the world.
        [Fact]
        public void AnAnimalDiesInWaterAndIsRemoved()
        {
            using var client = new StartProcess("DinoEcosystem", "--step", "world dino1", "--step", "tutorial skip", "--step", "pick 102",
                "--step", "tap -1,3", "--step", "tap 0,3", "--step", "tap 1,3", "--step", "tap -1,4", "--step", "tap 1,4", "--step", "tap -1,5", "--step", "tap 0,5", "--step", "tap 1,5",
                "--step", "pick 3001", "--step", "tap 0,4", "--step", "drown Triceratops");
            client.WaitFor("[DinoEcosystem] tapped 35,39 with Triceratops: tile Tile_Grass(0), units 0 -> 1", 120);
            client.WaitFor("[DinoEcosystem] Triceratops died standing on Tile_Grass(0) Tile_Water(Water), food gauge left", 60);
            client.WaitFor("[DinoEcosystem] Triceratops removed, units left 0", 30);
        }
    }
}
