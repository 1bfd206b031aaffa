/*
 * Spins by rotation per second scaled by cos(time), so the spin direction keeps reversing.
 */
using UnityEngine;

public class FloorRotator : MonoBehaviour
{
    public Vector3 rotation;

    void Update()
    {
        transform.Rotate(rotation * Time.deltaTime * Mathf.Cos(Time.time));
    }
}
