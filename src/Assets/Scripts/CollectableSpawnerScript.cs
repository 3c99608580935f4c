/*
 * Spawns the power-up collectables and runs the timers for their effects. Once the player has
 * lived past 60 seconds, one collectable is spawned as an introduction. After that, while no
 * effect is active, it rolls about once a second for a spawn whose odds grow with time and points
 * since the last one, and it forces a spawn after 60 seconds. Each effect flag is set by a
 * CollectableScript and counted down here, and zero gravity also rewrites Physics2D.gravity while
 * it lasts.
 */
using UnityEngine;

public class CollectableSpawnerScript : MonoBehaviour
{
    [SerializeField] private GameObject CollectablePrefab;
    
    public static CollectableSpawnerScript collectablespawnerscript;
    public float SpawnChance;
    public bool isGroundValueActive;
    public float GroundValueTimer;
    public bool isZeroGravityActive;
    public float ZeroGravityTimer;
    public bool isPacManActive;
    public float PacManTimer;
    public float TimeSinceLastCollectableSpawned;
    public float TimeSinceSpawnChance;
    public int PointsSinceLastCollectableSpawned;
    public int PointsRedeemed;
    public bool PlayerIntroducedToCollectable;
    // Start is called before the first frame update
    void Start()
    {
        collectablespawnerscript = this;
        SpawnChance = 0;
        isGroundValueActive = false;
        GroundValueTimer = 0;
        isZeroGravityActive = false;
        ZeroGravityTimer = 0;
        isPacManActive = false;
        PacManTimer = 0f;
        TimeSinceLastCollectableSpawned = 0f;
        TimeSinceSpawnChance = 0f;
        PointsSinceLastCollectableSpawned = 0;
        PointsRedeemed = 0;
        PlayerIntroducedToCollectable = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (PointsRedeemed < Main.main.Points)
        {
            // Points earned since the last spawn, measured against PointsRedeemed, which holds the
            // points already used up by earlier spawns.
            PointsSinceLastCollectableSpawned = Main.main.Points - PointsRedeemed;
        }
        
        if (PlayerController.playercontroller.TimeAlive > 60 && PlayerIntroducedToCollectable == false)
        {
            SpawnCollectable();
            PlayerIntroducedToCollectable = true;
        }

        // Timing and rolls pause while any effect runs, so a new collectable never spawns during
        // an effect.
        if (PlayerController.playercontroller.TimeAlive > 45 && PlayerIntroducedToCollectable == true && collectablespawnerscript.isGroundValueActive == false && collectablespawnerscript.isZeroGravityActive == false && collectablespawnerscript.isPacManActive == false)
        {
            TimeSinceLastCollectableSpawned += Time.deltaTime;
            
            // No roll happens in the first 5 seconds after a spawn.
            if (TimeSinceLastCollectableSpawned > 5f)
            {
                // Spaces the rolls about one second apart once the 5 s wait is over.
                TimeSinceSpawnChance += Time.deltaTime;

                if (TimeSinceSpawnChance > 1f)
                {
                    if (TimeSinceLastCollectableSpawned > 60f)
                    {
                        SpawnCollectable();
                    }
                    
                    else 
                    {
                        // The chance of a spawn is SpawnChance / (2000 + SpawnChance): 20 s and 30
                        // points give 50, which is about 2.4% per roll.
                        SpawnChance = (int)System.Math.Ceiling(TimeSinceLastCollectableSpawned + PointsSinceLastCollectableSpawned);
                        
                        if (Random.Range(0f, 2000f + SpawnChance) > 2000f)
                        {
                            SpawnCollectable();
                        }

                        TimeSinceSpawnChance = 0f;
                    }
                }
            }
        }

        if (isGroundValueActive == true)
        {
            GroundValueTimer -= Time.deltaTime;
            
            if (GroundValueTimer <= 0f)
            {
                isGroundValueActive = false;
            }
        }

        if (isZeroGravityActive == true)
        {
            ZeroGravityTimer -= Time.deltaTime;
            
            if (ZeroGravityTimer <= 0f)
            {
                // Restores the base gravity from Main.main when the effect ends.
                Physics2D.gravity = new Vector3(0, Main.main.Gravity, 0);
                isZeroGravityActive = false;
            }

            else
            {
                // Reapplies a tenth of the base gravity every frame while the effect lasts, e.g.
                // -10 becomes -1.
                Physics2D.gravity = new Vector3(0, Main.main.Gravity / 10, 0);
            }
        }

        if (isPacManActive == true)
        {
            PacManTimer -= Time.deltaTime;
            
            if (PacManTimer <= 0f)
            {
                isPacManActive = false;
            }
        }
    }

    /// <summary>
    /// Resets the timer and the odds and moves the counted points into PointsRedeemed so they stop
    /// raising the odds. It then places the new collectable at x = -11, where it starts its
    /// rightward drift.
    /// </summary>
    private void SpawnCollectable()
    {
        SpawnChance = 0;
        TimeSinceLastCollectableSpawned = 0f;
        PointsRedeemed += PointsSinceLastCollectableSpawned;
        PointsSinceLastCollectableSpawned = 0;
        Instantiate(CollectablePrefab, new Vector2(-11, -1), Quaternion.identity);
    }
}
