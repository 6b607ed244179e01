// The game's tests, in one class: the engine's state is static, so xunit runs them one after another.
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Returns only the status of the last line, or null when no lines are given.
    /// </summary>
    static string Play(params string[] lines)
    {
        string status = null;
        foreach (string line in lines)
        {
            status = Game.Apply(line);
        }
        return status;
    }

    /// <summary>
    /// Reads the first capture group; if nothing matches, the group is empty and float.Parse
    /// throws.
    /// </summary>
    static float Number(string status, string pattern) => float.Parse(Regex.Match(status, pattern).Groups[1].Value);

    /// <summary>
    /// The stub searches the whole scene list, so inactive panels are counted too, which the
    /// inactive checks below depend on.
    /// </summary>
    static GameObject[] QuestionPanels => GameObject.FindGameObjectsWithTag("QuestionPanel");

    [Fact]
    public void LoadingSampleSceneShowsTheStartingHud()
    {
        // Every test starts with Load, because the static scene and input state would otherwise
        // carry over from the previous test.
        Game.Load();
        string status = Game.Apply("wait 1");
        Assert.Matches(@"^01:59 \| 0   Points \| Peek Count = 3 \| detect 1.00 \| peek image hidden \| answer sheet hidden", status);
        Assert.Contains("game over hidden", status);
        Assert.Equal(10, QuestionPanels.Length);
        Assert.All(QuestionPanels, panel => Assert.False(panel.activeSelf));
    }

    [Fact]
    public void PeekingShowsThePeekImageTurnsTheWatcherAndCountsDownThreePeeks()
    {
        Game.Load();
        Assert.Contains("peek image shown", Play("press E"));
        // The watcher starts facing +x, where z is 0; a negative z means it has turned toward the
        // player at the origin.
        Assert.True(GameObject.Find("Watcher").transform.forward.z < 0);
        Assert.Contains("peek image hidden", Play("release E"));
        Assert.Contains("Peek Count = 2", Play("wait 1"));
        Assert.Contains("Peek Count = 1", Play("press E", "release E", "wait 1"));
        Assert.Contains("You can't peek anymore", Play("press E", "release E", "wait 1"));
        // After three peeks, pressing E no longer shows the peek image.
        Assert.Contains("peek image hidden", Play("press E"));
    }

    [Fact]
    public void BeingSeenWhilePeekingDrainsTheDetectBarToGameOver()
    {
        Game.Load();
        // As the scene comment says, the first peek turns the watcher only part of the way, so the
        // bar stays full.
        Assert.Contains("detect 1.00", Play("press E", "wait 30"));
        float seen = Number(Play("release E", "press E", "wait 30", "release E"), @"detect (\S+)");
        Assert.True(seen < 1);
        // The bar holds its value while no peek is in progress.
        Assert.Equal(seen, Number(Play("wait 30"), @"detect (\S+)"));
        Assert.Contains("game over hidden", Play("press E", "wait 90"));
        string over = Play("wait 20");
        Assert.Contains("game over shown", over);
        // The clock stops at game over, so mm:ss is unchanged 120 frames later.
        Assert.Equal(over.Substring(0, 5), Play("wait 120").Substring(0, 5));
    }

    [Fact]
    public void TheAnswerSheetShowsWhileFIsHeld()
    {
        Game.Load();
        Assert.Contains("answer sheet shown", Play("press F"));
        Assert.All(QuestionPanels, panel => Assert.True(panel.activeSelf));
        Assert.Contains("answer sheet hidden", Play("release F"));
        Assert.All(QuestionPanels, panel => Assert.False(panel.activeSelf));
    }

    [Fact]
    public void AnsweringLocksTheQuestionAndScoresTheRightAnswer()
    {
        Game.Load();
        Play("press F");
        Assert.Contains("10   Points", Play("click Q1a"));
        // A second click on a locked right answer adds no points.
        Assert.EndsWith("Q1a green locked", Play("click Q1a"));
        string wrong = Play("click Q2b");
        Assert.Contains("10   Points", wrong);
        Assert.EndsWith("Q2b red locked", wrong);
        // A wrong answer locks every answer of its question; the untouched ones stay plain.
        Assert.EndsWith("Q2c plain locked", Play("click Q2c"));
        Assert.Contains("10   Points", Play("click Q2a"));
        for (int q = 3; q < 10; q++)
        {
            Assert.Contains("game over hidden", Play("click Q" + q + "a"));
        }
        // Answering the tenth question ends the game.
        Assert.Contains("game over shown", Play("click Q10a"));
    }

    [Fact]
    public void TheCountdownRunsOutToGameOver()
    {
        Game.Load();
        // At 60 frames a second, 61 frames take the clock from 120 s to 01:58.
        Assert.StartsWith("01:58", Play("wait 61"));
        // 3600 frames are 60 seconds.
        Assert.Matches(@"^00:58 .* game over hidden", Play("wait 3600"));
        // The clock stops at 00:00 rather than going negative.
        Assert.Matches(@"^00:00 .* game over shown", Play("wait 3600"));
    }

    [Fact]
    public void TheGameOverPanelRestartsStopsTheMusicAndQuits()
    {
        Game.Load();
        // This sequence ends the game; restart must then reset the points, the peeks and the
        // clock.
        Play("press F", "click Q1a", "release F", "press E", "release E", "wait 7200");
        Assert.Matches(@"^01:59 \| 0   Points \| Peek Count = 3 .* game over hidden", Play("restart"));
        Assert.StartsWith("01:58", Play("wait 60"));
        Assert.EndsWith("music off", Play("music"));

        TextReader input = Console.In;
        TextWriter output = Console.Out;
        StringWriter printed = new StringWriter();
        // Main reads from this reader, so quit comes first and wait 1 is never reached.
        Console.SetIn(new StringReader("quit\nwait 1\n"));
        Console.SetOut(printed);
        Game.Main();
        Console.SetIn(input);
        Console.SetOut(output);
        // A single printed line shows that the loop stopped right after quit.
        Assert.Single(printed.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void TheCameraStandsAtItsMount()
    {
        Game.Load();
        Assert.Contains("camera (0.0, 1.6, 0.0)", Play("wait 1"));
    }

    [Fact]
    public void TheEnemyPatrolsOverTheGroundAndHeadsForThePlayerAfterE()
    {
        Game.Load();
        string walked = Play("wait 600");
        Assert.DoesNotContain("enemy (-15.0, 1.0, 5.0)", walked);
        float[] at = Array.ConvertAll(Regex.Match(walked, @"enemy \(([^)]*)\)").Groups[1].Value.Split(", "), float.Parse);
        // The enemy's height stays 1 while it patrols, since patrol points keep its height.
        Assert.Equal(1f, at[1]);
        Assert.InRange(at[0], -50, 50);
        Assert.InRange(at[2], -50, 50);

        // Only ground on its ground layer takes a patrol point: with none, the enemy stays put.
        Game.Load();
        // With layer 0, the mask of 64 no longer matches the ground.
        GameObject.Find("Ground").layer = 0;
        Assert.Contains("enemy (-15.0, 1.0, 5.0)", Play("wait 600"));

        // Patrol points keep its height: only the way to the player's feet goes down. Its patrol may
        // have just dropped its point in the frame of E, so a new game is tried a few times.
        float height = 1;
        // Up to 20 fresh games are tried until one shows the descent.
        for (int game = 0; game < 20 && height == 1; game++)
        {
            Game.Load();
            height = Number(Play("wait 1", "press E", "wait 60"), @"enemy \(\S+, (\S+),");
        }
        Assert.True(height < 1);
    }

    [Fact]
    public void TheSensorBuildsItsWedgeAndColoursItsGizmoBySight()
    {
        Game.Load();
        AISensor sensor = GameObject.Find("Watcher").GetComponent<AISensor>();
        // The mesh is private, so it is read through reflection.
        Mesh mesh = (Mesh)typeof(AISensor).GetField("mesh", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sensor);
        // 44 triangles, with three vertex indices each.
        Assert.Equal(44 * 3, mesh.triangles.Length);
        // Vertices 1 and 10 lie on the wedge's far edge, at the sensor's distance from its origin.
        Assert.Equal(sensor.distance, Vector3.Distance(Vector3.zero, mesh.vertices[1]), 3);
        Assert.Equal(sensor.distance, Vector3.Distance(Vector3.zero, mesh.vertices[10]), 3);
        Assert.Contains("watcher does not see the player", Play("wait 1"));
        // The second peek turns the watcher far enough to see the player, so the gizmo turns red.
        Assert.Contains("watcher sees the player", Play("press E", "release E", "press E", "wait 1"));
    }
}
