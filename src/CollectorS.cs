/*
 * Scores a delivery when the catcher touches this trigger holding a fruit whose color matches this
 * collector. It then resets the fruit to its start state, as BallS does after a crash.
 */
using UnityEngine;

public class CollectorS : MonoBehaviour
{
    public BallS ball;
    public CatcherS catcher;
    public StateHandlerS stateHandler;

    public string collectColor;

    void OnTriggerEnter2D(Collider2D col)
    {
        checkCollect(col);
    }

    /// <summary>
    /// Checking on stay as well counts a catcher that was already inside when it caught the fruit.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {
        checkCollect(col);
    }

    private void checkCollect(Collider2D col)
    {
        if (col.gameObject.tag == "CATCHER" && catcher.catched && col.gameObject.GetComponent<CatcherS>().catchedColor == collectColor)
        {
            ball.transform.position = BallS.startPosition;
            ball.rb2d.velocity = Vector2.zero;
            ball.rb2d.angularVelocity = 0;
            ball.rb2d.gravityScale = 0;
            ball.transform.parent = null;
            ball.rb2d.isKinematic = false;
            ball.setRandomColor();
            ball.thrown = false;
            catcher.catched = false;
            stateHandler.scoreCount++;
        }
    }
}
