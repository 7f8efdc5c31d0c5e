/*
 * Gives the SpriteRenderer one sprite picked at random from the array, once at start. A null or
 * empty array leaves the sprite unchanged.
 */
using UnityEngine;

public class RandomSprite : MonoBehaviour 
{
    public Sprite[] sprites;

    void Start () 
	{
        if (sprites != null && sprites.Length > 0)
            gameObject.GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0, sprites.Length)];
	}
	
}
