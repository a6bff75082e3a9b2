/*
 * Controls the throwable fruit. While a level runs and the fruit is unthrown, holding the left
 * button draws a gray aiming line from the fruit toward the pointer, and releasing launches the
 * fruit along that line. If it lands on GROUND while not held, a broken copy is spawned, the fruit
 * returns to the shared start position with a new random color, and StateHandlerS's crush count
 * goes up. HandsS and CollectorS also read and reset its thrown flag, color and body.
 */
using UnityEngine;

public class BallS : MonoBehaviour
{
    public const float velocityMult = 3;
    public const float maxVelocity = 10;
    /// <summary>
    /// Equals 10 / 3, so an arrow drawn at full length maps to exactly maxVelocity once it is
    /// multiplied by velocityMult.
    /// </summary>
    public const float maxArrowLen = maxVelocity / velocityMult;

    public Sprite wmelonSprite, melonSprite, wmelonBrokenSprite, melonBrokenSprite;
    /// <summary>
    /// Static so CollectorS can send the fruit back to the same spot; it is captured once in Start.
    /// </summary>
    public static Vector3 startPosition;

    public CatcherS catcher;
    public Rigidbody2D rb2d;
    public LineRenderer lineRenderer;
    public BrokenBallS brokenBall;
    public StateHandlerS stateHandler;

    public string color;
    public bool thrown;

    void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.material = new Material(Shader.Find("Sprites/Default"));
        lineRenderer.material.color = Color.gray;
    }

    void Start()
    {
        startPosition = transform.position;
    }

    void Update()
    {
        if (stateHandler.currentState == StateHandlerS.DURING_LEVEL && !thrown)
        {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Both ends share a z of -1, so end minus start has no depth component.
            Vector3 end = new Vector3(mousePos.x, mousePos.y, -1);
            Vector3 start = new Vector3(transform.position.x, transform.position.y, -1);
            // The aim point is never left of the fruit, so throws go rightward or straight up and
            // down.
            if(start.x > end.x)
            {
                end.x = start.x;
            }

            if (Input.GetMouseButton(0))
            {
                lineRenderer.enabled = true;
                drawArrow(start, end);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                rb2d.gravityScale = 1;
                // Velocity is the drag vector times 3, so a drag of (2, 1) gives (6, 3) before the
                // length cap of maxVelocity below.
                rb2d.velocity = (end - start) * velocityMult;
                if (rb2d.velocity.SqrMagnitude() > maxVelocity){
                    rb2d.velocity = Vector2.ClampMagnitude(rb2d.velocity, maxVelocity);
                }
                lineRenderer.enabled = false;
                thrown = true;
            }
            else
            {
                lineRenderer.enabled = false;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // A fruit the catcher is holding does not break on the ground.
        if(col.gameObject.tag == "GROUND" && !catcher.catched)
        {
            ColliderDistance2D distance = col.Distance(GetComponent<CircleCollider2D>());
            Vector2 dif = distance.pointB - distance.pointA;
            bool vertical = false;
            // A wider horizontal than vertical gap between the closest points counts as a side
            // hit, so the broken sprite is turned 90 degrees.
            if(System.Math.Abs(dif.x) > System.Math.Abs(dif.y))
            {
                vertical = true;
            }
            GameObject newBrokenBall = Instantiate(brokenBall.gameObject);
            newBrokenBall.transform.position = transform.position;
            if (vertical)
            {
                newBrokenBall.transform.Rotate(0, 0, 90);
            }
            transform.position = startPosition;
            if (color == "RED")
            {
                newBrokenBall.GetComponent<SpriteRenderer>().sprite = wmelonBrokenSprite;
            }
            else if (color == "YELLOW")
            {
                newBrokenBall.GetComponent<SpriteRenderer>().sprite = melonBrokenSprite;
            }
            rb2d.velocity = Vector2.zero;
            rb2d.angularVelocity = 0;
            // Zero gravity keeps the reset fruit hovering at the start until the next release sets
            // gravity back to 1.
            rb2d.gravityScale = 0;
            setRandomColor();
            thrown = false;
            stateHandler.crushCount++;
        }
    }

    public void setRandomColor()
    {
        // Each color has even odds.
        if (Random.value < 0.5) setColor("RED");
        else setColor("YELLOW");
    }

    public void setColor(string color)
    {
        this.color = color;
        if (color == "RED")
        {
            GetComponent<SpriteRenderer>().sprite = wmelonSprite;
        }
        else if (color == "YELLOW")
        {
            GetComponent<SpriteRenderer>().sprite = melonSprite;
        }
    }

    void drawArrow(Vector3 start, Vector3 end)
    {
        Vector3 dif = end - start;
        // Only the drawn line is capped at maxArrowLen; the launch in Update uses the uncapped
        // drag.
        Vector3 arrowVector = Vector3.ClampMagnitude(dif, maxArrowLen);
        end = start + arrowVector;
        lineRenderer.SetPosition(0, start);
        lineRenderer.SetPosition(1, end);
    }
}
