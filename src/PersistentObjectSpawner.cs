/*
 * Instantiates the persistent-objects prefab once per application run and keeps it across scene
 * loads; the static flag outlives scenes, so spawners in later scenes skip spawning.
 */
using UnityEngine;


public class PersistentObjectSpawner : MonoBehaviour
{
    [SerializeField] GameObject persistentObjectsPrefab;

    static bool hasSpawned = false;


    private void Awake()
    {
        if (hasSpawned) return;
        SpawnPersistentObjects();
        hasSpawned = true;
    }
    private void SpawnPersistentObjects()
    {
        GameObject persistentObjects = Instantiate(persistentObjectsPrefab);
        DontDestroyOnLoad(persistentObjects);
    }
}
