/*
 * Keeps ten personality stats as five opposing pairs whose values are kept summing to 10, derives
 * each character's willingness from them and mirrors both onto UI sliders. ChangeStat raises one
 * stat by 1. UpdateStats then sets its partner to 10 minus that value, recalculates willingness
 * and refreshes the sliders. CharacterManager and PhaseManager read the resulting values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatManager : MonoBehaviour
{
    public float ryanWillingness;
    public float finnWillingness; 
    public float sarahWillingness;
    public float lucyWillingness;

    public float willingness;
    public float togetherness;

    public Slider boldCautious;
    public Slider prevBC;

    public Slider sillySerious;
    public Slider prevSS;

    public Slider naiveMature;
    public Slider prevNM;

    public Slider imaginativeScientific;
    public Slider prevIM;

    public Slider compassionateReserved;
    public Slider prevCR;

    public Slider ryanWillingnessBar;
    public Slider lucyWillingnessBar;
    public Slider sarahWillingnessBar;

    public AudioSource statSound;

    /// <summary>
    /// Keys are the ten stat names added in Start; ChangeStat with any other name throws
    /// KeyNotFoundException.
    /// </summary>
    public Dictionary<string, float> stats = new Dictionary<string, float>();

    /// <summary>
    /// Previous values of the right-hand stat of each pair, shown on the prev sliders beside the
    /// current values.
    /// </summary>
    float prevCautious = 5;
    float prevSerious = 5;
    float prevMature = 5;
    float prevScientific = 5;
    float prevReserved = 5;

    void Start()
    {
        stats.Add("bold", 5);
        stats.Add("cautious", 5);

        stats.Add("silly", 5);
        stats.Add("serious", 5);

        stats.Add("naive", 5);
        stats.Add("mature", 5);

        stats.Add("imaginative", 5);
        stats.Add("scientific", 5);

        stats.Add("compassionate", 5);
        stats.Add("reserved", 5);
        // Runs the pair update once so willingness and sliders match the starting values; bold 5
        // sets cautious to 10 - 5 = 5.
        UpdateStats("bold");

    }
    public void ChangeStat(string stat)
    {
        float newNumber = stats[stat];
        // Only a right-hand stat records its own old value here; raising a left-hand stat records
        // the partner's old value in UpdateStats instead.
        if(stat == "cautious")
        {
            prevCautious = newNumber;
        }
        if (stat == "serious")
        {
            prevSerious = newNumber;
        }
        if (stat == "mature")
        {
            prevMature = newNumber;
        }
        if (stat == "scientific")
        {
            prevScientific = newNumber;
        }
        if (stat == "reserved")
        {
            prevReserved = newNumber;
        }
        newNumber += 1;
        stats[stat] = newNumber;
        Debug.Log(stat);
        Debug.Log(stats[stat]);
        UpdateStats(stat);
        statSound.Play();
    }

    public void UpdateStats(string stat)
    {
        // Partner value; for example, bold raised from 5 to 6 gives cautious 10 - 6 = 4, while
        // prevCautious keeps 5.
        float otherNumber = 10 - stats[stat];


        if (stat == "bold")
        {
            prevCautious = stats["cautious"];
            stats["cautious"] = otherNumber;
        }
        else if (stat == "cautious")
        {
            stats["bold"] = otherNumber;
        }

        if (stat == "silly")
        {
            prevSerious = stats["serious"];
            stats["serious"] = otherNumber;
        }
        else if (stat == "serious")
        {
            stats["silly"] = otherNumber;
        }

        if (stat == "naive")
        {
            prevMature = stats["mature"];
            stats["mature"] = otherNumber;
        }
        else if (stat == "mature")
        {
            stats["naive"] = otherNumber;
        }

        if (stat == "imaginative")
        {
            prevScientific = stats["scientific"];
            stats["scientific"] = otherNumber;
        }
        else if (stat == "scientific")
        {
            stats["imaginative"] = otherNumber;
        }

        if (stat == "compassionate")
        {
            prevReserved = stats["reserved"];
            stats["reserved"] = otherNumber;
        }
        else if (stat == "reserved")
        {
            stats["compassionate"] =  otherNumber;
        }

        UpdateWillingess();
        UpdateVisualization();
    }

    private void UpdateVisualization()
    {
        // Each pair slider shows only the right-hand stat, since the left-hand one is 10 minus it.
        boldCautious.value = stats["cautious"];
        sillySerious.value = stats["serious"];
        naiveMature.value = stats["mature"];
        imaginativeScientific.value = stats["scientific"];
        compassionateReserved.value = stats["reserved"];

        prevBC.value = prevCautious;
        prevSS.value = prevSerious;
        prevNM.value = prevMature;
        prevIM.value = prevScientific;
        prevCR.value = prevReserved;

        ryanWillingnessBar.value = ryanWillingness;
        lucyWillingnessBar.value = lucyWillingness;    
        sarahWillingnessBar.value = sarahWillingness;
    }

    private void UpdateWillingess()
    {
        // Weights 1, 0.5 and 0.25 sum to 17.5 when all three stats are 10, so that case maps to
        // 10; all stats at 5 give 8.75/17.5*10 = 5.
        ryanWillingness = ((stats["bold"]) + (0.5f * stats["scientific"]) + (0.25f * stats["serious"])) / 17.5f * 10;
        Debug.Log(ryanWillingness);
        sarahWillingness = ((stats["cautious"]) + (0.5f * stats["mature"]) + (0.25f * stats["compassionate"])) / 17.5f * 10;
        Debug.Log(sarahWillingness);
        lucyWillingness = ((stats["silly"]) + (0.5f * stats["imaginative"]) + (0.25f * stats["reserved"])) / 17.5f * 10;
        Debug.Log(lucyWillingness);
        // Average of the three willingness values, which then feeds Finn's value in place of a
        // full-weight stat.
        togetherness = (ryanWillingness + lucyWillingness + sarahWillingness) / 3;
        finnWillingness = (togetherness + (0.5f * stats["compassionate"]) + (0.25f * stats["naive"])) / 17.5f * 10;
        Debug.Log(finnWillingness);
    }
}
