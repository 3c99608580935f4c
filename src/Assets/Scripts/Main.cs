/*
 * Holds the game-wide state that other scripts reach through the static main field: gravity, the
 * restart flag, marble counters, points, the cannon's Input direction and pin speed. On start it
 * applies the configured gravity and a normal time scale, and each frame it advances two float
 * stopwatches by the frame time.
 */
using UnityEngine;
using Random = System.Random;

public class Main : MonoBehaviour
{
    public GameObject Marble;
    public GameObject Cannon;
    public GameObject PinCountText;
    public GameObject Player;
    
    public static Main main;

    public float Gravity;
    public bool RESTART;

    public int DefaultMarblesCollected;
    public int GreenMarblesCollected;
    public int BlueMarblesCollected;
    public int RedMarblesCollected;
    public bool BlueIntroduced;
    public bool GreenIntroduced;
    public bool RedIntroduced;

    public float Stopwatch1;
    public float Stopwatch2;
    
    public int Points;
    public string Input;
    public float PinSpeed;
    
    

    // Start is called before the first frame update
    void Start()
    {
        RESTART = false;
        Physics2D.gravity = new Vector3(0, Gravity, 0);
        BlueIntroduced = false;
        GreenIntroduced = false;
        RedIntroduced = false;
        Time.timeScale = 1;
        main = this;
        // Starts Stopwatch1 half a second ahead of Stopwatch2.
        Stopwatch1 += 0.5f;
        PinSpeed = 8f;
    }

    // Update is called once per frame
    void Update()
    {
        Stopwatch1 += Time.deltaTime;
        Stopwatch2 += Time.deltaTime;
    }
}
