/*
 * Keeps the GameObject it is attached to alive across scene loads.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
}
