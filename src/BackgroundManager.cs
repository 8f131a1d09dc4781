/*
 * Swaps which of the three UI background images is visible by hiding the other two; SceneLoader
 * calls it while the screen is faded out.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundManager : MonoBehaviour
{
    public Image normal;
    public Image spooky;
    public Image ending;

    public void ChangeToSpooky()
    {
        normal.gameObject.SetActive(false);
        ending.gameObject.SetActive(false);
        spooky.gameObject.SetActive(true);
    }
    public void ChangeToEnding()
    {
        normal.gameObject.SetActive(false);
        spooky.gameObject.SetActive(false);
        ending.gameObject.SetActive(true);
    }
}
