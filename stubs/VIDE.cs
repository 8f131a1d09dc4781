// Stand-in for the VIDE Dialogues asset for Unity, which no registry serves: only what UIMANAGER
// calls. No editor and no saved dialogues; the start program fills each VIDE_Assign's nodes.
using System.Collections.Generic;
using UnityEngine;

namespace VIDE_Data
{
    /// <summary>
    /// Holds its dialogue's nodes; the dialogue begins at the first. A link is the index of the next
    /// node, and a link to no node, such as -1, ends the dialogue.
    /// </summary>
    public class VIDE_Assign : MonoBehaviour
    {
        public class Node
        {
            public bool isPlayer;
            public string[] comments;
            public int[] links;

            /// <summary>
            /// Set on an action node: it calls action with parameter on the GameObject named target.
            /// </summary>
            public string target;
            public string action;
            public string parameter;
        }

        public List<Node> nodes = new List<Node>();
    }

    public static class VD
    {
        public class NodeData
        {
            public bool isPlayer;
            public string[] comments;
            public int commentIndex;
        }

        public delegate void NodeEvent(NodeData data);
        public static event NodeEvent OnNodeChange;
        public static event NodeEvent OnEnd;

        public static bool isActive;
        public static NodeData nodeData;

        static VIDE_Assign dialogue;
        static int node;

        public static void BeginDialogue(VIDE_Assign assigned)
        {
            dialogue = assigned;
            isActive = true;
            GoTo(0);
        }

        /// <summary>
        /// An NPC node shows its comments one per call, then goes on to its link. A player node
        /// follows the link of the chosen commentIndex.
        /// </summary>
        public static void Next()
        {
            VIDE_Assign.Node current = dialogue.nodes[node];
            if (!current.isPlayer && nodeData.commentIndex < current.comments.Length - 1)
            {
                nodeData.commentIndex++;
                OnNodeChange?.Invoke(nodeData);
            }
            else
            {
                GoTo(current.links[current.isPlayer ? nodeData.commentIndex : 0]);
            }
        }

        /// <summary>
        /// Ends the dialogue and drops its handlers, so each BeginDialogue comes with its own.
        /// </summary>
        public static void EndDialogue()
        {
            isActive = false;
            nodeData = null;
            OnNodeChange = null;
            OnEnd = null;
        }

        static void GoTo(int index)
        {
            while (Exists(index) && dialogue.nodes[index].action != null)
            {
                VIDE_Assign.Node action = dialogue.nodes[index];
                GameObject.Find(action.target).SendMessage(action.action, action.parameter);
                index = action.links[0];
            }
            if (!Exists(index))
            {
                OnEnd?.Invoke(nodeData);
                return;
            }
            node = index;
            nodeData = new NodeData { isPlayer = dialogue.nodes[index].isPlayer, comments = dialogue.nodes[index].comments };
            OnNodeChange?.Invoke(nodeData);
        }

        static bool Exists(int index)
        {
            return index >= 0 && index < dialogue.nodes.Count;
        }
    }
}
