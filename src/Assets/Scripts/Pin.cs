/*
 * Runs one pin in the scrolling grid. At start it draws a type (default, red or homing red) from
 * weights built from the player's time alive, Main's points and the RedIntroduced flag. Each frame
 * it moves along its lane at PinSpeed / 10 units per second and is destroyed at the lane's far
 * end. Non-default pins inflate briefly after a marble leaves them. A homing pin armed by a marble
 * leaves its lane and steers toward the player's published position, speeding up as it goes.
 * Touching the hull costs the player one health.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics;

public class Pin : MonoBehaviour
{
    private Animator anim;
    public Sprite HomingPin;
    public Sprite HomingPinActiveStillFrame;
    private float PinScale = 1;
    /// <summary>
    /// Times the 100 ms inflation window started when a marble leaves the pin. Reset both stops it
    /// and zeroes it.
    /// </summary>
    Stopwatch ScaleTimer = new Stopwatch();
    int TimesHit = 0;

    // Positioning
    private Vector3 PinFixedLocation;

    // Pin Lane attribution
    private string PinType;
    int DefaultPinWeight;
    int RedPinWeight;
    int HomingPinWeight;
    int RandomWeightInt;
    int MaxWeight;

    // Other
    private float ScaleX;
    private float ScaleY;
    private bool HomingActivated;
    private bool Inflate;
    private bool Die;
    public Vector3 PlayerCollectionPosition;

    // Homing Pin
    [SerializeField] float RotateFaceStrength = default;
    [SerializeField] float HomingSpeed = default;
    [SerializeField] float HomingAcceleration = default;
    private Quaternion targetRotation;
    private float str;

    public bool isSpeedChangeAllowed1;
    public bool isSpeedChangeAllowed2;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        
        SetPinType();
    }

    // Update is called once per frame
    void Update()
    {


        #region INGAME
        // Inflation
        if (ScaleTimer.IsRunning == true && ScaleTimer.ElapsedMilliseconds < 100)
        {
            // Grows by one scale unit per second while the timer is under 100 ms. Starting from 1,
            // that reaches roughly 1.1 before the snap back.
            ScaleX = this.transform.localScale.x;
            ScaleY = this.transform.localScale.y;
            ScaleX += 1 * Time.deltaTime;
            ScaleY += 1 * Time.deltaTime;

            this.transform.localScale = new Vector3(ScaleX, ScaleY);
        }
        else if (ScaleTimer.ElapsedMilliseconds >= 100)
        {
            // Reset stops the stopwatch, so afterwards neither branch runs until the next
            // inflation starts it again.
            this.transform.localScale = new Vector3(1, 1);
            ScaleTimer.Reset();
        }

        // Travelling across screen
        if (this.transform.position.y > 1.5 || this.transform.position.y < 0.5f)
        {
            // Pins in the top lane (y 2) and bottom lane (y 0) move right and die at x 11. The
            // middle lane (y 1) moves left and dies at x -10.5, matching where PinSpawnScript
            // creates them.
            if (HomingActivated == false)
            {
                // Translate moves along the pin's own x axis, for example 2 units per second at
                // PinSpeed 20. Armed homing pins, which rotate, skip lane travel.
                this.transform.Translate(Main.main.PinSpeed / 10f * Time.deltaTime, 0, 0);
            }

            if (this.transform.position.x >= 11f)
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            if (HomingActivated == false)
            {
                this.transform.Translate(-(Main.main.PinSpeed / 10f) * Time.deltaTime, 0, 0);
            }
            if (this.transform.position.x <= -10.5f)
            {
                Destroy(this.gameObject);
            }
        }
        #endregion

        // Catch-all bounds check for pins that have left their lane, such as homing pins flying
        // toward the player.
        if (this.transform.position.y < -6f || this.transform.position.x < -12f || this.transform.position.x > 12f)
        {
            Destroy(this.gameObject);
        }

        // Homing Pin
        if (HomingActivated == true)
        {
            // Turning towards player
            if (this.transform.position.y > -1)
            {
                anim.SetBool("isActiveHomingRedPin", true);
                // Aims the pin's local x axis at the player's published position while the pin is
                // above y -1.
                this.transform.right = PlayerController.playercontroller.PlayerPosition - this.transform.position;
            }
            else
            {
                // Below y -1 the heading stops updating, so the pin flies straight on. Each frame
                // it moves HomingAcceleration × HomingSpeed × deltaTime along its heading.
                // HomingAcceleration is multiplied by (1 + deltaTime) every frame, compounding to
                // nearly ×2.7 per second at high frame rates.
                anim.SetBool("isEndingActiveHomingRedPin", true);
            }
            // Movement
            this.transform.Translate(HomingAcceleration * HomingSpeed * Time.deltaTime, 0, 0);
            // Increasing movement speed slightly over time
            HomingAcceleration *= (1f + Time.deltaTime);
        }


    }

    /// <summary>
    /// Runs once from Start. Red weight is 0 for the first 5 s of the player's life, then 1 +
    /// ceil(Points / 200). Homing weight is 1 + ceil(Points / 400) once TimeAlive is above 0. While
    /// RedIntroduced is false, each weight that passed its time check becomes 999999. For example,
    /// 300 points after 5 s gives red 3 and homing 2.
    /// </summary>
    private void SetPinType()
    {
        if (PlayerController.playercontroller.TimeAlive > 5)
        {
            RedPinWeight = 1 + (int)System.Math.Ceiling(Main.main.Points / 200f);
            if (Main.main.RedIntroduced == false)
            {
                RedPinWeight = 999999;
            }
        }
        else
        {
            RedPinWeight = 0;
        }

        // Do the same for homing
        if (PlayerController.playercontroller.TimeAlive > 0)
        {
            HomingPinWeight = 1 + (int)System.Math.Ceiling(Main.main.Points / 400f);
            if (Main.main.RedIntroduced == false)
            {
                HomingPinWeight = 999999;
            }
        }
        else
        {
            HomingPinWeight = 0;
        }

        // Keep Default Pin Weight ahead of the other two
        if (RedPinWeight + HomingPinWeight > 100)
        {
            // When the coloured weights together exceed 100, the default weight equals their sum,
            // so about half the draws stay default. In the early boosted case, red 0 and homing
            // 999999 give default 999999, so the draw is roughly an even split between default and
            // homing.
            DefaultPinWeight = RedPinWeight + HomingPinWeight;
        }
        else
        {
            DefaultPinWeight = 100;
        }

        // Get weight
        MaxWeight = DefaultPinWeight + RedPinWeight + HomingPinWeight;
        // Randomize
        RandomWeightInt = UnityEngine.Random.Range(0, MaxWeight);

        // Changing sprite if the Pin is not White
        if (RandomWeightInt <= DefaultPinWeight)
        {
            PinType = "DefaultPin";
            this.gameObject.tag = "DefaultPin";
        }
        else if (RandomWeightInt > DefaultPinWeight && RandomWeightInt < RedPinWeight + DefaultPinWeight)
        {
            PinType = "RedPin";
            this.gameObject.tag = "RedPin";
            // Setting RedIntroduced ends the 999999 boost for every pin that draws afterwards.
            Main.main.RedIntroduced = true;
            anim.SetBool("isRedPin", true);
        }
        else if (RandomWeightInt > RedPinWeight + DefaultPinWeight && RandomWeightInt < HomingPinWeight + RedPinWeight + DefaultPinWeight)
        {
            PinType = "HomingRedPin";
            this.gameObject.tag = "HomingRedPin";
            Main.main.RedIntroduced = true;

            anim.SetBool("isHomingRedPin", true);
            this.transform.Translate(0, 0.1f, 0);
        }
    }

    #region Grid Methods

    // PIN SIZE
    // Marble collision
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Only the first marble contact arms a homing pin. It swaps to the still-frame sprite, and
        // from then on Update stops lane travel and steers toward the player.
        if (collision.gameObject.name == "Marble(Clone)")
        {
            if (this.gameObject.tag == "HomingRedPin" && HomingActivated == false)
            {
                HomingActivated = true;
                this.GetComponent<SpriteRenderer>().sprite = HomingPinActiveStillFrame;
            }
        }
        if (collision.gameObject.name == "HullCollision")
        {
            // Destroy is deferred to the end of the frame, so the health loss below still happens.
            Destroy(this.gameObject);
            PlayerController.playercontroller.PlayerHealth -= 1;
        }
        if (collision.gameObject.name == "Ground")
        {
            Destroy(this.gameObject);
        }
    }



    void OnCollisionStay2D(Collision2D collision)
    {

    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.name == "Marble(Clone)")
        {
            // Only non-default pins inflate. Calling Start on a stopwatch that is already running
            // changes nothing, so repeated exits inside the window don't extend it.
            if (this.gameObject.tag != "DefaultPin")
            {
                ScaleTimer.Start();
                Inflate = true;
            }
        }
    }
    #endregion
}
