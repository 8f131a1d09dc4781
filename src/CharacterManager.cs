/*
 * Watches StatManager's willingness values each frame and raises static events when a character
 * first falls to the warning level or the leaving level. Each flag is set before its event fires,
 * so each event fires once unless the flag is reset. SceneLoader turns these events into special
 * scenes, and PhaseManager reads the IsHere flags.
 */
using UnityEngine;

public class CharacterManager : MonoBehaviour
{
    public StatManager statManager;

    public bool ryanIsHere = true;
    public bool sarahIsHere = true;
    public bool lucyIsHere = true;

    /// <summary>
    /// Warning at 3 or below, leaving at 2 or below; bold 1 with all other stats at 5 gives Ryan
    /// 4.75/17.5*10 ≈ 2.71, which is a warning only.
    /// </summary>
    private float warningThreshold = 3;
    private float leaveThreshold = 2;

    public void Start()
    {
        
    }
    void Update()
    {
        // Warnings run first, so a drop straight to 2 or below fires the warning and then the
        // leave event in the same frame.
        CheckWarnings();
        CheckLeaving();
    }

    private void CheckLeaving()
    {
        if(statManager.ryanWillingness <= leaveThreshold && ryanIsHere == true)
        {
            ryanIsHere = false;
            RyanLeaves();
        }
        if (statManager.sarahWillingness <= leaveThreshold && sarahIsHere == true)
        {
            sarahIsHere = false;
            SarahLeaves();
        }
        if (statManager.lucyWillingness <= leaveThreshold && lucyIsHere == true)
        {
            lucyIsHere = false;
            LucyLeaves();
        }
    }

    private void CheckWarnings()
    {
        if(statManager.ryanWillingness <= warningThreshold && ryanWarning == false)
        {
            ryanWarning = true;
            RyanWarning();
        }
        if (statManager.sarahWillingness <= warningThreshold && sarahWarning == false)
        {
            sarahWarning = true;
            SarahWarning();
        }
        if (statManager.lucyWillingness <= warningThreshold && lucyWarning == false)
        {
            lucyWarning = true;
            LucyWarning();
        }
    }

    public bool ryanWarning;
    public bool sarahWarning;
    public bool lucyWarning;

    public delegate void WarningAction();
    public static event WarningAction RyanWarning;
    public static event WarningAction SarahWarning;
    public static event WarningAction LucyWarning;

    public delegate void LeaveAction();
    public static event LeaveAction RyanLeaves;
    public static event LeaveAction SarahLeaves;
    public static event LeaveAction LucyLeaves;
}
