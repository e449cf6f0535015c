/*
 * Drives a wheeled player. Update keeps the "susp" object on the wheel, handles jumping, sets the
 * wheel motor from the move axis and attaches the player to moving platforms. FixedUpdate brakes
 * when the player is idle on the ground or pushing against the current motion, damps horizontal
 * speed in the air, and runs the afterburner air control and particles. Ground is found by short
 * downward raycasts from groundcheck against layers 8 and 9.
 */
using UnityEngine;

public class playercontroller : MonoBehaviour
{
    private WheelJoint2D wheel;
    /// <summary>
    /// JointMotor2D is a struct, so changes to this copy reach the joint only when it is assigned
    /// back to wheel.motor.
    /// </summary>
    private JointMotor2D motor;
    private Rigidbody2D rb;
    public GameObject groundcheck;
    public GameObject wheelcol;
    public GameObject r_afterburner, l_afterburner;
    /// <summary>
    /// The motor speed is move times -speed, so a move value of 0.5 gives a motorSpeed of -500.
    /// </summary>
    private float speed = 1000f;
    private bool lookright = true;
    /// <summary>
    /// Counts down the 0.2 seconds after a jump during which another jump press is ignored.
    /// </summary>
    private float jumpcdf = 0.2f;
    /// <summary>
    /// say marks a jump that is still held; sayf counts how long the player has been airborne since
    /// it.
    /// </summary>
    private bool say, jumpcd;
    private float sayf;

    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
        wheel = gameObject.GetComponent<WheelJoint2D>();
        motor.maxMotorTorque = 10f;
        wheel.motor = motor;
    }

    bool IsGrounded()
    {
        // The hit has to lie within 0.03 units below groundcheck.
        RaycastHit2D ray = Physics2D.Raycast(groundcheck.transform.position, Vector3.down, 0.03f);

        if (ray.collider != null)
        {
            // Only non-trigger colliders on layers 8 or 9 count as ground.
            if (ray.transform.gameObject.layer == 8 || ray.transform.gameObject.layer == 9)
            {
                if (ray.collider.isTrigger == false)
                    return (true);
            }
            return false;
        }
        return (false);
    }
    void OnTheMovingPlatform()
    {

        // This ray is shorter than the one in IsGrounded. At 0.02 to 0.03 units the player counts
        // as grounded without being parented.
        RaycastHit2D ray = Physics2D.Raycast(groundcheck.transform.position, Vector3.down, 0.02f);
        if (ray.collider != null)
        {
            if (ray.collider.gameObject.layer == 9)
            {
                // Parenting to a layer 9 object makes the player move along with it.
                gameObject.transform.SetParent(ray.transform);
            }
            else
            {
                gameObject.transform.SetParent(null);
            }
        }
        else if (ray.collider == null || ray.collider.gameObject.layer != 9)
        {
            // This branch is reached only when the ray hits nothing, and it clears the parent.
            gameObject.transform.SetParent(null);
        }
    }

    void FixedUpdate()
    {
        // Brakes in three cases: no input while grounded, or input that points opposite to a
        // horizontal velocity above 1. For example, move 1 with a velocity x of -2 turns the motor
        // off and scales the velocity x by 0.9 on each physics step.
        if ((Mathf.Abs(Input.GetAxis("move")) == 0 && IsGrounded()) || (Input.GetAxis("move") > 0 && rb.velocity.x < -1f) || (Input.GetAxis("move") < 0 && rb.velocity.x > 1f))
        {
            wheel.useMotor = false;
            motor.motorSpeed = 0f;
            rb.velocity = new Vector2(rb.velocity.x * 0.9f, rb.velocity.y);
        }
        // In the air, horizontal speed above 1.5 decays by 2% per physics step.
        if (Mathf.Abs(rb.velocity.x) > 1.5f && !IsGrounded())
        {
            rb.velocity = new Vector2(rb.velocity.x * 0.98f, rb.velocity.y);
        }

        afterburner();
    }

    void Update()
    {
        suspension();
        walk();
        OnTheMovingPlatform();
    }

    void suspension()
    {
        GameObject.Find("susp").transform.position = GameObject.Find("wheel").transform.position;
    }

    void walk()
    {
        if ((Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow)) && !jumpcd)
        {
            if (IsGrounded())
            {
                // Vertical velocity is zeroed before the 6.5 impulse, so every jump starts from
                // the same upward speed.
                rb.velocity = new Vector2(rb.velocity.x, 0);
                rb.velocity += new Vector2(0, 6.5f);
                jumpcd = true;
                say = true;
            }
        } else if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.JoystickButton0) || Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow))
        {
            // Releasing the button ends the hold, which cancels the extra boost.
            if (say)
            {
                say = false;
                sayf = 0f;
            }
        }
        // If the jump is still held after 0.2 seconds in the air, a further 7.5 is added once, so
        // holding the button gives a higher jump.
        if (say && !IsGrounded())
        {
            sayf += Time.deltaTime;
            if (sayf >= 0.2f)
            {
                rb.velocity += new Vector2(0, 7.5f);
                sayf = 0f;
                say = false;
            }
        }
        if (jumpcd)
        {
            jumpcdf -= Time.deltaTime;
            if (jumpcdf <= 0f)
            {
                jumpcd = false;
                jumpcdf = 0.2f;
            }
        }

        // The motor is switched on here but only switched off by the braking check in FixedUpdate.
        if (Mathf.Abs(Input.GetAxis("move")) > 0)
        {
            wheel.useMotor = true;
            if (Input.GetAxis("move") > 0)
            {
                motor.motorSpeed = Input.GetAxis("move") * -speed;
                wheel.motor = motor;
            }
            else if (Input.GetAxis("move") < 0)
            {
                motor.motorSpeed = Input.GetAxis("move") * -speed;
                wheel.motor = motor;
            }
        }

    }

    void afterburner()
    {
        // Air control from the move axis is added only while horizontal speed is under 1.5, so it
        // cannot push the player past that speed.
        if (!IsGrounded() && animationcontroller.fast)
        {      //abluri pe aer
            if (Mathf.Abs(rb.velocity.x) < 1.5f)
            {
                rb.velocity += new Vector2(Input.GetAxis("move") / 10, 0);
            }
        }
        // The afterburner particles emit while the player is airborne with fast set, or while
        // airborne and rising.
        if ((!IsGrounded() && animationcontroller.fast) || (rb.velocity.y > 0f && !IsGrounded()))
        {
            l_afterburner.gameObject.GetComponent<ParticleSystem>().enableEmission = true;
            r_afterburner.gameObject.GetComponent<ParticleSystem>().enableEmission = true;
        }
        else
        {
            l_afterburner.gameObject.GetComponent<ParticleSystem>().enableEmission = false;
            r_afterburner.gameObject.GetComponent<ParticleSystem>().enableEmission = false;
        }
    }
}
