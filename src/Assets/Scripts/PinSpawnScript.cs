/*
 * Fills three lanes of pins at start, then keeps each lane fed. Every frame all three lane timers
 * advance. Whenever one reaches 10 / PinSpeed seconds, a pin appears at that lane's entry edge and
 * the timer resets. Pins travel PinSpeed / 10 units per second, so new pins arrive one unit apart.
 */
using UnityEngine;

public class PinSpawnScript : MonoBehaviour
{
    // Red/Default Pins

    // First Grid Spawn System
    int PinNumber = 0;
    /// <summary>
    /// Starting at 99 makes every lane spawn on the first frame.
    /// </summary>
    float PinSpawner1Timer = 99;
    float PinSpawner2Timer = 99;
    float PinSpawner3Timer = 99;
    // Waiting for pin to exit grid
    float PinWaitThreshold;

    [SerializeField] GameObject PinPrefab = default;
    public static PinSpawnScript script;
    public Sprite DefaultPin;
    public Sprite BluePin;
    public Sprite GreenPin;
    public Sprite RedPin;
    // Start is called before the first frame update
    void Start()
    {
        script = this;


        // Default Pins
        for (int i = 0; i < 68; i++)
        {
            if (i < 22)
            {
                Instantiate(PinPrefab, new Vector2(i - 10, 2), Quaternion.identity);
            }
            else if (i < 43)
            {
                Instantiate(PinPrefab, new Vector2(i - 22 - 9.5f, 1), Quaternion.identity);
            }
            else
            {
                Instantiate(PinPrefab, new Vector2(i - 43 - 11f, 0), Quaternion.identity);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        PinSpawner1Timer += Time.deltaTime;
        PinSpawner2Timer += Time.deltaTime;
        PinSpawner3Timer += Time.deltaTime;
        PinWaitThreshold = 10f / Main.main.PinSpeed;

        // Update Pin Spawn Timer
        if (PinSpawner1Timer >= PinWaitThreshold)
        {
            Instantiate(PinPrefab, new Vector2(-11, 2), Quaternion.identity);
            PinSpawner1Timer = 0;
        }

        if (PinSpawner2Timer >= PinWaitThreshold)
        {
            Instantiate(PinPrefab, new Vector2(11.5f, 1), Quaternion.identity);
            PinSpawner2Timer = 0;
        }

        if (PinSpawner3Timer >= PinWaitThreshold)
        {
            Instantiate(PinPrefab, new Vector2(-11, 0), Quaternion.identity);
            PinSpawner3Timer = 0;
        }


    }
}
