using System.Collections.Generic;
using UnityEngine;

public class SceneManager : MonoBehaviour
{
    public static SceneManager Instance => instance;
    private static SceneManager instance;

    public Transform center;
    public float outerRadius;
    public float destroyRadius;
    public float absorbRadius;

    public List<SceneObject> sceneObjectPrefabs;

    private void Awake() {
        instance = this;
    }

    public SceneObject SpawnSceneObject(SceneObject.Type type) {
        return Instantiate(sceneObjectPrefabs.Find(x => x.type == type));
    }

    public void Furrtastico() {
        AudioManager.Play(AudioManager.instance.sfx_FRRR);
        // The tutorial has no GameManager: its first recognised word starts the game.
        if(!GameManager.Instance) LoadScene("Game");
    }

    // This type hides UnityEngine.SceneManagement.SceneManager, so scene loads come through here.
    public static void LoadScene(string sceneName) => UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
}
