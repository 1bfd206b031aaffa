/*
 * Reveals the root object and grows the animated transform to four times unit scale over 1.66
 * seconds.
 */
using UnityEngine;
using DG.Tweening;

public class Cathulu : MonoBehaviour
{
    public GameObject root;
    public Transform animTransform;
    [ContextMenu("SPAWN")]
    public void Spawn()
    {
        root.SetActive(true);
        animTransform.DOScale(Vector3.one * 4, 1.66f);
    }
}
