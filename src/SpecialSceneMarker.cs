/*
 * Component whose Start and Update run no code.
 */
using UnityEngine;
using VIDE_Data;

public class SpecialSceneMarker : MonoBehaviour
{
    void Start()
    {
        
    }
    void Update()
    {
        
    }


}
