/*
 * Moves the kitten root to its enter or exit point over one second and plays Jump on entry.
 * ObjectSpawner calls both around each spawn.
 */
using DG.Tweening;
using UnityEngine;

public class Kitten : MonoBehaviour
{
    public Transform targetEnter;
    public Transform targetExit;
    public Transform kittenRoot;
    public Transform kittenPaw;

    public Animator anim;

    [ContextMenu("ENTER")]
    public void Enter()
    {
        kittenRoot.DOMove(targetEnter.position, 1.0f);
        anim.Play("Jump");
    }

    [ContextMenu("EXIT")]
    public void Exit()
    {
        kittenRoot.DOMove(targetExit.position, 1.0f);
    }
}
