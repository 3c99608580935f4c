/*
 * Plays three songs in sequence as the score rises. The easy song fades in at start, reaching 100
 * points crossfades to the medium song, and reaching 500 crossfades to the hard song, each fade
 * running at VolumeChangeRate per second up to MaxVolume. Each stage is driven by a Triggered flag
 * that is cleared when its fade is done, while the TriggeredTriggered flags latch so that each
 * threshold starts its crossfade only once. All songs stop when the player's health falls below 1.
 */
using UnityEngine;

public class MusicManagerScript : MonoBehaviour
{
    public GameObject EasySong;
    public GameObject MediumSong;
    public GameObject HardSong;

    public bool EasyTriggered;
    public bool MediumTriggered;
    public bool MediumTriggeredTriggered;
    public bool HardTriggered;
    public bool HardTriggeredTriggered;
    [SerializeField] private float MaxVolume;
    [SerializeField] private float VolumeChangeRate;

    public float EasyVolume;
    public float MediumVolume;
    public float HardVolume;
    
    void Start()
    {
        EasyTriggered = true;
        MediumTriggered = false;
        MediumTriggeredTriggered = false;
        HardTriggered = false;

        EasySong.GetComponent<AudioSource>().volume = 0;
        MediumSong.GetComponent<AudioSource>().volume = 0;
        HardSong.GetComponent<AudioSource>().volume = 0;
    }

    void Update()
    {
        if (PlayerController.playercontroller.PlayerHealth < 1)
        {
            EasySong.GetComponent<AudioSource>().Stop();
            MediumSong.GetComponent<AudioSource>().Stop();
            HardSong.GetComponent<AudioSource>().Stop();
        }

        // Snapshots the volumes before this frame's fades change them.
        EasyVolume = EasySong.GetComponent<AudioSource>().volume;
        MediumVolume = MediumSong.GetComponent<AudioSource>().volume;
        HardVolume = HardSong.GetComponent<AudioSource>().volume;

        if (EasyTriggered == true)
        {
            if (EasySong.GetComponent<AudioSource>().isPlaying == false)
            {
                // Starts playback silent, so the first frame only starts the song and later frames
                // raise the volume.
                EasySong.GetComponent<AudioSource>().Play();
                EasySong.GetComponent<AudioSource>().volume = 0;
            }

            else if (EasySong.GetComponent<AudioSource>().volume < MaxVolume)
            {
                EasySong.GetComponent<AudioSource>().volume += VolumeChangeRate * Time.deltaTime;
            }

            else
            {
                // Sets the volume to exactly MaxVolume and ends the fade-in.
                EasySong.GetComponent<AudioSource>().volume = MaxVolume;
                EasyTriggered = false;
            }
        }

        if (Main.main.Points >= 100 && MediumTriggeredTriggered == false)
        {
            MediumTriggered = true;
            MediumTriggeredTriggered = true;
        }

        if (MediumTriggered == true)
        {
            EasySong.GetComponent<AudioSource>().volume -= VolumeChangeRate * Time.deltaTime;

            if (MediumSong.GetComponent<AudioSource>().isPlaying == false)
            {
                MediumSong.GetComponent<AudioSource>().Play();
            }

            MediumSong.GetComponent<AudioSource>().volume += VolumeChangeRate * Time.deltaTime;

            // AudioSource volume is clamped to the 0–1 range, so the fade-out settles at exactly 0
            // and this check can end the crossfade.
            if (EasySong.GetComponent<AudioSource>().volume == 0)
            {
                MediumTriggered = false;
            }

            // The crossfade also ends as soon as the medium song reaches MaxVolume, whichever
            // happens first; with MaxVolume 0.5 and a rate of 0.25 per second, both take 2 s.
            if (MediumSong.GetComponent<AudioSource>().isPlaying == true)
            {
                if (MediumSong.GetComponent<AudioSource>().volume >= MaxVolume)
                {
                    MediumTriggered = false;
                }
            }
        }

        if (Main.main.Points >= 500 && HardTriggeredTriggered == false)
        {
            HardTriggered = true;
            HardTriggeredTriggered = true;
        }

        if (HardTriggered == true)
        {
            // Runs the same crossfade one level up, fading the medium song out and the hard song
            // in.
            MediumSong.GetComponent<AudioSource>().volume -= VolumeChangeRate * Time.deltaTime;

            if (HardSong.GetComponent<AudioSource>().isPlaying == false)
            {
                HardSong.GetComponent<AudioSource>().Play();
            }

            HardSong.GetComponent<AudioSource>().volume += VolumeChangeRate * Time.deltaTime;

            if (MediumSong.GetComponent<AudioSource>().volume == 0)
            {
                HardTriggered = false;
            }

            if (HardSong.GetComponent<AudioSource>().isPlaying == true)
            {
                if (HardSong.GetComponent<AudioSource>().volume >= MaxVolume)
                {
                    HardTriggered = false;
                }
            }
        }
    }
}
