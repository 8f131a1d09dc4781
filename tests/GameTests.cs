using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VIDE_Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a new run of the game through the start program's scenes and frame loop.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        // What a new process would start with: an empty engine, no spawn yet, no dialogue.
        Engine.Reset();
        typeof(PersistentObjectSpawner).GetField("hasSpawned", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        VD.EndDialogue();
        Program.StartGame();
    }

    static T Find<T>() where T : Component
    {
        return Object.FindObjectOfType<T>();
    }

    static bool AtEnding()
    {
        return Program.loadedScene >= 21 && Program.loadedScene <= 23;
    }

    /// <summary>
    /// Plays the scenario on screen to its end, taking the lower trait of its pair, so traits stay
    /// between 4 and 6 and nobody warns.
    /// </summary>
    static void PlayScenario()
    {
        StatManager stats = Find<StatManager>();
        Program.Press("return");
        if (stats.stats[VD.nodeData.comments[1]] < stats.stats[VD.nodeData.comments[0]])
        {
            Program.Press("down");
        }
        Program.Press("return");
        Program.Press("return");
    }

    /// <summary>
    /// Plays on until done holds, and gives the scenes it passed through.
    /// </summary>
    static List<int> PlayUntil(System.Func<bool> done)
    {
        List<int> scenes = new List<int>();
        while (!done() && scenes.Count < 40)
        {
            scenes.Add(Program.loadedScene);
            if (Program.loadedScene <= 20)
            {
                PlayScenario();
            }
            else
            {
                Program.Press("return");
            }
        }
        return scenes;
    }

    [Fact]
    public void StartsWithOneSetOfPersistentObjectsTheInstructionsAndEverythingAtFive()
    {
        StatManager stats = Find<StatManager>();
        Assert.True(Find<PlayerController>().instructional.gameObject.activeSelf);
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.All(stats.stats.Values, value => Assert.Equal(5, value));
        Assert.Equal(new float[] { 5, 5, 5 }, new[] { stats.ryanWillingnessBar.value, stats.lucyWillingnessBar.value, stats.sarahWillingnessBar.value });

        // A later scene that brings another spawner spawns no second set.
        SceneManager.LoadSceneAsync(0);
        Engine.RunFrame();
        GameObject.Find("PersistentObjects(Clone)").SetActive(false);
        Assert.Null(Find<StatManager>());
    }

    [Fact]
    public void ReturnShowsTitleCardOneBehindTheFadeThenScenariosThatNeverRepeat()
    {
        // The scene switches only in the frame after the screen has faded out fully.
        float alpha = 0;
        Engine.Press(KeyCode.Return);
        while (Program.loadedScene == 0)
        {
            alpha = Find<CanvasGroup>().alpha;
            Engine.RunFrame();
            Engine.Press(KeyCode.Return);
        }
        Assert.True(alpha >= 1);

        // Every Return pressed while the load runs is ignored.
        Program.Press("return");
        Assert.Equal(24, Program.loadedScene);
        Program.Press("return");
        Assert.InRange(Program.loadedScene, 1, 8);

        // Seven, six and six scenarios: one of each phase's shuffle, each once.
        List<int> scenes = PlayUntil(AtEnding);
        Assert.Equal(19, scenes.Where(scene => scene <= 20).Distinct().Count());
    }

    [Fact]
    public void AChoiceMovesItsTraitAndItsPartnerThenTheDialoguesEndLoadsTheNextScene()
    {
        Program.Press("return");
        Program.Press("return");
        int scenario = Program.loadedScene;
        UIMANAGER ui = Find<UIMANAGER>();
        StatManager stats = Find<StatManager>();
        Assert.Equal("Scenario " + scenario, ui.npcText.text);

        Program.Press("return");
        string[] traits = VD.nodeData.comments;
        Program.Press("down");
        Assert.Equal("  " + traits[0] + "\n> " + traits[1] + "\n", ui.playerText.text);
        Program.Press("up");
        Assert.StartsWith("> " + traits[0], ui.playerText.text);
        Program.Press("down");
        Program.Press("return");

        Assert.Equal(6, stats.stats[traits[1]]);
        Assert.Equal(4, stats.stats[traits[0]]);
        Slider[] values = { stats.boldCautious, stats.sillySerious, stats.naiveMature, stats.imaginativeScientific, stats.compassionateReserved };
        Slider[] previous = { stats.prevBC, stats.prevSS, stats.prevNM, stats.prevIM, stats.prevCR };
        int pair = System.Array.IndexOf(new[] { "cautious", "serious", "mature", "scientific", "reserved" }, traits[1]);
        Assert.Equal(6, values[pair].value);
        Assert.Equal(5, previous[pair].value);
        float[] bars = { stats.ryanWillingnessBar.value, stats.lucyWillingnessBar.value, stats.sarahWillingnessBar.value };
        Assert.Equal(new[] { stats.ryanWillingness, stats.lucyWillingness, stats.sarahWillingness }, bars);
        Assert.NotEqual(new float[] { 5, 5, 5 }, bars);

        // A left-hand trait keeps its partner's old value as the previous one.
        stats.ChangeStat(traits[0]);
        Assert.Equal(5, values[pair].value);
        Assert.Equal(6, previous[pair].value);

        Program.Press("return");
        Assert.NotEqual(scenario, Program.loadedScene);
        Assert.InRange(Program.loadedScene, 1, 8);
        Assert.Equal("Scenario " + Program.loadedScene, ui.npcText.text);
    }

    [Fact]
    public void ACompanionAtThreeWarnsAndAtTwoLeavesEachOnce()
    {
        Program.Press("return");
        Program.Press("return");
        StatManager stats = Find<StatManager>();
        while (stats.ryanWillingness > 3)
        {
            stats.ChangeStat("cautious");
        }
        PlayScenario();
        Assert.Equal(27, Program.loadedScene);
        Program.Press("return");

        while (stats.ryanWillingness > 2)
        {
            stats.ChangeStat("imaginative");
        }
        PlayScenario();
        Assert.Equal(28, Program.loadedScene);
        Program.Press("return");

        List<int> scenes = PlayUntil(AtEnding);
        Assert.DoesNotContain(27, scenes);
        Assert.DoesNotContain(28, scenes);
        Assert.Equal(22, Program.loadedScene);
    }

    [Theory]
    [InlineData(true, 6, 21)]
    [InlineData(false, 1, 23)]
    public void PhasesPassTheTitleCardsAndBackgroundsToTheEndingOfWhoIsLeft(bool allStay, int phaseThreeScenarios, int ending)
    {
        Program.Press("return");
        Assert.Equal(7, PlayUntil(() => Program.loadedScene == 25).Count(scene => scene <= 20));

        // A trait at exactly 2 starts phase three, but only once two phase-two scenarios have played.
        Program.Press("return");
        Program.Press("return");
        Program.Press("return");
        StatManager stats = Find<StatManager>();
        while (stats.stats["reserved"] > 2)
        {
            stats.ChangeStat("compassionate");
        }
        Program.Press("return");
        Assert.InRange(Program.loadedScene, 9, 14);
        PlayScenario();
        Assert.Equal(26, Program.loadedScene);
        BackgroundManager backgrounds = Find<BackgroundManager>();
        Assert.True(backgrounds.spooky.gameObject.activeSelf);

        // Phase four starts in the frame the last companion leaves.
        Program.Press("return");
        CharacterManager characters = Find<CharacterManager>();
        characters.ryanIsHere = characters.sarahIsHere = characters.lucyIsHere = allStay;
        Assert.Equal(phaseThreeScenarios, PlayUntil(AtEnding).Count);
        Assert.Equal(ending, Program.loadedScene);
        Assert.True(backgrounds.ending.gameObject.activeSelf);
        Assert.False(backgrounds.spooky.gameObject.activeSelf || backgrounds.normal.gameObject.activeSelf);

        // The ending's dialogue ends and nothing loads.
        Assert.Equal("Ending " + (ending - 20), Find<UIMANAGER>().npcText.text);
        Program.Press("return");
        Assert.Equal(ending, Program.loadedScene);
        Assert.False(Find<UIMANAGER>().container.activeSelf);
    }

    [Fact]
    public void TabTogglesTheInstructionsAClickTheCursorAndEscapeQuits()
    {
        Canvas instructions = Find<PlayerController>().instructional;
        Program.Press("tab");
        Assert.False(instructions.gameObject.activeSelf);
        Program.Press("click");
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Program.Press("click");
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Program.Press("escape");
        Assert.True(Engine.quit);
    }
}
