/*
 * Runs one marble through its life. It sits static at the cannon's x until the shared cannon
 * cooldown passes FireRate, then launches once and falls under physics. Its tag is its whole
 * colour state: touching coloured pins adds colours to the tag, and blue also enlarges it and
 * doubles its mass. The animator follows the tag each frame. Touching the player scores points or
 * costs health, depending on the tag and the spawner's isPacManActive flag. Leaving the play area
 * or touching Ground destroys it.
 */
using UnityEngine;

public class MarbleScript : MonoBehaviour
{
    private Animator anim;
    public PhysicsMaterial2D Ball;

    // Audio
    [SerializeField] AudioClip BoopSFX;

    // Script Assignment
    public static MarbleScript marblescript;

    // Object variables
    private float MarbleX;
    private float MarbleY;
    private float MarbleXccel;
    private string MarbleDirection;
    private float MarbleRandomTranslate;
    private Vector2 MarbleShootLocation;
    private Vector2 MarbleVelocity;
    /// <summary>
    /// False while the marble rides the cannon. It flips to true once at launch and is never set
    /// back, so the launch block runs once per marble.
    /// </summary>
    private bool HaveIBeenLaunched;

    // Other
    private float RedFlicker;


    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();

        HaveIBeenLaunched = false;

        // Every marble starts as DefaultMarble. The tag is read by Update for animation, by the
        // collision chain below and by PlayerController to choose a sound.
        this.gameObject.tag = "DefaultMarble";
        this.GetComponent<SpriteRenderer>().color = Color.white;
        this.transform.localScale = new Vector3(1, 1);
        this.GetComponent<Rigidbody2D>().mass = 1f;
        // Spawns at the cannon's current x at height 3. It is static so gravity and contacts leave
        // it alone until launch switches it to dynamic.
        this.transform.position = new Vector2(CannonScript.cannonscript.CannonX, 3f);
        this.GetComponent<Rigidbody2D>().rotation = 0;
        this.transform.rotation = Quaternion.identity;
        this.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;

        // Each new marble overwrites the static handle, so it points at the most recently started
        // marble.
        marblescript = this;

        MarbleXccel = 0.2f;

        RedFlicker = 0;
    }


    // Update is called once per frame
    void Update()
    {
        // Setting local variables to script variables for READABILITY
        MarbleVelocity = GetComponent<Rigidbody2D>().velocity;
        MarbleX = this.transform.position.x;
        MarbleY = this.transform.position.y;

        // Move marble along with cannon
        if (HaveIBeenLaunched == false)
        {
            // Follows the cannon every frame until launch. MarbleX and MarbleY were read before
            // this, so the bounds check sees the position from the start of the frame.
            this.transform.position = new Vector2(CannonScript.cannonscript.CannonX, 3f);
        }

        // The marble is destroyed outside this rectangle: x beyond ±10.11, y below -7.72 or y
        // above 5.72. Destroy takes effect at the end of the frame, so the rest of Update still
        // runs.
        if ((MarbleX < -10.11f || MarbleX > 10.11f || MarbleY < -7.72f || MarbleY > 5.72f))
        {
            Destroy(this.gameObject);
        }

        // ElapsedMilliseconds is compared directly with FireRate, so FireRate is a count of
        // milliseconds. The stopwatch is shared by the cannon and its marbles.
        if (CannonScript.cannonscript.CannonCooldown.ElapsedMilliseconds >= CannonScript.cannonscript.FireRate && HaveIBeenLaunched == false)
        {
            HaveIBeenLaunched = true;

            CannonScript.cannonscript.CannonPatience = CannonScript.cannonscript.CannonMaxPatience;

            this.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            this.GetComponent<Rigidbody2D>().simulated = true;
            // Horizontal speed comes from the loader and vertical speed is a fixed -4 downward.
            // For example, an influence of 1.5 launches at (1.5, -4).
            this.GetComponent<Rigidbody2D>().velocity = new Vector2(CannonLoaderScript.cannonloaderscript.CannonVelocityInfluence, -4);

            CannonLoaderScript.cannonloaderscript.CannonLoaded = false;

            // Restarting the shared stopwatch makes the next marble wait a full FireRate from this
            // launch.
            CannonScript.cannonscript.CannonCooldown.Restart();
        }
        // This script only ever sets these animator flags to true, and pin contacts only add
        // colours to a tag, so the look only upgrades. Two-colour combinations containing blue
        // reuse the single-colour state, and a plain BlueMarble sets none.
        if (this.gameObject.tag == "RedMarble" || this.gameObject.tag == "RedBlueMarble")
        {
            anim.SetBool("isRedMarble", true);
        }
        if (this.gameObject.tag == "GreenMarble" || this.gameObject.tag == "GreenBlueMarble")
        {
            anim.SetBool("isGoldMarble", true);
        }
        if (this.gameObject.tag == "RedGreenMarble" || this.gameObject.tag == "RedGreenBlueMarble")
        {
            anim.SetBool("isFireGoldMarble", true);
        }

        // Rotation is forced back to identity every frame, so collisions never leave the marble
        // spun.
        this.transform.rotation = Quaternion.identity;
    }

    // Collision method regarding marble to marble sprite changes
    void OnCollisionEnter2D(Collision2D collision)
    {
        // One branch runs per contact, chosen by the tag as it stood on entry. A tag changed
        // inside a branch only matters from the next contact. Pin colours combine: a red pin adds
        // red, a green pin adds green and a blue pin adds blue.
        if (this.gameObject.tag == "DefaultMarble")
        {
            if (collision.gameObject.name == "Player")
            {
                // Scoring by tag: default 5, any single colour 10, two colours 30 and all three
                // 120. Red-family marbles score only while isPacManActive is true.
                Main.main.Points += 5;
                Main.main.DefaultMarblesCollected += 1;
                Destroy(this.gameObject);
            }
            if (collision.gameObject.tag == "DefaultPin")
            {

            }
            if (collision.gameObject.tag == "RedPin")
            {
                this.gameObject.tag = "RedMarble";
            }
            if (collision.gameObject.tag == "GreenPin")
            {
                this.gameObject.tag = "GreenMarble";
            }
            if (collision.gameObject.tag == "BluePin")
            {
                this.gameObject.tag = "BlueMarble";
                // Blue is the only colour that changes physics: scale 1.5 and mass 2.
                this.transform.localScale = new Vector3(1.5f, 1.5f);
                this.GetComponent<Rigidbody2D>().mass = 2f;
            }
        }

        // Red Marble Collision
        else if (this.gameObject.tag == "RedMarble")
        {
            if (collision.gameObject.name == "Player")
            {
                // During the pac-man state a red marble is a reward worth 10. Otherwise it costs
                // one health and starts the eye flash. It counts as a red marble collected either
                // way.
                if (CollectableSpawnerScript.collectablespawnerscript.isPacManActive == true)
                {
                    Main.main.Points += 10;
                    Main.main.RedMarblesCollected += 1;
                }
                else
                {
                    PlayerController.playercontroller.PlayerHealth -= 1;
                    Main.main.RedMarblesCollected += 1;
                    EyeScript.script.Damaged = true;
                }
                Destroy(this.gameObject);
            }
            if (collision.gameObject.tag == "DefaultPin")
            {

            }
            if (collision.gameObject.tag == "RedPin")
            {

            }
            if (collision.gameObject.tag == "GreenPin")
            {
                this.gameObject.tag = "RedGreenMarble";
            }
            if (collision.gameObject.tag == "BluePin")
            {
                this.gameObject.tag = "RedBlueMarble";
                this.transform.localScale = new Vector3(1.5f, 1.5f);
                this.GetComponent<Rigidbody2D>().mass = 2f;
            }
        }

        // Green Marble Collision
        else if (this.gameObject.tag == "GreenMarble")
        {
            if (collision.gameObject.name == "Player")
            {
                Main.main.Points += 10;
                Main.main.GreenMarblesCollected += 1;
                Destroy(this.gameObject);
            }
            if (collision.gameObject.tag == "DefaultPin")
            {

            }
            if (collision.gameObject.tag == "RedPin")
            {
                this.gameObject.tag = "RedGreenMarble";
            }
            if (collision.gameObject.tag == "GreenPin")
            {

            }
            if (collision.gameObject.tag == "BluePin")
            {
                this.gameObject.tag = "GreenBlueMarble";
                this.transform.localScale = new Vector3(1.5f, 1.5f);
                this.GetComponent<Rigidbody2D>().mass = 2f;
            }
        }

        // Blue Marble Collision
        else if (this.gameObject.tag == "BlueMarble")
        {
            if (collision.gameObject.name == "Player")
            {
                Main.main.Points += 10;
                Main.main.BlueMarblesCollected += 1;
                Destroy(this.gameObject);
            }
            if (collision.gameObject.tag == "DefaultPin")
            {

            }
            // No rescale is needed here because a blue marble already has scale 1.5 and mass 2.
            if (collision.gameObject.tag == "RedPin")
            {
                this.gameObject.tag = "RedBlueMarble";
            }
            if (collision.gameObject.tag == "GreenPin")
            {
                this.gameObject.tag = "GreenBlueMarble";
            }
            if (collision.gameObject.tag == "BluePin")
            {

            }
        }

        // Green Blue Marble Collision
        else if (this.gameObject.tag == "GreenBlueMarble")
        {
            if (collision.gameObject.name == "Player")
            {
                Main.main.Points += 30;
                // This combination counts toward BlueMarblesCollected.
                Main.main.BlueMarblesCollected += 1;
                Destroy(this.gameObject);
            }
            if (collision.gameObject.tag == "DefaultPin")
            {

            }
            if (collision.gameObject.tag == "RedPin")
            {
                this.gameObject.tag = "RedGreenBlueMarble";
            }
            if (collision.gameObject.tag == "GreenPin")
            {
                this.gameObject.tag = "GreenBlueMarble";
            }
            if (collision.gameObject.tag == "BluePin")
            {

            }
        }

        // Red Green Marble Collision
        else if (this.gameObject.tag == "RedGreenMarble")
        {
            if (collision.gameObject.name == "Player")
            {
                // Same reward-or-damage split as plain red, but worth 30 during pac-man.
                if (CollectableSpawnerScript.collectablespawnerscript.isPacManActive == true)
                {
                    Main.main.Points += 30;
                    Main.main.RedMarblesCollected += 1;
                }
                else
                {
                    PlayerController.playercontroller.PlayerHealth -= 1;
                    Main.main.RedMarblesCollected += 1;
                    EyeScript.script.Damaged = true;
                }
                Destroy(this.gameObject);
            }
            if (collision.gameObject.tag == "DefaultPin")
            {

            }
            if (collision.gameObject.tag == "RedPin")
            {
            }
            if (collision.gameObject.tag == "GreenPin")
            {

            }
            if (collision.gameObject.tag == "BluePin")
            {
                this.gameObject.tag = "RedGreenBlueMarble";
                this.transform.localScale = new Vector3(1.5f, 1.5f);
                this.GetComponent<Rigidbody2D>().mass = 2f;
            }
        }

        // Red Blue Marble Collision
        else if (this.gameObject.tag == "RedBlueMarble")
        {
            if (collision.gameObject.name == "Player")
            {
                if (CollectableSpawnerScript.collectablespawnerscript.isPacManActive == true)
                {
                    Main.main.Points += 30;
                    Main.main.RedMarblesCollected += 1;
                }
                else
                {
                    PlayerController.playercontroller.PlayerHealth -= 1;
                    EyeScript.script.Damaged = true;
                }
                Destroy(this.gameObject);
            }
            if (collision.gameObject.tag == "DefaultPin")
            {

            }
            if (collision.gameObject.tag == "RedPin")
            {
            }
            if (collision.gameObject.tag == "GreenPin")
            {
                this.gameObject.tag = "RedGreenBlueMarble";
            }
            if (collision.gameObject.tag == "BluePin")
            {

            }
        }

        // Red Green Blue Marble Collision
        else if (this.gameObject.tag == "RedGreenBlueMarble")
        {
            if (collision.gameObject.name == "Player")
            {
                if (CollectableSpawnerScript.collectablespawnerscript.isPacManActive == true)
                {
                    // An all-three-colour marble is worth 120 during pac-man and otherwise costs
                    // one health.
                    Main.main.Points += 120;
                    Main.main.RedMarblesCollected += 1;
                }
                else
                {
                    PlayerController.playercontroller.PlayerHealth -= 1;
                    EyeScript.script.Damaged = true;
                }
                Destroy(this.gameObject);
            }
            if (collision.gameObject.tag == "DefaultPin")
            {

            }
            if (collision.gameObject.tag == "RedPin")
            {
            }
            if (collision.gameObject.tag == "GreenPin")
            {
                this.gameObject.tag = "RedGreenBlueMarble";
            }
            if (collision.gameObject.tag == "BluePin")
            {

            }
        }
        // This check sits outside the tag chain, so any marble is destroyed on touching Ground
        // whatever its colour.
        if (collision.gameObject.name == "Ground")
        {
            Destroy(this.gameObject);
        }
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.name == "HullCollision")
        {
            // Each separation from HullCollision scales velocity by 1.25, so (2, -4) becomes (2.5,
            // -5). Repeated bounces off the hull keep speeding the marble up.
            GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity * 1.25f;
        }
    }
}
