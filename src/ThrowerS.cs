/*
 * Shows the holding sprite while the fruit is unthrown and the free sprite once it is thrown,
 * assigning only when the sprite differs.
 */
using UnityEngine;

public class ThrowerS : MonoBehaviour
{
    public Sprite freeSprite, holdingSprite;

    public BallS ball;

    void Update()
    {
        if(ball.thrown && GetComponent<SpriteRenderer>().sprite != freeSprite)
        {
            GetComponent<SpriteRenderer>().sprite = freeSprite;
        }
        if (!ball.thrown && GetComponent<SpriteRenderer>().sprite != holdingSprite)
        {
            GetComponent<SpriteRenderer>().sprite = holdingSprite;
        }
    }
}
