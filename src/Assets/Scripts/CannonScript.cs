/*
 * Moves the cannon along a fixed height, chasing the player's x position, and derives a fire rate
 * that shrinks the longer the player stays alive. It writes the chosen direction into
 * Main.main.Input and then acts on that value in the same frame. It exposes itself through the
 * static cannonscript field so other scripts can read its speed, direction and cooldown stopwatch,
 * and Main.main.RESTART makes it reapply its start-up values.
 */
using UnityEngine;

public class CannonScript : MonoBehaviour
{
    public bool IsCannonMoving;
    public float CannonXccel;
    public float CannonSpeed;
    public float CannonX;
    
    public static CannonScript cannonscript;
    public int Ammo;
    public float InitialFireRate;
    public float FireRate;
    public float CollectableFireRate;
    private int PointsForFireRate;
    private int PointsForFireRateRedeemed;

    public float CannonMaxPatience;
    public float CannonPatience;
    public float CannonProximity;

    public string CannonDirection;
    void Start()
    {
        CannonDirection = "none";
        CannonSpeed = 1f;
        // The fire rate starts at 3000 and is kept in InitialFireRate as the base that the
        // time-based decrease is subtracted from.
        FireRate = 3000f;
        InitialFireRate = FireRate;
        PointsForFireRate = 0;
        PointsForFireRateRedeemed = 0;
        CannonMaxPatience = 5;
        CannonPatience = CannonMaxPatience;
        cannonscript = this;
        Ammo = 5;
        // The stopwatch is already running from its field initializer; Stopwatch.Start on a
        // running stopwatch keeps its elapsed time.
        CannonCooldown.Start();
        transform.position = new Vector2(0f, 3.58f);
        CannonXccel = 0.2f;
        IsCannonMoving = false;
    }

    void Update()
    {
        // Applies the same values as Start, and does so every frame for as long as RESTART stays
        // true.
        if (Main.main.RESTART == true)
        {
            CannonDirection = "none";
            CannonSpeed = 1f;
            FireRate = 3000f;
            InitialFireRate = FireRate;
            PointsForFireRate = 0;
            PointsForFireRateRedeemed = 0;
            CannonMaxPatience = 5;
            CannonPatience = CannonMaxPatience;
            cannonscript = this;
            Ammo = 5;
            CannonCooldown.Start();
            transform.position = new Vector2(0f, 3.58f);
            CannonXccel = 0.2f;
            IsCannonMoving = false;
        }

        if (FireRate > 100)
        {
            // Drops by 20 per second alive, rounded up: after 50 s it is 3000 - 1000 = 2000. Once
            // a recomputed value is 100 or below, at around 145 s, the check stops further updates
            // and the rate stays there.
            FireRate = (int)System.Math.Ceiling(InitialFireRate - (PlayerController.playercontroller.TimeAlive * 20));
        }

        CannonX = transform.position.x;

        CannonProximity = CannonX - PlayerController.playercontroller.PlayerPosition.x;

        if (CannonProximity < 0)
        {
            // Subtracting twice a negative value flips its sign, so proximity becomes the absolute
            // distance, e.g. -3 becomes 3.
            CannonProximity -= CannonProximity * 2;
        }

        CannonPatience -= Time.deltaTime;

        if (CannonX < PlayerController.playercontroller.PlayerPosition.x && CannonProximity > 0.1f)
        {
            // Farther than 0.1 units away, the cannon steers toward the player; inside that band
            // Input keeps whatever it last held.
            Main.main.Input = "right";
        }

        if (CannonX > PlayerController.playercontroller.PlayerPosition.x && CannonProximity > 0.1f)
        {
            Main.main.Input = "left";
        }

        if (CannonProximity < 0.1f)
        {
            CannonXccel = 0.2f;
        }

        if (Main.main.Input == "left")
        {
            // Reversing direction restarts acceleration from 0.2, so the cannon never carries
            // speed across a turn.
            if (CannonDirection != "left")
            {
                CannonXccel = 0.2f;
                CannonDirection = "left";
            }
            
            IsCannonMoving = true;
            if (CannonX > -9f)
            {
                // Moves 2 × speed units per second, so 0.4 units/s at the starting speed and 16 at
                // the cap. Travel is limited to x between -9 and 9, and reaching an edge resets
                // the speed.
                transform.Translate((-CannonXccel * (Time.deltaTime * 2)), 0, 0);
            }

            else
            {
                CannonXccel = 0.2f;
            }

            if (CannonXccel < 8f)
            {
                // Speed grows by 0.01 per frame rather than per second, so the ramp depends on
                // frame rate: at 60 fps, going from 0.2 to 8 takes about 13 s.
                CannonXccel += 0.01f;
            }
        }

        if (Main.main.Input == "right")
        {
            if (CannonDirection != "right")
            {
                CannonXccel = 0.2f;
                CannonDirection = "right";
            }
            
            IsCannonMoving = true;
            if (CannonX < 9f)
            {
                transform.Translate((CannonXccel * (Time.deltaTime * 2)), 0, 0);
            }

            else
            {
                CannonXccel = 0.2f;
            }

            if (CannonXccel < 8f)
            {
                CannonXccel += 0.01f;
            }

            else
            {
                // Holds the speed at the cap of 8 once the increments reach it.
                CannonXccel = 8f;
            }
        }
    }
    
    //Cooldown
    public System.Diagnostics.Stopwatch CannonCooldown = System.Diagnostics.Stopwatch.StartNew();
}
