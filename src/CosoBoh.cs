/*
 * Makes an object drift around its starting local position along a wobbling path built from sines
 * and cosines of different frequencies. offset desynchronises instances, moveSpeed sets the pace
 * and amp the size.
 */
using UnityEngine;

public class CosoBoh : MonoBehaviour {
    public Vector3 _originalPosition;
    public float offset;
    public float moveSpeed = 1;

    public float amp = 0.666f;

    // Use this for initialization
    public void Start() {
        _originalPosition = transform.localPosition;

    }

    // Update is called once per frame
    private void Update() {
        float time = Time.time * moveSpeed + offset;
        transform.localPosition = _originalPosition + 
            new Vector3(Mathf.Cos(time) + Mathf.Sin(time * 0.33f ) * 0.3f, 
                Mathf.Sin(time *0.6123f) + Mathf.Cos(time * 0.13f) * 0.1f, 0) * amp;
    }
}
