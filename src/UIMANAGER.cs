using UnityEngine;
using UnityEngine.UI;
using VIDE_Data;

/// <summary>
/// Shows the scene's dialogue: the NPC's line, or the player's choices with the selected one
/// marked. When a dialogue ends, the next scene loads.
/// </summary>
public class UIMANAGER : MonoBehaviour
{
    public GameObject container;
    public Text npcText;
    public Text playerText;
    public SceneLoader sceneLoader;

    public bool inSpecialScene;

    void Update()
    {
        // Up and Down move the selection. Return or Space takes it, through PlayerController.
        if (VD.isActive && VD.nodeData.isPlayer)
        {
            if (Input.GetKeyDown(KeyCode.UpArrow) && VD.nodeData.commentIndex > 0)
            {
                VD.nodeData.commentIndex--;
                UpdateUI(VD.nodeData);
            }
            if (Input.GetKeyDown(KeyCode.DownArrow) && VD.nodeData.commentIndex < VD.nodeData.comments.Length - 1)
            {
                VD.nodeData.commentIndex++;
                UpdateUI(VD.nodeData);
            }
        }
    }

    /// <summary>
    /// Begins the scene's dialogue, or steps the one that is running. A scene with no dialogue
    /// passes null.
    /// </summary>
    public void Interact(VIDE_Assign dialogue)
    {
        if (!dialogue)
        {
            return;
        }
        if (!VD.isActive)
        {
            container.SetActive(true);
            VD.OnNodeChange += UpdateUI;
            VD.OnEnd += End;
            VD.BeginDialogue(dialogue);
        }
        else
        {
            VD.Next();
        }
    }

    void UpdateUI(VD.NodeData data)
    {
        if (data.isPlayer)
        {
            playerText.text = "";
            for (int c = 0; c < data.comments.Length; c++)
            {
                playerText.text += (c == data.commentIndex ? "> " : "  ") + data.comments[c] + "\n";
            }
        }
        else
        {
            npcText.text = data.comments[data.commentIndex];
            playerText.text = "";
        }
    }

    void End(VD.NodeData data)
    {
        container.SetActive(false);
        VD.EndDialogue();
        // The ending is the special scene of phase 4: the game rests there until Escape.
        if (!(inSpecialScene && sceneLoader.phase == 4))
        {
            StartCoroutine(sceneLoader.LoadNewScenario());
        }
    }
}
