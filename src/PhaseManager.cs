/*
 * Decides each frame when the game moves to the next phase and writes the new phase into
 * SceneLoader. It copies SceneLoader's phase at Start, then checks SceneLoader's regular-scene
 * counter against per-phase limits and against stat or character conditions. On a change, it
 * resets the counter and flags a title card, so the next load shows that card first.
 * DetermineEnding picks the ending scene index that SceneLoader loads in phase four.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PhaseManager : MonoBehaviour
{
    public SceneLoader sceneLoader;
    public StatManager statManager;
    public CharacterManager characterManager;

    /// <summary>
    /// Limits on regular scenes per phase; the counter is SceneLoader.i, which rises only on
    /// regular loads.
    /// </summary>
    private int scenesInPhaseOne = 7;
    private int scenesInPhaseTwo = 5;
    private int scenesInPhaseThree = 5;

    private int phase;
    private bool phaseTwoCondition;
    private bool phaseThreeCondition;
    private bool phaseFourCondition;

    void Start()
    {
        phase = sceneLoader.phase;
    }

    void Update()
    {
        //this is where we figure out if we are actually changing to a new phase

        if (phase == 1 && sceneLoader.i == scenesInPhaseOne)
        {
            phaseTwoCondition = true;
        }
        else if(phase == 2 && sceneLoader.i >= 2)
        {
            // True once any of the ten stats equals exactly 2; for example, bold raised to 8
            // leaves cautious at 2. Stats move in whole steps, so an exact comparison can match.
            phaseThreeCondition = statManager.stats.ContainsValue(2);
        }
        else if (phase == 3)
        {
            SetPhaseFourCondition();
        }

        if (phase == 1)
        {
            if (phaseTwoCondition == true || sceneLoader.i > scenesInPhaseOne)
            {
                BeginPhaseTwo();
            }
        }
        if (phase == 2)
        {
            if (phaseThreeCondition == true || sceneLoader.i > scenesInPhaseTwo)
            {
                BeginPhaseThree();
            }
        }
        if (phase == 3)
        {
            if (phaseFourCondition == true || sceneLoader.i > scenesInPhaseThree)
            {
                BeginPhaseFour();
            }
        }
    }

    private void SetPhaseFourCondition()
    {
        if(characterManager.ryanIsHere == false && characterManager.lucyIsHere == false && characterManager.sarahIsHere == false)
        {
            phaseFourCondition = true;
        }
        else
        {
            phaseFourCondition= false;
        }    
    }

    /// <summary>
    /// All three present gives the first ending scene, all three gone gives the third, and any mix
    /// gives the second.
    /// </summary>
    public int DetermineEnding()
    {
        if (characterManager.lucyIsHere == true && characterManager.ryanIsHere == true && characterManager.sarahIsHere == true)
        {
            return sceneLoader.phaseFourScenes[0];
        }
        else if (characterManager.ryanIsHere == false && characterManager.lucyIsHere == false && characterManager.sarahIsHere == false)
        {
            return sceneLoader.phaseFourScenes[2];
        }
        else
        {
            return sceneLoader.phaseFourScenes[1];
        }
    }

    private void BeginPhaseThree()
    {
        phase = 3;
        sceneLoader.phase = 3;
        sceneLoader.i = 0;

        sceneLoader.specialScene = true;
        sceneLoader.specialSceneIndex = sceneLoader.titleCardThree;
    }

    private void BeginPhaseTwo()
    {
        phase = 2;
        sceneLoader.phase = 2;
        sceneLoader.i = 0;

        sceneLoader.specialScene = true;
        sceneLoader.specialSceneIndex = sceneLoader.titleCardTwo;
    }
    private void BeginPhaseFour()
    {
        phase = 4;
        sceneLoader.phase = 4;
        sceneLoader.i = 0;
        // No title card index is set here; SceneLoader's phase-four branch overwrites
        // specialSceneIndex with DetermineEnding before loading.
        sceneLoader.specialScene = true;

    }
}
