/*
 * Flips this object's sprite horizontally half the time and copies that choice to every
 * SpriteRenderer beneath it, so the whole group faces the same way.
 */
using UnityEngine;

public class RandomSpriteFlipX : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if(Random.Range(0,100) < 50)
        {
            GetComponent<SpriteRenderer>().flipX = true;
        }

        var childSprites = GetComponentsInChildren<SpriteRenderer> ();
        if (childSprites.Length > 0)
        {
            foreach(var childSprite in childSprites)
            {
                childSprite.flipX = GetComponent<SpriteRenderer>().flipX;
            }
        }
    }
}
