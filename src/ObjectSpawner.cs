/*
 * Spawns an object on one side by having the kitten carry it in. It then releases the object into
 * orbit, sends the kitten out, and refuses new spawns until the sequence ends.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectSpawner : MonoBehaviour
{
    public ObjectSpawnManager manager;
    public ObjectSpawnManager.Side side;
    public Kitten kitten;

    bool _busy;

    void Awake()
    {
        // Dictionary.Add throws if another spawner already claims this side.
        manager.spawners.Add(side, this);
    }

    public void Spawn(SceneObject.Type objectType)
    {
        if(_busy) return;
        var obj = SceneManager.Instance.SpawnSceneObject(objectType);
        StartCoroutine(KittenSpawnCR(obj));
    }

    IEnumerator KittenSpawnCR(SceneObject obj)
    {
        _busy = true;

        kitten.Enter();

        obj.transform.position = kitten.kittenPaw.transform.position;
        var sp = obj.gameObject.AddComponent<SyncPosition>();
        sp.target = kitten.kittenPaw;

        // The object follows the paw for 2.266 s in all, and the spawner stays busy for about 3.27
        // s.
        yield return new WaitForSeconds(1.0f);

        yield return new WaitForSeconds(1.266f);

        sp.enabled = false;
        obj.StartOrbiting();

        kitten.Exit();

        yield return new WaitForSeconds(1.0f);

        _busy = false;
    }
}
