/*
 * Picks the hull sprite from the player's published rotation: Middle while its quaternion z is
 * within ±0.15, Left below -0.15 and Right above 0.15.
 */
using UnityEngine;

public class PlayerHull : MonoBehaviour
{
    [SerializeField] Sprite Left = default;
    [SerializeField] Sprite Middle = default;
    [SerializeField] Sprite Right = default;



    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The three ranges don't overlap, so exactly one sprite is set each frame.
        if (PlayerController.playercontroller.PlayerRotation.z >= -0.15 && PlayerController.playercontroller.PlayerRotation.z <= 0.15)
        {
            GetComponent<SpriteRenderer>().sprite = Middle;
        }
        if (PlayerController.playercontroller.PlayerRotation.z < -0.15)
        {
            GetComponent<SpriteRenderer>().sprite = Left;
        }
        if (PlayerController.playercontroller.PlayerRotation.z > 0.15)
        {
            GetComponent<SpriteRenderer>().sprite = Right;
        }
    }
}
