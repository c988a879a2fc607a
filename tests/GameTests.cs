/*
 * Drives the game through text commands and checks the lines it prints. Play joins the commands
 * one per line and hands them to Host.Run, then returns its output split into lines. Values, After
 * and Changes pick out show answers, the lines after a marker, and the lines that start with + or
 * -. The ToLevel strings chain the inputs that reach each level, so later tests can start there.
 * Engine state lives on after a run (GameObject.Find and QualitySettings are read after Play
 * returns), so the assembly attribute keeps the tests from running in parallel.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each thing the game offers a player, played through example/'s command reader, then the rules they rest on.</summary>
public class GameTests
{
    /// <summary>
    /// Presses play, clicks twice, casts Q, clicks twice more. As the intro test shows, the scene
    /// load comes between 1.4 and 1.6 seconds after those last clicks, so the closing wait 1.6 ends
    /// inside Bölüm1.
    /// </summary>
    const string ToLevel1 = "call MainPanel MainMenu.Oyna_btn; mouse 0; mouse 0; key Q; mouse 0; mouse 0; wait 1.6";
    /// <summary>
    /// 24 fireballs are three for each of the eight ghosts that end level 1. Each Fireballs step
    /// takes 1.3 seconds (0.5 + 0.8), so the casts alone add 31.2 seconds.
    /// </summary>
    static readonly string ToLevel2 = $"{ToLevel1}; mouse 1; wait 61; {Fireballs(24, "Ghost(Clone)")} wait 0.1";
    /// <summary>
    /// 30 fireballs are three for each of the ten kills that load level 3.
    /// </summary>
    static readonly string ToLevel3 = $"{ToLevel2}; mouse 1; wait 85; {Fireballs(30, "Ghost(Clone)")} wait 0.1";

    /// <summary>Each cast on E, one fireball that strikes the target and leaves it.</summary>
    static string Fireballs(int count, string target) => string.Concat(Enumerable.Repeat(
        $"key E; wait 0.5; touch Fireball(Clone) {target}; leave Fireball(Clone) {target}; wait 0.8; ", count));

    /// <summary>Commands split at "; ", played on a fresh engine; the printed lines.</summary>
    static List<string> Play(params string[] commands)
    {
        // Each "; " piece becomes its own input line. Output is gathered in memory, and the third
        // writer goes to TextWriter.Null.
        var output = new StringWriter();
        Host.Run(new StringReader(string.Join("\n", commands.SelectMany(c => c.Split("; ")))), output, TextWriter.Null);
        // Blank lines are dropped, so every returned line has at least one character.
        return output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).ToList();
    }

    /// <summary>What each show of that member answered, in order.</summary>
    static float[] Values(List<string> output, string show) => output.Where(l => l.StartsWith(show + " = "))
        .Select(l => float.Parse(l.Split(" = ")[1], CultureInfo.InvariantCulture)).ToArray();

    /// <summary>The lines after the last one that starts with the marker.</summary>
    static List<string> After(List<string> output, string marker) => output.Skip(output.FindLastIndex(l => l.StartsWith(marker)) + 1).ToList();

    /// <summary>
    /// Only lines where an object appears (+) or goes away (-). Indexing l[0] is sound only because
    /// Play removed empty lines.
    /// </summary>
    static IEnumerable<string> Changes(IEnumerable<string> output) => output.Where(l => l[0] is '+' or '-');

    /// <summary>
    /// SettingsButton hides MainPanel. Cikis_btn on the hidden panel is then refused with the "?"
    /// line, and it quits only after BackButton brings MainPanel back.
    /// </summary>
    [Fact]
    public void MainMenuSwapsPanelsAndQuits()
    {
        var output = Play("call SettingsButton OpenMenu.Open_menu; call MainPanel MainMenu.Cikis_btn; call BackButton OpenMenu.Open_menu; call MainPanel MainMenu.Cikis_btn; wait 1");
        Assert.Equal(new[] { "scene Menu", "- MainPanel", "+ SettingsPanel", "? no active object MainPanel", "- SettingsPanel", "+ MainPanel", "quit" }, output);
        Assert.Equal("scene Giriş", Play("call MainPanel MainMenu.Oyna_btn").Last());
    }

    /// <summary>
    /// Quality and mixer volume are read straight from engine state after the run. Sensitivity set
    /// in the menu must reach the Player in the scene loaded within that same Play.
    /// </summary>
    [Fact]
    public void SettingsAreKeptAndSensitivityReachesThePlayer()
    {
        Play("call SettingsButton OpenMenu.Open_menu; call SettingsPanel SettingsMenu.SetQuality 2; call SettingsPanel SettingsMenu.setVolume -20");
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        GameObject.Find("SettingsPanel").GetComponent<SettingsMenu>().audiomix.GetFloat("ses", out var volume);
        Assert.Equal(-20, volume);
        var output = Play("call SettingsButton OpenMenu.Open_menu; call SettingsPanel SettingsMenu.setMouseSens 250; call BackButton OpenMenu.Open_menu",
            "call MainPanel MainMenu.Oyna_btn; show Player Player.sensivity");
        Assert.Equal("Player Player.sensivity = 250", output.Last());
    }

    /// <summary>
    /// A run that never sets sensitivity reads 100, even though the test above stored 250 in an
    /// earlier run.
    /// </summary>
    [Fact]
    public void UnsavedSensitivityGivesTheDefault()
    {
        Assert.Equal("Player Player.sensivity = 100", Play("call MainPanel MainMenu.Oyna_btn; show Player Player.sensivity").Last());
    }

    /// <summary>
    /// Q casts the wave, and its hit on Dede turns his renderer on. Two clicks then finish the
    /// intro, and the scene load is the first line after the show that sits 1.4 seconds later.
    /// </summary>
    [Fact]
    public void IntroStepsToTheSearchRevealAndLoadsLevel1()
    {
        var output = Play("call MainPanel MainMenu.Oyna_btn; mouse 0; mouse 0; wait 2; key Q; wait 1; hit SearchWave(Clone) Dede",
            "show Dede SkinnedMeshRenderer.enabled; mouse 0; mouse 0; wait 1.4; show Player Player.Health; wait 0.2");
        Assert.Contains("Subtitle: Hehehe naber. Artık ruhları görebilirsin.", output);
        Assert.Contains("+ SearchWave(Clone)", output);
        Assert.Contains("Dede SkinnedMeshRenderer.enabled = True", output);
        Assert.Equal("scene Bölüm1", After(output, "Player Player.Health")[0]);
    }

    /// <summary>
    /// Clicks made during step 2 print no subtitle within the following 3 seconds.
    /// </summary>
    [Fact]
    public void ClickAtIntroStep2DoesNothing()
    {
        var output = Play("call MainPanel MainMenu.Oyna_btn; mouse 0; mouse 0; show Player Player.Health; mouse 0; mouse 0; wait 3");
        Assert.DoesNotContain(After(output, "Player Player.Health"), l => l.StartsWith("Subtitle"));
    }

    /// <summary>
    /// Forward input for 1 second moves z from 0 to 5. A 0.9 Mouse X for 1 second turns the player
    /// to face +x. Horizontal input then moves toward -z, to the player's right, bringing z back to
    /// 0. Five 20-point hits take health from 100 to 0, which loads scene Giriş.
    /// </summary>
    [Fact]
    public void PlayerMovesTurnsAndDiesAtZeroHealth()
    {
        var output = Play(ToLevel1, "mouse 1; axis Vertical 1; wait 1; show Player Transform.position; axis Vertical 0; axis Mouse X 0.9; wait 1",
            "axis Mouse X 0; show Player Transform.forward; axis Horizontal 1; wait 1; show Player Transform.position; touch AttackArea Player; wait 7.3");
        Assert.Equal(new[] { "Player Transform.position = (0.00, 1.00, 5.00)", "Player Transform.forward = (1.00, 0.00, 0.00)",
            "Player Transform.position = (0.00, 1.00, 0.00)" }, output.Where(l => l.StartsWith("Player Transform")));
        Assert.Equal(new[] { "HealthText: Can: 80", "HealthText: Can: 60", "HealthText: Can: 40", "HealthText: Can: 20", "scene Giriş" },
            output.SkipWhile(l => l != "HealthText: Can: 80").Where(l => l.StartsWith("HealthText") || l.StartsWith("scene")).Take(5));
    }

    /// <summary>
    /// Mouse Y of -100 pitches down until clamped at 60. The camera forward is (0, -sin 60°, cos
    /// 60°) = (0, -0.87, 0.50). Mouse Y of +100 clamps at -90.
    /// </summary>
    [Fact]
    public void PitchStaysBetweenMinus90And60()
    {
        var output = Play("call MainPanel MainMenu.Oyna_btn; axis Mouse Y -100; wait 1; show Player Player.xRotation; show Camera Transform.forward",
            "axis Mouse Y 100; wait 1; show Player Player.xRotation");
        Assert.Equal(new[] { "Player Player.xRotation = 60", "Camera Transform.forward = (0.00, -0.87, 0.50)", "Player Player.xRotation = -90" },
            output.Where(l => l.Contains(" = ")));
    }

    /// <summary>
    /// A right-click while turned 90° away leaves fireball locked. The click after turning back
    /// learns it and shows the notice. The notice is cleared ("Subtitle: ") within 2.1 seconds.
    /// Ghost lines are filtered out because waves spawn meanwhile.
    /// </summary>
    [Fact]
    public void SpellbookUnlocksInViewAndShowsTheNotice()
    {
        var output = Play(ToLevel1, "wait 12; axis Mouse X 0.9; wait 1; axis Mouse X 0; mouse 1; show Player Spells.fireball; axis Mouse X -0.9; wait 1",
            "axis Mouse X 0; mouse 1; wait 1.9; show Player Spells.fireball; wait 0.2");
        Assert.Equal(new[] { "Player Spells.fireball = False", "+ LearnEffect(Clone)", "Subtitle: (E yeteneği açıldı)", "Player Spells.fireball = True", "Subtitle: " },
            output.SkipWhile(l => !l.StartsWith("Player Spells")).Where(l => !l.Contains("Ghost")).Take(5));
    }

    /// <summary>
    /// E, X and C cast nothing before they are learnt. A second Q one second after the first is
    /// held back, so only one SearchWave appears.
    /// </summary>
    [Fact]
    public void UnlearntSpellsAndCooldownsHoldCasts()
    {
        var output = Play("call MainPanel MainMenu.Oyna_btn; wait 2; key E; key X; key C; key Q; wait 1; key Q; wait 1");
        Assert.Equal(new[] { "+ SearchWave(Clone)" }, Changes(output));
    }

    /// <summary>
    /// C at full health casts nothing, so HealEffect shows up only after the hit. The healed value
    /// must equal min(100, before + 15) to one decimal, and no HealthText may go past 100.
    /// </summary>
    [Fact]
    public void EverySpellCastsWhenLearntAndHealOnlyBelowFullHealth()
    {
        var output = Play(ToLevel3, "mouse 1; wait 2; key C; wait 1; touch AttackArea Player; wait 1.01; leave AttackArea Player",
            "show Player Player.Health; key E; key X; key C; key Q; wait 1; show Player Player.Health; wait 7; key C; wait 0.1");
        var health = Values(output, "Player Player.Health");
        Assert.Equal(Math.Min(100, health[0] + 15), health[1], 1);
        Assert.Equal(new[] { "+ LearnEffect(Clone)", "+ Boss(Clone)", "+ Fireball(Clone)", "+ DarkTyphoon(Clone)", "+ HealEffect(Clone)", "+ SearchWave(Clone)" },
            Changes(After(output, "scene")).Take(6));
        Assert.All(output.Where(l => l.StartsWith("HealthText")), l => Assert.True(int.Parse(l.Split(' ')[2]) <= 100, l));
    }

    /// <summary>
    /// The first fireball touches the ghost and explodes at once. The second touches nothing and
    /// goes only after its timer: it is still there 5.3 seconds after E and gone within 0.2 seconds
    /// more.
    /// </summary>
    [Fact]
    public void FireballExplodesOnContactOrAfterFiveSeconds()
    {
        var output = Play(ToLevel1, "mouse 1; wait 2; key E; wait 0.5; show Fireball(Clone) Transform.position; touch Fireball(Clone) Ghost(Clone)",
            "show Ghost(Clone) Ghost.Health; leave Fireball(Clone) Ghost(Clone); wait 0.8; key E; wait 5.3; show Player Player.Health; wait 0.2");
        Assert.Contains("Fireball(Clone) Transform.position = (0.00, 1.60, 21.00)", output);
        Assert.Contains("Ghost(Clone) Ghost.Health = 66.6", output);
        Assert.Equal(new[] { "- Fireball(Clone)", "+ Explosion(Clone)", "+ Fireball(Clone)" }, Changes(After(output, "Ghost(Clone) Ghost.Health")).Take(3));
        Assert.Equal(new[] { "- Fireball(Clone)", "+ Explosion(Clone)" }, Changes(After(output, "Player Player.Health")));
    }

    /// <summary>
    /// Speed drops to 0 on the hit and the position stays put for 2.9 seconds. By 3.1 seconds the
    /// speed is 2 again.
    /// </summary>
    [Fact]
    public void DarkTyphoonStopsAGhostForThreeSeconds()
    {
        var output = Play(ToLevel2, "mouse 1; key X; wait 0.5; hit DarkTyphoon(Clone) Ghost(Clone); show Ghost(Clone) NavMeshAgent.speed",
            "show Ghost(Clone) Transform.position; wait 2.9; show Ghost(Clone) Transform.position; wait 0.2; show Ghost(Clone) NavMeshAgent.speed");
        Assert.Equal(new[] { 0f, 2f }, Values(output, "Ghost(Clone) NavMeshAgent.speed"));
        Assert.Single(output.Where(l => l.StartsWith("Ghost(Clone) Transform.position")).Distinct());
    }

    /// <summary>
    /// The reveal holds 4.8 seconds after the hits and is undone by 5.0: the renderer turns off and
    /// the material goes back to Vase.
    /// </summary>
    [Fact]
    public void SearchRevealsGhostsAndItemsForFiveSeconds()
    {
        var output = Play(ToLevel1, "mouse 1; wait 2; key Q; wait 1; hit SearchWave(Clone) Ghost(Clone); hit SearchWave(Clone) SearchItem; wait 4.8",
            "show Ghost(Clone) SkinnedMeshRenderer.enabled; show SearchItem MeshRenderer.material; wait 0.2",
            "show Ghost(Clone) SkinnedMeshRenderer.enabled; show SearchItem MeshRenderer.material");
        Assert.Equal(new[] { "True", "SearchGlow", "False", "Vase" }, output.Where(l => l.Contains(" = ")).Select(l => l.Split(" = ")[1]));
    }

    /// <summary>
    /// The ghost closes 1.9 to 2 units in one second. Health reads 80 at 1.7 seconds in reach and
    /// 60 by 1.9. The last five lines, with fireball and explosion lines dropped, show the ghost
    /// banished and one kill counted.
    /// </summary>
    [Fact]
    public void GhostChasesHitsAndIsBanishedByThreeFireballs()
    {
        var output = Play(ToLevel1, "mouse 1; wait 0.1; show Ghost(Clone) Transform.position; wait 1; show Ghost(Clone) Transform.position",
            "touch AttackArea Player; wait 1.7; show Player Player.Health; wait 0.2; show Player Player.Health; leave AttackArea Player",
            Fireballs(3, "Ghost(Clone)") + "show Player Player.killCountB1");
        var distances = output.Where(l => l.StartsWith("Ghost(Clone) Transform.position"))
            .Select(l => float.Parse(l.Split(", ")[2].TrimEnd(')'), CultureInfo.InvariantCulture)).ToArray();
        Assert.InRange(distances[0] - distances[1], 1.9f, 2f);
        Assert.Equal(new[] { 80f, 60f }, Values(output, "Player Player.Health"));
        Assert.Equal(new[] { "- Ghost(Clone)", "+ BanishEffect(Clone)", "Player Player.killCountB1 = 1" },
            output.Skip(output.Count - 5).Where(l => !l.Contains("Fireball") && !l.Contains("Explosion")));
    }

    /// <summary>
    /// Leaving and touching again restarts the wait, so only one hit lands within 1.7 seconds of
    /// coming back.
    /// </summary>
    [Fact]
    public void GhostHitWaitsAfterComingBackIntoReach()
    {
        var output = Play(ToLevel1, "mouse 1; wait 0.1; touch AttackArea Player; wait 0.5; leave AttackArea Player; touch AttackArea Player",
            "wait 1.7; show Player Player.Health; wait 0.2; show Player Player.Health");
        Assert.Equal(new[] { 80f, 60f }, Values(output, "Player Player.Health"));
    }

    [Fact]
    public void Level1MonologueAndEighthKillLoadsLevel2()
    {
        var output = Play(ToLevel2);
        Assert.Contains("Subtitle: HUH. Neredeyim ben neler oluyor.", output);
        Assert.Contains("Subtitle: (Kitaplar ile sağ mouse butonuyla etkileşime girebilirsiniz)", output);
        // The ghost removals before the Bölüm2 load must be exactly the eight kills.
        Assert.Equal(8, output.TakeWhile(l => l != "scene Bölüm2").Count(l => l == "- Ghost(Clone)"));
        Assert.Contains("scene Bölüm2", output);
    }

    [Fact]
    public void Level1WavesStopAfter65Seconds()
    {
        // However long the wait, level 1 spawns no more than eight ghosts.
        Assert.Equal(8, Play(ToLevel1, "mouse 1; wait 100").Count(l => l == "+ Ghost(Clone)"));
    }

    [Fact]
    public void Level2WavesUntil105SecondsAndTenthKillLoadsLevel3()
    {
        // Counting starts at the Bölüm2 load, so level 1 ghosts are left out.
        var level2 = Play(ToLevel3).SkipWhile(l => l != "scene Bölüm2").ToList();
        var beforeLevel3 = level2.TakeWhile(l => l != "scene Bölüm3").ToList();
        Assert.Contains("Subtitle: (X yeteneği açıldı)", beforeLevel3);
        // Twelve ghosts spawn in level 2, but the tenth removal already loads level 3.
        Assert.Equal(12, beforeLevel3.Count(l => l == "+ Ghost(Clone)"));
        Assert.Equal(10, beforeLevel3.Count(l => l == "- Ghost(Clone)"));
        Assert.Contains("scene Bölüm3", level2);
    }

    [Fact]
    public void BossComesOnceAttacksAndIsBanished()
    {
        // One fireball takes the boss to 485. Then 33 more finish it, 34 in all.
        var output = Play(ToLevel3, "mouse 1; wait 30; touch AttackArea Player; wait 1.1; leave AttackArea Player; show Player Player.Health",
            Fireballs(1, "Boss(Clone)") + "show Boss(Clone) Boss.Health", Fireballs(33, "Boss(Clone)") + "show Player Player.killCountB3");
        Assert.Single(output, "+ Boss(Clone)");
        var health = Values(output, "Player Player.Health")[0];
        // Both healths are accepted, since the run can end on either value.
        Assert.True(health == 80 || Math.Abs(health - 97.8f) < 0.1f, "health " + health);
        Assert.Equal(new[] { 485f }, Values(output, "Boss(Clone) Boss.Health"));
        Assert.Equal(new[] { "- Boss(Clone)", "+ BanishEffect(Clone)" }, After(output, "scene").Where(l => l is "- Boss(Clone)" or "+ BanishEffect(Clone)"));
        Assert.Equal("Player Player.killCountB3 = 1", output.Last());
    }

    [Fact]
    public void EndingTurnsToTheGrandfatherAndReturnsToTheMenu()
    {
        // 34 fireballs banish the boss. The ending starts within the next 4.4 seconds, and five
        // clicks step through its subtitles.
        var output = Play(ToLevel3, "mouse 1; wait 1; " + Fireballs(34, "Boss(Clone)") + "wait 4.1; show Player Player.killCountB3; wait 0.3",
            "mouse 0; mouse 0; mouse 0; mouse 0; show EndCamera Animator.enabled; mouse 0; wait 1.4; show Player Player.Health; wait 0.2");
        // HealthText lines are skipped so that the indexes below count only ending lines.
        var ending = After(output, "Player Player.killCountB3").Where(l => !l.StartsWith("HealthText")).ToList();
        Assert.Equal(new[] { "+ EndCamera", "+ Dede", "Subtitle: Başardın beni kurtardın." }, ending.Take(3));
        Assert.Equal("Subtitle: Tekrar sağol sevgili torunum. Kendine iyi bak...", ending[6]);
        Assert.Equal("EndCamera Animator.enabled = True", ending[7]);
        // Returning to the menu is the only thing printed in the final 0.2 seconds.
        Assert.Equal(new[] { "scene Menu" }, After(output, "Player Player.Health"));
    }
}
