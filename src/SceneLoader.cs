/*
 * Drives the sequence of scenes. It shuffles each phase's scene indices once at Start. Each
 * LoadNewScenario call then fades out, loads either a pending special scene or the next shuffled
 * scene for the current phase, refreshes the player's dialogue and fades back in. PhaseManager
 * advances phase and resets i, and the CharacterManager event handlers queue warning and leaving
 * scenes through specialScene and specialSceneIndex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{

    List<int> phaseOneScenes = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 }; // 8 scenarios
    List<int> phaseOneRandom = new List<int>();

    List<int> phaseTwoScenes = new List<int> { 9, 10, 11, 12, 13, 14 }; //6 scenarios
    List<int> phaseTwoRandom = new List<int>();

    List<int> phaseThreeScenes = new List<int> { 15, 16, 17, 18, 19, 20 }; //6 scenarios
    List<int> phaseThreeRandom = new List<int>();

    public List<int> phaseFourScenes = new List<int> { 21,22,23 }; // 3 scenarios 

    private PlayerController player;
    private CharacterManager characterManager;
    public PhaseManager phaseManager;
    public UIMANAGER uIMANAGER;
    public BackgroundManager backgroundManager;

    public int phase = 1;
    /// <summary>
    /// Position in the current phase's shuffled list; it rises only after a regular scene load,
    /// never after a special one.
    /// </summary>
    public int i;

    public int lucyLeavesIndex;
    public int lucyWarningIndex;

    public int sarahLeavesIndex;
    public int sarahWarningIndex;

    public int ryanLeavesIndex;
    public int ryanWarningIndex;

    public int titleCardOne;
    public int titleCardTwo;
    public int titleCardThree;

    public int fadeTime;
    private Fader fader;
    /// <summary>
    /// Starts true, and Start sets the index to titleCardOne, so the first load shows that title
    /// card.
    /// </summary>
    public bool specialScene = true;
    public int specialSceneIndex;
    void Start()
    {
        player = FindObjectOfType<PlayerController>();
        fader = FindObjectOfType<Fader>();
        characterManager = FindObjectOfType<CharacterManager>();
        BuildSceneLists();

        CharacterManager.LucyLeaves += leaveSpecialLucy;
        CharacterManager.LucyWarning += warningSpecialLucy;

        CharacterManager.SarahWarning += warningSpecialSarah;
        CharacterManager.SarahLeaves += leaveSpecialSarah;

        CharacterManager.RyanLeaves += leaveSpecialRyan;
        CharacterManager.RyanWarning += warningSpecialRyan;
        specialSceneIndex = titleCardOne;
    }

    private void BuildSceneLists()
    {
        // Draws without replacement. Random.Range with int bounds excludes the maximum, and any
        // draw at or past the shrinking list's count is redrawn; for example, with three left,
        // only 0 to 2 are kept.
        for (int u = 0; u < 8; u++)
        {
            int ran = Random.Range(0,8);
            while(ran >= phaseOneScenes.Count)
            {
                ran = Random.Range(0, 8);
            }
            phaseOneRandom.Add(phaseOneScenes[ran]);
            phaseOneScenes.RemoveAt(ran);
        }
        for (int u = 0; u < 6; u++)
        {
            int ran = Random.Range(0, 6);
            while (ran >= phaseTwoScenes.Count)
            {
                ran = Random.Range(0, 6);
            }
            phaseTwoRandom.Add(phaseTwoScenes[ran]);
            phaseTwoScenes.RemoveAt(ran);
        }
        for (int u = 0; u < 6; u++)
        {
            int ran = Random.Range(0, 6);
            while (ran >= phaseThreeScenes.Count)
            {
                ran = Random.Range(0, 6);
            }
            phaseThreeRandom.Add(phaseThreeScenes[ran]);
            phaseThreeScenes.RemoveAt(ran);
        }
    }

    public IEnumerator LoadNewScenario()
    {
        int sceneToLoad = 1;
        if(phase == 1)
        {
            sceneToLoad = phaseOneRandom[i];
        }
        if (phase == 2)
        {
            sceneToLoad = phaseTwoRandom[i];
        }
        if (phase == 3)
        {
            sceneToLoad = phaseThreeRandom[i];
        }
        if (phase == 4)
        {
            // The first phase-four load takes the special branch because BeginPhaseFour set
            // specialScene, and the ending index replaces any queued special scene.
            specialSceneIndex = phaseManager.DetermineEnding();
            sceneToLoad = 50;
        }

        // Input stays blocked from here until the fade-in finishes.
        player.isDisabled = true;

        yield return fader.FadeOut(fadeTime);
        // Backgrounds change while the fader is opaque.
        if (phase == 3)
        {
            backgroundManager.ChangeToSpooky();
        }
        if(phase == 4)
        {
            backgroundManager.ChangeToEnding();
        }
        if (specialScene)
        {
            uIMANAGER.inSpecialScene = true;
            yield return LoadSpecialScene(specialSceneIndex);

        }
        else
        {
            uIMANAGER.inSpecialScene = false;
            yield return SceneManager.LoadSceneAsync(sceneToLoad);
            // Incremented after the load, so special scenes and title cards do not use up a slot
            // in the phase's list.
            i++;
        }
        
        // The new scene's VIDE_Assign must be found before Interact starts its dialogue.
        player.GetDialogue();
        
        yield return fader.FadeIn(fadeTime);
        player.isDisabled = false;
        uIMANAGER.Interact(player.sceneDialogue);
    }


    /// <summary>
    /// Each handler queues one special scene for the next load; if several fire before it, the last
    /// assigned index wins.
    /// </summary>
    public void warningSpecialLucy()
    {
        specialScene = true;
        specialSceneIndex = lucyWarningIndex;
    }
    public void leaveSpecialLucy()
    {
        specialScene = true;
        specialSceneIndex = lucyLeavesIndex;
    }

    public void warningSpecialSarah()
    {
        specialScene = true;
        specialSceneIndex = sarahWarningIndex;
    }
    public void warningSpecialRyan()
    {
        specialScene = true;
        specialSceneIndex = ryanWarningIndex;
    }
    public void leaveSpecialSarah()
    {
        specialScene = true;
        specialSceneIndex = sarahLeavesIndex;
    }
    public void leaveSpecialRyan()
    {
        specialScene = true;
        specialSceneIndex = ryanLeavesIndex;
    }

    private IEnumerator LoadSpecialScene(int specialToLoad)
    {
        // Cleared before loading, so the following call returns to the shuffled list.
        specialScene = false;
        yield return SceneManager.LoadSceneAsync(specialToLoad);
    }
}
