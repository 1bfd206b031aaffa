/*
 * Holds the paw reach and smoothing values that CatPaws read every frame.
 */
using UnityEngine;

public class Cat : MonoBehaviour
{
    public float maxPawX = 1;
    public float maxPawY = 6;

    public float pawSmoothTime = 0.2f;

    void Start()
    {

    }

    void Update()
    {

    }
}
