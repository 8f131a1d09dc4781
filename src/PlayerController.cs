/*
 * Handles the player's keyboard and mouse input: quitting, toggling the instruction canvas,
 * toggling the cursor lock and starting interaction. Interaction runs the scene's VIDE dialogue
 * through UIMANAGER if the scene has one; otherwise it asks SceneLoader for the next scenario.
 * SceneLoader sets isDisabled during transitions and calls GetDialogue after each load.
 */
using System.Collections.Generic;
using UnityEngine;
using VIDE_Data;

public class PlayerController : MonoBehaviour
{
    public UIMANAGER diagUI;
    public VIDE_Assign sceneDialogue;
    public StatManager statManager;
    public SceneLoader sceneLoader;
    public Canvas instructional;

    public string playerName = "VIDE User";

    public bool isDisabled = false;

    public List<string> items = new List<string>();
    public List<string> itemInventory = new List<string>();
    public bool instructionalOn = true;
    void Start()
    {
        // The cursor starts hidden and locked; a left click toggles both together.
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        GetDialogue();

        PopulateItems();
    }

    private void PopulateItems()
    {
        items.Add("ocarina");
        items.Add("easter egg");
        items.Add("pocketknife");
        items.Add("egg");
        items.Add("tree branch");
        items.Add("magic 8-ball");
        items.Add("butter knife");
        items.Add("shiny rock");

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        if(Input.GetKeyDown(KeyCode.Tab))
        {
            instructionalOn = !instructionalOn;
        }
        if(instructionalOn == true)
        {
            instructional.gameObject.SetActive(true);
        }
        else if (instructionalOn != true)
        {
            instructional.gameObject.SetActive(false);
        }

        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
        {
            // Blocked while SceneLoader's transition runs, so a key press cannot start a second
            // load.
            if (!isDisabled)
            {
                TryInteract();
            }

        }
        if (Input.GetMouseButtonDown(0))
        {
            Cursor.visible = !Cursor.visible;
            if(Cursor.visible == true)
            {
                Cursor.lockState = CursorLockMode.None;
            }
            else
            {
                Cursor.lockState = CursorLockMode.Locked;
            }
        }
    }

    private void TryInteract()
    {
        // Unity's object truth test also treats a destroyed VIDE_Assign as absent.
        if (sceneDialogue)
        {
            diagUI.Interact(sceneDialogue);

        }
        else if (!sceneDialogue || sceneDialogue == null)
        {
            StartCoroutine(sceneLoader.LoadNewScenario());
        }
    }

    public void GetDialogue()
    {
        // Takes the first VIDE_Assign found in the loaded scenes, or null when there is none.
        sceneDialogue = FindObjectOfType<VIDE_Assign>();
    }



}
