/*
 * Every spawnTime seconds, picks a random object type and side and asks the spawner registered for
 * that side to spawn it. Spawners add themselves to the dictionary, and spawning stops once the
 * game is over.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class ObjectSpawnManager : MonoBehaviour
{
    public enum Side
    {
        Left,
        Right,
        Top
    }

    private static ObjectSpawnManager instance;
    public static ObjectSpawnManager Instance => instance;

    public float spawnTime = 10;

    [NonSerialized, HideInInspector]
    public Dictionary<Side, ObjectSpawner> spawners = new Dictionary<Side, ObjectSpawner>();

    public List<SceneObject.Type> typesToSpawn = new List<SceneObject.Type>();

    /// <summary>
    /// Starting far in the past makes the first spawn happen on the first Update.
    /// </summary>
    float lastSpawnTime = -100;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if(GameManager.Instance.isGameOver) return;
        if(Time.time - lastSpawnTime >= spawnTime)
        {
            // The timer restarts even when the chosen spawner is busy and skips the spawn.
            lastSpawnTime = Time.time;
            SpawnRandomObject();
        }
    }

    void SpawnRandomObject()
    {
        var index = Random.Range(0, typesToSpawn.Count);
        var side = Random.Range(0, spawners.Count);
        SceneObject.Type type = typesToSpawn[index];
        SpawnObject(type, side == 0 ? Side.Left : side == 1 ? Side.Right : Side.Top);
    }

    void SpawnObject(SceneObject.Type objectType, Side side)
    {
       spawners[side].Spawn(objectType);
    }
}
