/*
 * Flashes this object's sprite red for 0.4 seconds whenever Damaged is raised, which MarbleScript
 * does when a red-family marble hurts the player. The static script field gives that code its
 * handle to the most recently started instance.
 */
using UnityEngine;

public class EyeScript : MonoBehaviour
{
    // Script Assignment
    public static EyeScript script;

    // Damage indicator
    public bool Damaged;
    public float DamagedTime;
    public bool DamageTriggered;

    // Start is called before the first frame update
    void Start()
    {
        script = this;

        DamagedTime = 0f;
        DamageTriggered = false;
        Damaged = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Main.main.RESTART == true)
        {
            Damaged = false;
        }

        if (Damaged == true)
        {
            // DamageTriggered makes the recolour happen once per flash rather than every frame.
            if (DamageTriggered == false)
            {
                this.GetComponent<SpriteRenderer>().color = Color.red;
                DamageTriggered = true;
            }
            DamagedTime += Time.deltaTime;
            if (DamagedTime >= 0.4f)
            {
                this.GetComponent<SpriteRenderer>().color = Color.white;
                DamagedTime = 0f;
                Damaged = false;
                DamageTriggered = false;
            }
        }
    }
}
