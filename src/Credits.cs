/*
 * Loads the scene named Menu when LoadMainMenu is called.
 */
using UnityEngine.SceneManagement;

public class Credits : UnityEngine.MonoBehaviour {
    public void LoadMainMenu() => SceneManager.LoadScene("Menu");
}
