using System.Linq;
using Xunit;

namespace Tests
{
    public class GameSelfTest
    {
        // The GameTest start: the common game layer's self-test components run on Awake (tables, the monster 22000002,
        // the server prefab Samurai.jbn), then the host runs their other checks; none of them reports a failure.
        [Fact]
        public void GameTestStartReportsItsChecks()
        {
            using var run = new StartProcess("GameTest");
            run.WaitFor("[Serialization] [LoadServerPrefabs]33", 60);
            var output = run.Output.ToArray();

            foreach (var line in new[]
            {
                "[Test][GameDataInfo]End",
                "[Serialization] [LoadServerPrefabs]3",
                "[TestAsset]End",
                "[Message]TestText: read by JAssetManager as text.",
                "[Deserialization] [NetData]D1=10,D2=,D3=bbbb,D4=eeee",
                "[Deserialization] [NetData]D1=cccc,D2=cccc",
                "[Serialization] [NormalGameObject]3",
                "[Serialization] [JEntity]6",
            })
                Assert.Contains(line, output);
            Assert.Contains(output, l => l.StartsWith("[DataInfo]Loaded ") && l.EndsWith("DreamFantasiaTable.xlsx"));
            foreach (var key in new[] { 22000002, 22000001 })
                Assert.Contains(output, l => l.StartsWith("[LoadAvatar][AvatarKey:" + key + ","));
            Assert.DoesNotContain(output, l => l.Contains("[Assert]") || l.Contains("Exception") || l.Contains("Error"));
        }
    }
}
