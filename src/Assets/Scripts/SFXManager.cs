/*
 * Watches the four marble counters on Main.main and keeps a private copy of each in step. It draws
 * a new RandomFactor between -1 and 1 whenever the blue, green or red count rises.
 */
using UnityEngine;

public class SFXManager : MonoBehaviour
{
    public AudioClip HurtSFX;
    public AudioClip BadCollectSFX;
    public AudioClip BoopSFX;

    private int DefaultMarblesRedeemed;
    private int BlueMarblesRedeemed;
    private int GreenMarblesRedeemed;
    private int RedMarblesRedeemed;
    private float RandomFactor;
    // Start is called before the first frame update
    void Start()
    {
        DefaultMarblesRedeemed = 0;
        BlueMarblesRedeemed = 0;
        GreenMarblesRedeemed = 0;
        RedMarblesRedeemed = 0;
        RandomFactor = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (Main.main.DefaultMarblesCollected > DefaultMarblesRedeemed)
        {
            // Plain marbles only update the count and leave RandomFactor unchanged.
            DefaultMarblesRedeemed += Main.main.DefaultMarblesCollected - DefaultMarblesRedeemed;
        }
        
        if (Main.main.BlueMarblesCollected > BlueMarblesRedeemed)
        {
            // The float overload includes both ends, so the result can be exactly -1 or 1.
            RandomFactor = Random.Range(-1f, 1f);
            BlueMarblesRedeemed += Main.main.BlueMarblesCollected - BlueMarblesRedeemed;
        }

        if (Main.main.GreenMarblesCollected > GreenMarblesRedeemed)
        {
            RandomFactor = Random.Range(-1f, 1f);
            GreenMarblesRedeemed += Main.main.GreenMarblesCollected - GreenMarblesRedeemed;
        }

        if (Main.main.RedMarblesCollected > RedMarblesRedeemed)
        {
            RandomFactor = Random.Range(-1f, 1f);
            // Adding the difference sets the copy equal to Main's count, so several marbles
            // collected in one frame give a single draw.
            RedMarblesRedeemed += Main.main.RedMarblesCollected - RedMarblesRedeemed;
        }
    }
}
