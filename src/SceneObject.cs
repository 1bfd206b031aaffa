/*
 * Each frame, compares its distance to SceneManager's centre with absorbRadius. Once inside, it
 * reports itself to GameManager.OnObjectAbsorbed and destroys its GameObject, which leaves the
 * scene at frame end.
 */
using UnityEngine;

public class SceneObject : MonoBehaviour
{
    public enum Type
    {
        Fish,
        Cucumber
    }

    public Type type;
    public int score;

    public void StartOrbiting() => GetComponent<OrbitingBody>().StartOrbiting();

    void Update()
    {
        Vector3 toCenter = SceneManager.Instance.center.position - transform.position;
        // Only the horizontal distance counts, as in OrbitingBody's pull.
        toCenter.y = 0;
        if(toCenter.magnitude < SceneManager.Instance.absorbRadius) {
            GameManager.Instance.OnObjectAbsorbed(this);
            Destroy(gameObject);
        }
    }
}
