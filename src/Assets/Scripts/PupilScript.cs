/*
 * Keeps a private copy of each of Main's four marble collection counters and catches each copy up
 * whenever Main's count has grown. Each catch-up also draws a new RandomFactor between -1 and 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class PupilScript : MonoBehaviour
{
    private int DefaultMarblesRedeemed = 0;
    private int BlueMarblesRedeemed = 0;
    private int GreenMarblesRedeemed = 0;
    private int RedMarblesRedeemed = 0;

    float RandomFactor = 0;

    void Start()
    {
        DefaultMarblesRedeemed = 0;
        BlueMarblesRedeemed = 0;
        GreenMarblesRedeemed = 0;
        RedMarblesRedeemed = 0;

        RandomFactor = 0;

        GetComponent<Transform>().localScale = new Vector3(1f, 1f, 1f);
        GetComponent<SpriteRenderer>().color = Color.white;
    }

    void Update()
    {
        if (Main.main.DefaultMarblesCollected > DefaultMarblesRedeemed)
        {
            RandomFactor = UnityEngine.Random.Range(-1f, 1f);
            // Adding the difference makes the copy equal to Main's count, so several marbles
            // collected since the last frame are absorbed in one step. If Main's count ever drops
            // below the copy, nothing happens until it climbs past it again.
            DefaultMarblesRedeemed += Main.main.DefaultMarblesCollected - DefaultMarblesRedeemed;
        }
        if (Main.main.BlueMarblesCollected > BlueMarblesRedeemed)
        {
            RandomFactor = UnityEngine.Random.Range(-1f, 1f);
            BlueMarblesRedeemed += Main.main.BlueMarblesCollected - BlueMarblesRedeemed;
        }
        if (Main.main.GreenMarblesCollected > GreenMarblesRedeemed)
        {
            RandomFactor = UnityEngine.Random.Range(-1f, 1f);
            GreenMarblesRedeemed += Main.main.GreenMarblesCollected - GreenMarblesRedeemed;
        }
        if (Main.main.RedMarblesCollected > RedMarblesRedeemed)
        {
            RandomFactor = UnityEngine.Random.Range(-1f, 1f);
            RedMarblesRedeemed += Main.main.RedMarblesCollected - RedMarblesRedeemed;
        }
    }
}
