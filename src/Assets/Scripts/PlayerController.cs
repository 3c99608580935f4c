/*
 * Drives the player from the mouse's horizontal position, clamped, at a base height of -3.72. It
 * tracks a Right, Left or Idle direction, tilts the body with movement, lowers it slightly as it
 * tilts, and rights it when idle. It publishes PlayerPosition, PlayerRotation, TimeAlive and
 * PlayerHealth through the static handle for Pin, PlayerHull and MarbleScript. Health is lowered
 * by those scripts. At zero, the movement block stops and the player is parked below the screen.
 * Marble contacts choose a collect or hurt sound by the marble's tag.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    // Script Assignment
    public static PlayerController playercontroller;

    // Audio
    public AudioClip CollectSFX;
    public AudioClip HurtSFX;

    // Variables
    public float PlayerSpeed;
    public float PlayerAcc;
    public float PlayerJumpForce;
    public int PlayerHealth;
    private float RandomFactor;

    /// <summary>
    /// Seconds alive. Pin reads it to hold back red pins for the first 5 s.
    /// </summary>
    public float TimeAlive;
    /// <summary>
    /// Accumulates toward the next one-point award. It is set to 0 on each award, so any overshoot
    /// past 1 s is dropped.
    /// </summary>
    public float TimeAlivePointRedeemer;

    /// <summary>
    /// Holds "Right", "Left" or "Idle" once set, and is null before the first movement.
    /// </summary>
    public string PlayerDirection;
    private float IdleTimer;
    public float MovingTimer;

    public Vector3 PlayerPosition;
    public Quaternion PlayerRotation;
    public Vector3 PreviousPlayerPosition;
    public Vector3 PlayerPositionAtStartOfDirection;
    private float MovementSinceLastFrame;

    private Vector3 PreviousPlayerPositionLocal;

    private float DontTurnTimer;

    // Start is called before the first frame update
    void Start()
    {
        TimeAlive = 0;

        playercontroller = this;

        PlayerSpeed = 20f;
        PlayerAcc = 2f;
        PlayerJumpForce = 5f;

        PlayerHealth = 3;

        // Matches the base height that Update pins the player to.
        PreviousPlayerPosition = new Vector3(0, -3.72f, 0);
        IdleTimer = 0;
        MovingTimer = 0;
        DontTurnTimer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Disappear if the player is dead
        if (PlayerHealth < 1)
        {
            // Parks a dead player far below the screen. The movement block is skipped, but the
            // hull clamp and the PlayerPosition copy below still run.
            this.transform.position = new Vector3(0, -14.35f, 0);
        }
        if (PlayerHealth > 0)
        {
            TimeAlive += Time.deltaTime;
            TimeAlivePointRedeemer += Time.deltaTime;
            if (TimeAlivePointRedeemer >= 1f && PlayerHealth > 0)
            {
                Main.main.Points += 1;
                TimeAlivePointRedeemer = 0;
            }

            // MOVEMENT
            transform.position = new Vector2(Input.mousePosition.x / 96 - 10, transform.position.y);

            // Mouse x in pixels maps to world x as pixels / 96 - 10, so pixel 960 gives 0 and
            // pixel 1920 gives 10. This clamp then holds x within ±9.5.
            if (transform.position.x < -9.5f)
            {
                transform.position = new Vector2(-9.5f, transform.position.y);
            }
            else if (transform.position.x > 9.5f)
            {
                transform.position = new Vector2(9.5f, transform.position.y);
            }
            // Setting direction of the Player for the hull
            // Moving right
            if (PreviousPlayerPosition.x < transform.position.x)
            {
                // The start point and idle timer are reset only when the direction changes, so
                // steady motion doesn't keep resetting them.
                if (PlayerDirection != "Right")
                {
                    PlayerPositionAtStartOfDirection = this.transform.position;
                    IdleTimer = 0;
                    PlayerDirection = "Right";
                }
                MovingTimer += Time.deltaTime;
            }

            // Moving left
            else if (PreviousPlayerPosition.x > transform.position.x)
            {
                if (PlayerDirection != "Left")
                {
                    PlayerPositionAtStartOfDirection = this.transform.position;
                    IdleTimer = 0;
                    PlayerDirection = "Left";
                }
                MovingTimer += Time.deltaTime;
            }
            else
            {
                IdleTimer += Time.deltaTime;
                // Direction falls back to Idle only after 0.1 s without horizontal movement, so
                // one still frame between mouse updates doesn't flicker it.
                if (IdleTimer > 0.1)
                {
                    PlayerDirection = "Idle";
                    MovingTimer = 0;
                }

            }

            // The frame's x change drives the tilt: Rotate adds movement × deltaTime × 1000
            // degrees. rotation.z is the quaternion's z component, not an angle, and tilt is added
            // only while it stays inside ±0.2, about ±23°.
            MovementSinceLastFrame = transform.position.x - PreviousPlayerPositionLocal.x;
            if (playercontroller.PlayerDirection == "Left")
            {
                if (transform.rotation.z > -0.2)
                {
                    transform.Rotate(0, 0, MovementSinceLastFrame * Time.deltaTime * 1000);
                }
            }
            else if (playercontroller.PlayerDirection == "Right")
            {
                if (transform.rotation.z < 0.2)
                {
                    transform.Rotate(0, 0, MovementSinceLastFrame * Time.deltaTime * 1000);
                }
            }
            else
            {
                // When idle, the body rotates back toward upright at 200° per second and snaps to
                // identity once |z| is within 0.01.
                if (transform.rotation.z < -0.01)
                {
                    transform.Rotate(0, 0, 200 * Time.deltaTime);
                }
                else if (transform.rotation.z > 0.01)
                {
                    transform.Rotate(0, 0, -(200 * Time.deltaTime));
                }
                else
                {
                    transform.rotation = Quaternion.identity;
                }
            }

            // Move DOWN if rotated by a lot
            transform.position = new Vector3(transform.position.x, -3.72f - System.Math.Abs(transform.rotation.z / 4), 0);

            // The line above lowers the player by |z| / 4, so full tilt (z 0.2) drops it to -3.77.
            // DontTurnTimer only grows, so for the first 0.1 s of life the rotation and height are
            // forced level.
            DontTurnTimer += Time.deltaTime;
            if (DontTurnTimer < 0.1f)
            {
                transform.rotation = Quaternion.identity;
                transform.position = new Vector3(transform.position.x, -3.72f, 0);
            }

            // Sets the previous player position IN THE LOCAL VARIABLE for the rotation. 
            PlayerRotation = transform.rotation;
            // Both previous positions are stored after every change, so the next frame compares
            // against this frame's final position.
            PreviousPlayerPositionLocal = transform.position;
            PreviousPlayerPosition = transform.position;
        }

        // HULL
        if (transform.position.x < -10)
        {
            // This outer clamp at ±10 runs even when dead. While alive, the ±9.5 clamp already
            // keeps x inside it.
            transform.position = new Vector2(-10, transform.position.y);
        }
        else if (transform.position.x > 10)
        {
            transform.position = new Vector2(10, transform.position.y);
        }
        // Published copy that armed homing pins steer toward.
        PlayerPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
    }

    // Player Marble Damage System
    void OnCollisionEnter2D(Collision2D collision)
    {
        // && binds tighter than ||, so the collect sound plays for default, green and blue marbles
        // always, and for red ones only during pac-man. Otherwise red falls through to the hurt
        // sound. Tags not listed here, such as GreenBlueMarble, play nothing.
        if (collision.gameObject.tag == "DefaultMarble" || collision.gameObject.tag == "GreenMarble" || collision.gameObject.tag == "BlueMarble" || collision.gameObject.tag == "RedMarble" && CollectableSpawnerScript.collectablespawnerscript.isPacManActive == true)
        {
            RandomFactor = Random.Range(-0.25f, 0.25f);
            gameObject.GetComponent<AudioSource>().clip = CollectSFX;
            gameObject.GetComponent<AudioSource>().volume = 0.05f;
            gameObject.GetComponent<AudioSource>().Play();
        }
        else if (collision.gameObject.tag == "RedMarble")
        {
            RandomFactor = UnityEngine.Random.Range(-0.25f, 0.25f);
            gameObject.GetComponent<AudioSource>().clip = HurtSFX;
            gameObject.GetComponent<AudioSource>().volume = 0.08f;
            gameObject.GetComponent<AudioSource>().Play();
        }
        else if (collision.gameObject.tag == "RedGreenMarble")
        {
            RandomFactor = UnityEngine.Random.Range(0.5f, 1f);
            gameObject.GetComponent<AudioSource>().clip = HurtSFX;
            gameObject.GetComponent<AudioSource>().volume = 0.05f;
            gameObject.GetComponent<AudioSource>().Play();
        }
        else if(collision.gameObject.tag == "RedBlueMarble")
        {
            RandomFactor = UnityEngine.Random.Range(-0.5f, -1f);
            gameObject.GetComponent<AudioSource>().clip = HurtSFX;
            gameObject.GetComponent<AudioSource>().volume = 0.05f;
            gameObject.GetComponent<AudioSource>().Play();
        }
    }
}
