/*
 * Copies the target's world position each frame after all Update calls.
 */
using UnityEngine;

public class SyncPosition : MonoBehaviour
{
    public Transform target;

    void LateUpdate()
    {
        transform.position = target.position;
    }
}
