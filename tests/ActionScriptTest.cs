using System;
using System.Collections.Generic;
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
            Frames.Reset();
        }

        static async Task<JActionScript> import(string filename)
        {
            var load = JActionScriptManager.ImportXML(filename);
            Frames.RunUntil(() => load.IsCompleted);
            return await load;
        }

        // Knocks the scene's monster 2 up from the height, floating for the time, as a hit would.
        static JAvatar knockUp(float height, float floatTime)
        {
            var monster = JFieldScene.ClientInstance.AIAvatars.Single();
            monster.Position = new Vector3(0f, height, -1.5f);
            monster.AvatarStatus.SetFlyValues(height, 2f, floatTime);
            monster.AvatarStatus.DamageState = eAvatarDamageState.KNOCKDOWN;
            return monster;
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

            // The player stands, runs 4 units a second forward for the second W is held, and stands again. Its branch to RUN
            // also asks that it holds no one (NOCATCH), which it doesn't: that check used to fail when nobody was held.
            string[] charts(string avatar) => Regex.Matches(run.Output, avatar + @" \(\w+\) chart (\w+)").Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(new[] { "WAIT", "RUN", "WAIT" }, charts("ActionTestPlayer"));
            Assert.InRange(player.Position.z, 3.8f, 4.3f);
            Assert.Equal(0f, player.Position.x, 3);

            // The monster attacks while the player is in its reach, one hit of 10 an attack, and waits once it is not.
            var monsterCharts = charts("ActionTestMonster");
            int attacks = monsterCharts.Count(c => c == "ATTACK");
            Assert.InRange(attacks, 2, 4);
            Assert.Equal("WAIT", monsterCharts.Last());
            Assert.Equal(attacks, Regex.Matches(run.Output, "ActionTestMonster hits ActionTestPlayer: 10 damage").Count);
            Assert.Equal(200 - 10 * attacks, player.AvatarStatus.HP);
            Assert.Equal(-1.5f, monster.Position.z, 3);

            // Regeneration (every 3 seconds) fills HP up to its maximum and leaves the maximum as it is.
            monster.NetData.BaseStat.HPR = 10;
            monster.NetData.HP = 95;
            float regenerated = Time.time + 3.5f;
            Frames.RunUntil(() => Time.time > regenerated);
            Assert.Equal(100, monster.AvatarStatus.HP);
            Assert.Equal(100, monster.NetData.BaseStat.HP);
            Assert.DoesNotContain("Exception", run.Output);
        }

        // A grab search leaves the grab distance (1) as it was: it used to keep the distance of the avatar it found, so
        // the next search missed an avatar a little farther away.
        [Fact]
        public void GrabSearchLeavesTheGrabDistanceForTheNextSearch()
        {
            using var run = new SceneRun("ActionScript").UntilQuit();
            var player = JGameInstance.ClientInstance.MyAvatar;
            var monster = JFieldScene.ClientInstance.AIAvatars.Single();

            player.Position = monster.Position + new Vector3(0f, 0f, 0.5f);
            Assert.Same(monster.ActionScriptController, player.ActionScriptController.FindGrabbableAvatar(false, false));
            player.Position = monster.Position + new Vector3(0f, 0f, 0.8f);
            Assert.Same(monster.ActionScriptController, player.ActionScriptController.FindGrabbableAvatar(false, false));
            Assert.Equal(1f, player.ActionScriptController.SettingGrab.GrabDistance);
        }

        // An avatar sunk into the ground is pushed back up onto it: the upward push-out used to be dropped and the
        // downward one kept, so it sank on through the ground.
        [Fact]
        public void AvatarSunkIntoTheGroundIsPushedBackOntoIt()
        {
            using var run = new SceneRun("ActionScript").UntilQuit();
            var monster = JFieldScene.ClientInstance.AIAvatars.Single();

            monster.Position = new Vector3(0f, 0.5f, -1.5f);
            float end = Time.time + 1f;
            Frames.RunUntil(() => Time.time > end);
            Assert.InRange(monster.Position.y, 0.95f, 1.1f);
        }

        // A knocked-up avatar falls ever faster once its float time is over: its fall speed used to stay at what the rise
        // left it (above 0), so it was pushed up, not down, all the way (only the locomotion's own gravity brought it down).
        [Fact]
        public void KnockedUpAvatarFallsFasterOnceItsFloatTimeIsOver()
        {
            using var run = new SceneRun("ActionScript").UntilQuit();
            var monster = knockUp(4f, 0.3f);
            float fall = 0f, end = Time.time + 1.5f;
            Frames.RunUntil(() =>
            {
                if (!monster.AvatarLocomotion.IsGround) fall = Math.Min(fall, monster.AvatarLocomotion.JumpState.FallVelocity);
                return Time.time > end;
            });
            Assert.True(fall < -10f, $"fall speed {fall}");
            Assert.InRange(monster.Position.y, 0.95f, 1.1f);
        }

        // Damage from a used item takes the item's damage: the item's row used to be left null, so no damage was applied.
        [Fact]
        public void DamageFromAUsedItemHurtsItsTarget()
        {
            using var run = new SceneRun("ActionScript").UntilQuit();
            var player = JGameInstance.ClientInstance.MyAvatar;
            var monster = JFieldScene.ClientInstance.AIAvatars.Single().ActionScriptController;
            float hp = player.AvatarStatus.HP;

            monster.SetUseItemUID(7);
            monster.SetUseItemData(new JDataInfo_Item { MinDD = 50, MaxDD = 51 });
            monster.NetSendAttackDamage(new List<long> { player.Guid }, 7, 0, false);
            Assert.Equal(hp - 50 * 50 / (50 + player.NetData.BaseStat.DDV), player.AvatarStatus.HP);
        }

        // A bow shot locked on a bone flies 100 along the bone's axis that FireAxis names (here forward, the avatar turned
        // to face +x): the bone's matrix used to be left empty, so every such shot became the fake one, 10 ahead.
        [Fact]
        public void BoneLockedShotFliesAlongTheBone()
        {
            using var run = new SceneRun("ActionScript").UntilQuit();
            var player = JGameInstance.ClientInstance.MyAvatar;
            var pc = (JAvatarActionScriptPCController)player.ActionScriptController;
            player.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            player.AvatarLocomotion.SetTargetLocalRotation(90f);

            var shot = new JActionFrameEventAttackSingleShot { LockOnType = eActionScriptArrowLockOnType.Bone, FireAxis = Vector3.forward };
            pc.DecideShotStartEndPositionPC(shot, out var start, out var end);
            Assert.True(Vector3.Distance(end - start, new Vector3(100f, 0f, 0f)) < 0.01f, $"shot {end - start}");
        }

        // A knock-up high above the ground moves as one low down does: the last step before its float time ended used to
        // lift the avatar by a share of its height above 0 (0.14 in one frame at a height of 1000).
        [Fact]
        public void KnockedUpAvatarHighUpIsNotLiftedAtTheEndOfItsFloatTime()
        {
            using var run = new SceneRun("ActionScript").UntilQuit();
            var monster = knockUp(1000f, 0.31f);
            float lift = 0f, y = monster.Position.y, end = Time.time + 0.5f;
            Frames.RunUntil(() =>
            {
                lift = Math.Max(lift, monster.Position.y - y);
                y = monster.Position.y;
                return Time.time > end;
            });
            Assert.InRange(lift, 0f, 0.05f);
        }

        // A character standing on a body that physics moves presses it down with its weight: the force used to push it up.
        [Fact]
        public void AvatarStandingOnABodyPressesItDown()
        {
            using var run = new SceneRun("ActionScript").UntilQuit();
            var ground = GameObject.Find("Ground").AddComponent<Rigidbody>();
            ground.mass = 1000f;

            float end = Time.time + 1f;
            Frames.RunUntil(() => Time.time > end);
            Assert.True(ground.velocity.y < 0f, $"ground velocity {ground.velocity}");
        }

        // With no limit on repeated jumps (-1), a jump in the air is taken: it used to be refused, as the count 0 was over -1.
        [Fact]
        public void AvatarWithNoRepeatedJumpLimitJumpsAgainInTheAir()
        {
            using var run = new SceneRun("ActionScript").UntilQuit();
            var locomotion = JFieldScene.ClientInstance.AIAvatars.Single().AvatarLocomotion;

            locomotion.SettingJump.MaxRepeatedJumpCount = -1;
            locomotion.TryStartJump();
            float end = Time.time + 0.25f;
            Frames.RunUntil(() => Time.time > end);
            Assert.False(locomotion.IsGround);
            locomotion.TryStartJump();
            Assert.Equal(1, locomotion.JumpState._repeatedJumpCount);
        }

        // A relative force is given in the character's own axes: a forward push on a character turned to +x used to go to -x.
        [Fact]
        public void RelativeForceOnATurnedAvatarPushesAlongItsOwnAxes()
        {
            using var run = new SceneRun("ActionScript").UntilQuit();
            var locomotion = JFieldScene.ClientInstance.AIAvatars.Single().AvatarLocomotion;

            locomotion.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            var force = locomotion.ExternalForce;
            locomotion.AddRelativeForce(Vector3.forward, 1, false, false);
            force = locomotion.ExternalForce - force;
            Assert.Equal(1f, force.x, 3);
            Assert.Equal(0f, force.z, 3);
        }

        // Online, a toggle skill starts its cooldown when it is turned off, as offline: it used to start it when turned on
        // (its state was left for the server to flip), so it could not be turned off again before the cooldown was over.
        [Fact]
        public void ToggleSkillOnlineStartsItsCooldownWhenTurnedOff()
        {
            using var run = new SceneRun("ActionScript").UntilQuit();
            var skills = JGameInstance.ClientInstance.MyAvatar.SkillController;
            var type = new JDataInfo_SkillType { LargeCategory = (int)eSkillType.OnOff };
            var row = new JDataInfo_Skill { LargeCategory = (int)eSkillType.OnOff, CoolTime = 2f, SkillType = type };
            type.Skills = new List<JDataInfo_Skill> { row };
            var skill = skills.CreateSkillInfo(row, 1);
            JMessageManager.SetNetwork(true);
            try
            {
                skills.UseSkill(skill);
                Assert.True(skill.IsFullCoolTime);
                Assert.True(skill.IsOn);
                skills.UseSkill(skill);
                Assert.False(skill.IsFullCoolTime);
                Assert.False(skill.IsOn);
            }
            finally
            {
                JMessageManager.SetNetwork(false);
            }
        }

        // An Action, Execute or AIAction node's name used to be read with the text of its children (WAIT with its
        // branch to RUN read as "WAIT\n\t\tRUN"), so no chart was found by its name.
        [Fact]
        public async Task ChartsAreNamedByTheirOwnTextNotTheirChildren()
        {
            var player = await import("ActionScripts/ActionTestPlayer");
            var wait = player.FindActionChart("WAIT");
            Assert.Equal("RUN", wait.ActionBranches.Single().TargetAction.ActionName);
            Assert.Equal(JInputCheck.FORWARD | JInputCheck.NOCATCH, wait.ActionBranches.Single().InputCondition.Input);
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

        // An Action node with an ActionIndex used to throw at load (its index list was never made), and an avatar's
        // ActionIndex was never hashed, so a frame event with an index ran for no avatar.
        [Fact]
        public async Task FrameEventsWithAnActionIndexRunForTheAvatarsOfThatIndex()
        {
            var script = await importWritten("ActionIndex",
                "<Action AnimationName=\"Attack\" ActionIndex=\"Sword Bow\">ATTACK" +
                "<FrameEvent Type=\"AttackNormal\" Frame=\"5\" ActionIndex=\"Sword\" />" +
                "<FrameEvent Type=\"AttackNormal\" Frame=\"10\" ActionIndex=\"Bow\" />" +
                "<FrameEvent Type=\"AttackNormal\" Frame=\"15\" /></Action>");
            var attack = script.FindActionChart("ATTACK");

            int[] framesOf(string actionIndex)
            {
                var avatar = new JDataInfo_Avatar { ActionIndex = actionIndex };
                avatar.OnDeserialized();
                return attack.FrameEvents.Where(e => JGameUtil.FindActionIndex(avatar.ActionIndexHashCode, e.lstActionIndexHashCode)).Select(e => e.Frame).ToArray();
            }
            Assert.Equal(new[] { 5, 15 }, framesOf("Sword"));
            Assert.Equal(new[] { 10, 15 }, framesOf("Bow"));
            Assert.Equal(new[] { 15 }, framesOf(""));
        }

        // A chart with a ShowCrossCheckAction used to throw at load (its parser indexed past the end of the text).
        [Fact]
        public async Task ChartWithAShowCrossCheckActionLoads()
        {
            var script = await importWritten("CrossCheck", "<Action AnimationName=\"Shot\" ShowCrossCheckAction=\"Shot 2\">SHOT</Action>");
            var shot = script.FindActionChart("SHOT");
            Assert.Equal("Shot", shot.Attack.ShowCrossCheckAction);
            Assert.Equal(2, shot.Attack.ShowCrossCheckActionSkillType);
        }

        // A copied chart (CopyCount 2 or more) with an Effect or Decal event used to throw at load: the events' copy
        // increments were never made, and the Effect read its CopyAddScale into its Scale.
        [Fact]
        public async Task CopiedChartWithEffectAndDecalEventsLoads()
        {
            var script = await importWritten("CopyCount",
                "<Action AnimationName=\"Attack\" CopyCount=\"3\">ATTACK" +
                "<FrameEvent Type=\"Effect\" Frame=\"5\" EffectFile=\"Slash\" CopyAddScale=\"0.5,0.5,0.5\" />" +
                "<FrameEvent Type=\"Decal\" Frame=\"5\" Radius=\"2\" CopyAddRadius=\"1\" /></Action>");
            var events = script.FindActionChart("ATTACK").FrameEvents;
            Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), events.OfType<JActionFrameEventEffect>().Single().Copy_ActionValue.Scale);
            Assert.Equal(1f, events.OfType<JActionFrameEventDecal>().Single().Copy_ActionValue.Radius);
        }

        // An ice event without Range or Time used to read both as 0 (no reach, no time) instead of keeping 100 and 5.
        [Fact]
        public async Task IceEventWithoutRangeOrTimeKeepsItsDefaults()
        {
            var script = await importWritten("Ice", "<Action AnimationName=\"Cast\">CAST<FrameEvent Type=\"LocalOffsetEnvironmentIce\" Frame=\"5\" Distance=\"2\" /></Action>");
            var ice = (JActionFrameEventLocalOffsetEnvironmentIce)script.FindActionChart("CAST").FrameEvents.Single();
            Assert.Equal(2f, ice.Distance);
            Assert.Equal(100f, ice.Range);
            Assert.Equal(5f, ice.Time);
        }

        // A chart's FixRotation (in degrees) is kept in radians: 90 used to be cut to a whole 1.
        [Fact]
        public async Task FixRotationIsKeptInRadians()
        {
            var script = await importWritten("FixRotation", "<Action AnimationName=\"Turn\" FixRotation=\"90\">TURN</Action>");
            Assert.Equal(Mathf.PI / 2f, script.FindActionChart("TURN").Movement.FixRotation, 4);
        }

        // A script whose load failed partway (here: no CollisionGroup) used to be cached and handed out half read.
        [Fact]
        public async Task ScriptThatFailsToLoadIsNeitherReturnedNorCached()
        {
            Assert.Null(await importWritten("NoCollisionGroup", "", ""));
            Assert.Null(JActionScriptManager.Find("ActionScripts/NoCollisionGroup"));
        }

        // The arrows of a MultiShot or ArrayShot volley used to end 1 from where they start: the shot's length was read
        // after the shot was normalized.
        [Fact]
        public async Task ArrayShotArrowsFlyAsFarAsTheShotIsAimed()
        {
            using var run = new SceneRun("ActionScript").UntilQuit();
            var monster = JFieldScene.ClientInstance.AIAvatars.Single();
            var script = await importWritten("ArrayShot",
                "<Action AnimationName=\"Shot\">SHOT<FrameEvent Type=\"AttackSingleShot\" Frame=\"5\" FireType=\"ArrayShot\" RayCount=\"3\" RandomAngle=\"2\" /></Action>");
            monster.ActionScriptController.SetActionScript(script, false);
            var projectiles = JFieldScene.ClientInstance.ProjectileManager;
            projectiles.Projectiles.Clear();

            projectiles.LaunchProjectile(monster.ActionScriptController, new JNetData_Projectile
            {
                FrameEventAttackSingleShotID = script.FindActionChart("SHOT").FrameEvents.Single().FrameEventID,
                StartPosition = new Vector3(0f, 1f, 0f),
                TargetPosition = new Vector3(0f, 1f, 10f),
            });
            Assert.Equal(new[] { 10f, 10f, 10f }, projectiles.Projectiles.Select(p => (float)Math.Round((p.EndPosition - p.StartPosition).magnitude, 3)));
        }

        // A LandTarget chart lands the monster its range away from its target: the landing point used to be worked out and
        // dropped, so it flew to where it was last headed.
        [Fact]
        public async Task LandTargetChartLandsItsRangeAwayFromTheTarget()
        {
            using var run = new SceneRun("ActionScript").UntilQuit();
            var player = JGameInstance.ClientInstance.MyAvatar;
            var monster = (JAvatarActionScriptAIController)JFieldScene.ClientInstance.AIAvatars.Single().ActionScriptController;
            var script = await importWritten("LandTarget", "<AIAction ActionType=\"LandTarget\" RunActionName=\"WAIT\" MinRange=\"5\" MaxRange=\"5\">LAND</AIAction>");
            monster.SetActionScript(script, false);

            Assert.Same(player.ActionScriptController, monster.TargetAvatarController);
            Assert.True(monster.ChangeAIActionChart(script.AIActionCharts.Single(c => c.Name == "LAND")));
            Assert.Equal(5f + player.AvatarWidth - 1f, Zensator.JUtil.DistanceXZ(monster.PathFinder.Destination, player.Position), 3);
        }

        // Writes a script (a WAIT chart and the given charts) into the Resources of a scratch Assets folder and
        // imports it from there.
        static async Task<JActionScript> importWritten(string name, string charts, string collisionGroup = "Monster")
        {
            string assets = Path.Combine(Path.GetTempPath(), "ActionScriptTest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(assets, "Resources", "ActionScripts"));
            File.WriteAllText(Path.Combine(assets, "Resources", "ActionScripts", name + ".xml"),
                $"<JOneActionFile><ActionData AvatarType=\"1\" CollisionGroup=\"{collisionGroup}\"><AddressableAsset>Avatars/{name}/Animator</AddressableAsset></ActionData>" +
                $"<Action AnimationName=\"Wait\">WAIT</Action>{charts}</JOneActionFile>");
            Application.dataPath = assets;
            try
            {
                return await import("ActionScripts/" + name);
            }
            finally
            {
                Application.dataPath = null;
                Directory.Delete(assets, true);
            }
        }
    }
}
