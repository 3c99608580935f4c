/*
 * Drives a scene light from the marble counters on Main.main. The light starts dark and white and
 * brightens a little every frame. It switches colour whenever one of the four collected-marble
 * counters rises past the count this script last saw, and each private counter only follows its
 * Main counter upward.
 */
using UnityEngine;

public class BackgroundLightScript : MonoBehaviour
{
    private int DefaultMarblesRedeemed;
    private int BlueMarblesRedeemed;
    private int GreenMarblesRedeemed;
    private int RedMarblesRedeemed;
    private float lightintensity;
    private float RandomFactor;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Light>().intensity = 0;
        GetComponent<Light>().color = Color.white;
        DefaultMarblesRedeemed = 0;
        BlueMarblesRedeemed = 0;
        GreenMarblesRedeemed = 0;
        RedMarblesRedeemed = 0;
        lightintensity = 0f;
        RandomFactor = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        // Adds one unit of intensity per 100 seconds of play, and this script sets no upper limit.
        GetComponent<Light>().intensity += Time.deltaTime / 100f;
        
        // When several counters rise in the same frame, the later checks overwrite the colour, so
        // red beats green, green beats blue and blue beats white.
        if (Main.main.DefaultMarblesCollected > DefaultMarblesRedeemed)
        {
            GetComponent<Light>().color = Color.white;
            // Adding the difference leaves the redeemed count equal to the collected count, e.g. 3
            // + (5 - 3) = 5, so a marble is seen only once.
            DefaultMarblesRedeemed += Main.main.DefaultMarblesCollected - DefaultMarblesRedeemed;
        }
        
        if (Main.main.BlueMarblesCollected > BlueMarblesRedeemed)
        {
            GetComponent<Light>().color = Color.blue;
            BlueMarblesRedeemed += Main.main.BlueMarblesCollected - BlueMarblesRedeemed;
        }

        if (Main.main.GreenMarblesCollected > GreenMarblesRedeemed)
        {
            GetComponent<Light>().color = Color.green;
            GreenMarblesRedeemed += Main.main.GreenMarblesCollected - GreenMarblesRedeemed;
        }

        if (Main.main.RedMarblesCollected > RedMarblesRedeemed)
        {
            GetComponent<Light>().color = Color.red;
            RedMarblesRedeemed += Main.main.RedMarblesCollected - RedMarblesRedeemed;
        }
    }
}
