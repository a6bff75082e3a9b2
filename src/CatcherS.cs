/*
 * Moves the catcher character from the horizontal axis and the W key, during a level only. Speed
 * is capped, and horizontal motion stops as soon as input stops or reverses. Jump input is latched
 * in Update and spent in FixedUpdate, and flipping mirrors the sprite without mirroring a held
 * fruit.
 */
using UnityEngine;

public class CatcherS : MonoBehaviour
{
    public const float moveForce = 30;
    public const float maxSpeed = 3;
    public const float jumpForce = 300;

    public bool grounded;
    public bool catched;
    public bool jump;
    bool facingRight = true;

    public Rigidbody2D rb2d;
    public Camera myCamera;
    private Animator anim;
    public StateHandlerS stateHandler;
    public BallS ball;    

    public string catchedColor;

    void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        // Zero friction lets the body slide along walls instead of sticking to them.
        PhysicsMaterial2D slideMaterial = new PhysicsMaterial2D();
        slideMaterial.friction = 0;
        rb2d.sharedMaterial = slideMaterial;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.W) && grounded)
        {
            jump = true;
        }
    }

    void FixedUpdate()
    {
        if (stateHandler.currentState == StateHandlerS.DURING_LEVEL)
        {
            float h = Input.GetAxis("Horizontal");
            // Input against the current motion first drops horizontal speed to zero; with h = 1
            // and an x velocity of -2, the product is -2.
            if (h * rb2d.velocity.x < 0)
            {
                rb2d.velocity = new Vector2(0, rb2d.velocity.y);
            }
            // Force is added only while the input-scaled speed is under maxSpeed, and the next
            // check clamps any overshoot.
            if (Mathf.Abs(h * rb2d.velocity.x) < maxSpeed)
            {
                rb2d.AddForce(Vector2.right * h * moveForce);
            }
            if (Mathf.Abs(rb2d.velocity.x) > maxSpeed)
            {
                rb2d.velocity = new Vector2(Mathf.Sign(rb2d.velocity.x) * maxSpeed, rb2d.velocity.y);
            }
            if(h == 0)
            {
                rb2d.velocity = new Vector2(0, rb2d.velocity.y);
            }
            if (rb2d.velocity.x > 0 && !facingRight) flip();
            else if (rb2d.velocity.x < 0 && facingRight) flip();

            if (jump)
            {
                rb2d.AddForce(new Vector2(0, jumpForce));
                jump = false;
            }
            
            anim.SetBool("isWalking", Mathf.Abs(rb2d.velocity.x) > 0);
            anim.SetBool("catched", catched);
        }
    }

    public void flip()
    {
        // Unparenting first keeps the held fruit's world transform unchanged while the catcher's
        // scale is negated; the fruit is reattached afterward.
        if (catched)
        {
            ball.transform.parent = null;
        }
        facingRight = !facingRight;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
        if (catched)
        {
            ball.transform.parent = gameObject.transform; 
        }
    }
}
