// The start program: does Unity's part. It builds the scenes by build index in code, as the scene
// and prefab files would hold them, loads build index 0 and runs the frames, one key a line from
// standard input, printing what the screen shows after each.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VIDE_Data;

public static class Program
{
    public static int loadedScene;

    /// <summary>
    /// Scenario n uses pairs[(n - 1) % 5], so scenario 7 gets index 1, silly and serious, and
    /// scenarios 2, 7, 12 and 17 share that pair.
    /// </summary>
    static readonly string[][] pairs =
    {
        new[] { "bold", "cautious" },
        new[] { "silly", "serious" },
        new[] { "naive", "mature" },
        new[] { "imaginative", "scientific" },
        new[] { "compassionate", "reserved" }
    };
    /// <summary>
    /// SceneName indexes this by (buildIndex - 27) / 2: 27 and 28 give Ryan, 29 and 30 Sarah, 31
    /// and 32 Lucy.
    /// </summary>
    static readonly string[] companions = { "Ryan", "Sarah", "Lucy" };
    /// <summary>
    /// The empty string maps to Return, so a blank input line goes on like Return.
    /// </summary>
    static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>
    {
        { "", KeyCode.Return }, { "return", KeyCode.Return }, { "space", KeyCode.Space }, { "tab", KeyCode.Tab },
        { "escape", KeyCode.Escape }, { "click", KeyCode.Mouse0 }, { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }
    };

    public static void Main()
    {
        StartGame();
        Print();
        string line;
        // Stops once Application.Quit sets Engine.quit or standard input ends.
        while (!Engine.quit && (line = System.Console.ReadLine()) != null)
        {
            Press(line.Trim());
            Print();
        }
    }

    public static void StartGame()
    {
        // Builds 33 scenes, indexes 0 to 32. The copy is needed because a for variable is shared
        // by every closure, so without it each builder would see the final value 33.
        for (int index = 0; index <= 32; index++)
        {
            int buildIndex = index;
            Engine.AddScene(buildIndex, () => BuildScene(buildIndex));
        }
        SceneManager.LoadSceneAsync(0);
        Engine.RunFrame();
    }

    /// <summary>
    /// The key goes into one frame; then frames run until the load that it started is done.
    /// </summary>
    public static void Press(string key)
    {
        // An unknown line still runs a frame, just with no key down.
        if (keys.TryGetValue(key, out KeyCode code))
        {
            Engine.Press(code);
        }
        Engine.RunFrame();
        // These frames carry no key, since RunFrame clears the pressed set at its end.
        while (Object.FindObjectOfType<PlayerController>().isDisabled)
        {
            Engine.RunFrame();
        }
    }

    /// <summary>
    /// 0 holds the spawner, 1 to 20 are the scenarios, 21 to 23 the endings, 24 to 26 the title
    /// cards, then each companion's warning and leave scene.
    /// </summary>
    static void BuildScene(int buildIndex)
    {
        // Set before any of the scene's objects wake, because Engine.Load wakes them only after
        // this returns.
        loadedScene = buildIndex;
        string name = SceneName(buildIndex);
        if (buildIndex == 0)
        {
            PersistentObjectSpawner spawner = new GameObject("PersistentObjectSpawner").AddComponent<PersistentObjectSpawner>();
            // Private, so it is set by reflection. The spawner's Awake has not run yet, because
            // Wake returns early while Engine is loading.
            typeof(PersistentObjectSpawner).GetField("persistentObjectsPrefab", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(spawner, BuildPersistentObjects());
        }
        else if (buildIndex <= 20)
        {
            string[] pair = pairs[(buildIndex - 1) % pairs.Length];
            List<VIDE_Assign.Node> nodes = new GameObject("Dialogue").AddComponent<VIDE_Assign>().nodes;
            // Node 0 shows the scene name and links to node 1, the player's choice. Choice c
            // follows links[c] to node 2 + c, an action node that GoTo runs by sending ChangeStat
            // with that trait to the object named StatManager. Both action nodes then go to node
            // 4, whose link -1 ends the dialogue.
            nodes.Add(new VIDE_Assign.Node { comments = new[] { name }, links = new[] { 1 } });
            nodes.Add(new VIDE_Assign.Node { isPlayer = true, comments = pair, links = new[] { 2, 3 } });
            foreach (string trait in pair)
            {
                nodes.Add(new VIDE_Assign.Node { target = "StatManager", action = "ChangeStat", parameter = trait, links = new[] { 4 } });
            }
            nodes.Add(new VIDE_Assign.Node { comments = new[] { name + " is over." }, links = new[] { -1 } });
        }
        else if (buildIndex <= 23 || buildIndex >= 27)
        {
            // Title cards 24 to 26 build nothing at all.
            new GameObject("Dialogue").AddComponent<VIDE_Assign>().nodes.Add(new VIDE_Assign.Node { comments = new[] { name }, links = new[] { -1 } });
        }
    }

    static string SceneName(int buildIndex)
    {
        if (buildIndex == 0)
        {
            return "First scene";
        }
        if (buildIndex <= 20)
        {
            return "Scenario " + buildIndex;
        }
        if (buildIndex <= 23)
        {
            return "Ending " + (buildIndex - 20);
        }
        if (buildIndex <= 26)
        {
            return "Title card " + (buildIndex - 23);
        }
        // For 30: (30 - 27) / 2 = 1 gives Sarah, and 30 is even, so "Sarah leaves"; 29 is odd, so
        // "Sarah warns".
        return companions[(buildIndex - 27) / 2] + (buildIndex % 2 == 1 ? " warns" : " leaves");
    }

    /// <summary>
    /// The persistent objects' prefab, every field wired as the inspector would.
    /// </summary>
    static GameObject BuildPersistentObjects()
    {
        // Flagged as a prefab, this tree is never live: it neither wakes nor updates, and Load
        // never destroys it. Only a copy made by Instantiate runs.
        GameObject root = Engine.CreatePrefab("PersistentObjects");
        SceneLoader sceneLoader = Child<SceneLoader>(root, "SceneLoader");
        PhaseManager phaseManager = Child<PhaseManager>(root, "PhaseManager");
        StatManager statManager = Child<StatManager>(root, "StatManager");
        CharacterManager characterManager = Child<CharacterManager>(root, "CharacterManager");
        PlayerController player = Child<PlayerController>(root, "Player");
        UIMANAGER ui = Child<UIMANAGER>(root, "UIMANAGER");
        BackgroundManager backgrounds = Child<BackgroundManager>(root, "Backgrounds");
        // Alpha 0 means the fader starts fully clear.
        Child<Fader>(root, "Fader").gameObject.AddComponent<CanvasGroup>().alpha = 0;

        // These references point inside the prefab. Instantiate remaps public and SerializeField
        // references to their copies, so the copy's components point at one another.
        sceneLoader.phaseManager = phaseManager;
        sceneLoader.uIMANAGER = ui;
        sceneLoader.backgroundManager = backgrounds;
        // These indexes match the ranges in SceneName.
        sceneLoader.titleCardOne = 24;
        sceneLoader.titleCardTwo = 25;
        sceneLoader.titleCardThree = 26;
        sceneLoader.ryanWarningIndex = 27;
        sceneLoader.ryanLeavesIndex = 28;
        sceneLoader.sarahWarningIndex = 29;
        sceneLoader.sarahLeavesIndex = 30;
        sceneLoader.lucyWarningIndex = 31;
        sceneLoader.lucyLeavesIndex = 32;
        sceneLoader.fadeTime = 1;

        phaseManager.sceneLoader = sceneLoader;
        phaseManager.statManager = statManager;
        phaseManager.characterManager = characterManager;
        characterManager.statManager = statManager;

        player.diagUI = ui;
        player.statManager = statManager;
        player.sceneLoader = sceneLoader;
        player.instructional = Child<Canvas>(root, "Instructions");

        ui.container = new GameObject("DialogueContainer");
        ui.container.transform.SetParent(root.transform);
        // It starts hidden. UIMANAGER.Interact shows it when a dialogue begins, and End hides it
        // again.
        ui.container.SetActive(false);
        ui.npcText = Child<Text>(ui.container, "NPCText");
        ui.playerText = Child<Text>(ui.container, "PlayerText");
        ui.sceneLoader = sceneLoader;

        backgrounds.normal = Child<Image>(backgrounds.gameObject, "Normal");
        backgrounds.spooky = Child<Image>(backgrounds.gameObject, "Spooky");
        backgrounds.ending = Child<Image>(backgrounds.gameObject, "Ending");
        // Print checks the backgrounds in this order: normal, then spooky, and takes ending when
        // neither is active.
        backgrounds.spooky.gameObject.SetActive(false);
        backgrounds.ending.gameObject.SetActive(false);

        // Each public Slider field of StatManager gets a child named after the field, so every
        // slider that Print reads exists.
        foreach (FieldInfo field in typeof(StatManager).GetFields())
        {
            if (field.FieldType == typeof(Slider))
            {
                field.SetValue(statManager, Child<Slider>(root, field.Name));
            }
        }
        statManager.statSound = statManager.gameObject.AddComponent<AudioSource>();
        return root;
    }

    /// <summary>
    /// The child is parented before AddComponent. Wake then finds the component under a prefab
    /// root, so it does not wake.
    /// </summary>
    static T Child<T>(GameObject parent, string name) where T : Component, new()
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child.AddComponent<T>();
    }

    static void Print()
    {
        StatManager stats = Object.FindObjectOfType<StatManager>();
        BackgroundManager backgrounds = Object.FindObjectOfType<BackgroundManager>();
        UIMANAGER ui = Object.FindObjectOfType<UIMANAGER>();
        bool instructions = Object.FindObjectOfType<PlayerController>().instructional.gameObject.activeSelf;
        // The first active background wins, in the order normal, spooky, ending.
        string background = backgrounds.normal.gameObject.activeSelf ? "normal" : backgrounds.spooky.gameObject.activeSelf ? "spooky" : "ending";

        System.Console.WriteLine("== " + SceneName(loadedScene) + " | background " + background + " | cursor " + (Cursor.visible ? "visible" : "hidden") + ", " + Cursor.lockState);
        System.Console.WriteLine(instructions ? "Return or Space: talk and go on, Up and Down: choose, Tab: these lines, click: cursor, Escape: quit" : "(Tab shows the keys)");
        // Each player choice line already ends in a newline, hence Write. On an NPC node
        // playerText is empty, so nothing extra is printed.
        if (ui.container.activeSelf)
        {
            System.Console.WriteLine(ui.npcText.text);
            System.Console.Write(ui.playerText.text);
        }
        System.Console.WriteLine("bold-cautious " + stats.boldCautious.value + " (was " + stats.prevBC.value + "), silly-serious " + stats.sillySerious.value + " (was " + stats.prevSS.value
            + "), naive-mature " + stats.naiveMature.value + " (was " + stats.prevNM.value + "), imaginative-scientific " + stats.imaginativeScientific.value + " (was " + stats.prevIM.value
            + "), compassionate-reserved " + stats.compassionateReserved.value + " (was " + stats.prevCR.value + ")");
        // Willingness is printed with two decimals; for example, 4.5 shows as 4.50.
        System.Console.WriteLine("willingness: Ryan " + stats.ryanWillingnessBar.value.ToString("0.00") + ", Lucy " + stats.lucyWillingnessBar.value.ToString("0.00") + ", Sarah " + stats.sarahWillingnessBar.value.ToString("0.00"));
    }
}
