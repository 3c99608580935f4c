/*
 * Plays RimShotSFX at volume 0.05 from this object's AudioSource whenever an instantiated marble
 * starts touching it.
 */
using UnityEngine;

public class RimScript : MonoBehaviour
{
    public AudioClip RimShotSFX;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.name == "Marble(Clone)")
        {
            gameObject.GetComponent<AudioSource>().clip = RimShotSFX;
            gameObject.GetComponent<AudioSource>().volume = 0.05f;
            gameObject.GetComponent<AudioSource>().Play();
        }
    }
}
