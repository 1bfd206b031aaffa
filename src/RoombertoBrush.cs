/*
 * Spins around local Z at 1000 degrees per second, with dir setting the direction.
 */
using UnityEngine;

public class RoombertoBrush : MonoBehaviour
{
    public float dir = 1;

    float speed = 1000;

    void Update()
    {
        transform.localRotation = Quaternion.Euler(0,0, Time.time * speed * dir);
    }
}
