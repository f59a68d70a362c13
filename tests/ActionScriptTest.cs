using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using Zensator.Game;

namespace Tests
{
    public class ActionScriptTest : IDisposable
    {
        public ActionScriptTest() => EngineLoop.FrameTime = 1f / 60f;

        public void Dispose()
        {
            EngineLoop.FrameTime = 0f;
            EngineLoop.Reset();
        }

        static async Task<JActionScript> import(string filename)
        {
            var load = JActionScriptManager.ImportXML(filename);
            Frames.RunUntil(() => load.IsCompleted);
            return await load;
        }

        [Fact]
        public void MonsterAttacksThePlayerWhoStandsRunsWhileWIsHeldAndStandsAgain()
        {
            using var run = new SceneRun("ActionScript").UntilQuit();
            var player = JGameInstance.ClientInstance.MyAvatar;
            var monster = JFieldScene.ClientInstance.AIAvatars.Single();

            // Each avatar runs the action script its Avatar row names.
            Assert.IsType<JAvatarActionScriptPCController>(player.ActionScriptController);
            Assert.Equal("ActionScripts/ActionTestPlayer", player.ActionScript.Filename);
            Assert.IsType<JAvatarActionScriptAIController>(monster.ActionScriptController);
            Assert.Equal("ActionScripts/ActionTestMonster", monster.ActionScript.Filename);

            // The player stands, runs 4 units a second forward for the second W is held, and stands again.
            string[] charts(string avatar) => Regex.Matches(run.Output, avatar + @" \(\w+\) chart (\w+)").Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(new[] { "WAIT", "RUN", "WAIT" }, charts("ActionTestPlayer"));
            Assert.InRange(player.Position.z, 3.8f, 4.3f);
            Assert.Equal(0f, player.Position.x, 3);

            // The monster attacks while the player is in its reach, one hit of 10 an attack, and waits once it is not.
            var monsterCharts = charts("ActionTestMonster");
            int attacks = monsterCharts.Count(c => c == "ATTACK");
            Assert.InRange(attacks, 2, 4);
            Assert.Equal(Enumerable.Range(0, attacks * 2 + 1).Select(i => i % 2 == 0 ? "WAIT" : "ATTACK"), monsterCharts);
            Assert.Equal(attacks, Regex.Matches(run.Output, "ActionTestMonster hits ActionTestPlayer: 10 damage").Count);
            Assert.Equal(200 - 10 * attacks, player.AvatarStatus.HP);
            Assert.Equal(-1.5f, monster.Position.z, 3);
            Assert.DoesNotContain("Exception", run.Output);
        }

        // An Action, Execute or AIAction node's name used to be read with the text of its children (WAIT with its
        // branch to RUN read as "WAIT\n\t\tRUN"), so no chart was found by its name.
        [Fact]
        public async Task ChartsAreNamedByTheirOwnTextNotTheirChildren()
        {
            var player = await import("ActionScripts/ActionTestPlayer");
            var wait = player.FindActionChart("WAIT");
            Assert.Equal("RUN", wait.ActionBranches.Single().TargetAction.ActionName);
            Assert.Equal(JInputCheck.FORWARD, wait.ActionBranches.Single().InputCondition.Input);
            Assert.Equal("WAIT", player.FindActionChart("RUN").ActionProperty.EndActionName);

            var monster = await import("ActionScripts/ActionTestMonster");
            var attack = (JActionFrameEventAttackNormal)monster.FindActionChart("ATTACK").FrameEvents.Single();
            Assert.Equal(10, attack.Frame);
            Assert.Equal(2f, attack.AttackRange);
            var aiWait = monster.AIActionCharts.Single(c => c.Name == "WAIT");
            var execute = (JAIActionExecute_RunAIAction)aiWait.Executes.Single();
            Assert.Equal("ATTACK", execute.RunActionName);
            Assert.Equal(3f, ((JAIActionCondition_SearchAttackTarget)execute.lstCondition.Single()).SearchRange);
            Assert.Equal("WAIT", monster.AIActionCharts.Single(c => c.Name == "ATTACK").EndAIActionName);
        }

        // A script whose load failed partway (here: no CollisionGroup) used to be cached and handed out half read.
        [Fact]
        public async Task ScriptThatFailsToLoadIsNeitherReturnedNorCached()
        {
            string assets = Path.Combine(Path.GetTempPath(), "ActionScriptTest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(assets, "Resources", "ActionScripts"));
            File.WriteAllText(Path.Combine(assets, "Resources", "ActionScripts", "NoCollisionGroup.xml"),
                "<JOneActionFile><ActionData AvatarType=\"1\"><AddressableAsset>Avatars/Broken/Animator</AddressableAsset></ActionData>" +
                "<Action AnimationName=\"Wait\">WAIT</Action></JOneActionFile>");
            Application.dataPath = assets;
            try
            {
                Assert.Null(await import("ActionScripts/NoCollisionGroup"));
                Assert.Null(JActionScriptManager.Find("ActionScripts/NoCollisionGroup"));
            }
            finally
            {
                Application.dataPath = null;
                Directory.Delete(assets, true);
            }
        }
    }
}
