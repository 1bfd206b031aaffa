/*
 * Overwrites the world rotation each LateUpdate, holding it fixed whatever the parent does.
 */
using UnityEngine;

public class ForceRotation : MonoBehaviour
{
    public Vector3 rotation = new Vector3(45,0,0);

    void LateUpdate()
    {
        transform.rotation = Quaternion.Euler(rotation);
    }
}
