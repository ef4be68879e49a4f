/*
 * Plays the pickup clip on channel1 and the thump clip on channel2, so the two sounds can overlap;
 * while isCrashed is true both calls do nothing, and Start clears it.
 */
using UnityEngine;

public class SoundEffects : MonoBehaviour
{

    public AudioClip pickupClip;
    public AudioClip thump;
    public AudioSource channel1;
    public AudioSource channel2;
    public AudioSource channel3;
    public bool isCrashed;

    public void playPickup()
    {
        if (isCrashed == false)
        {
            // Setting the clip and calling Play restarts the source, so a new pickup cuts off one
            // still playing on this channel.
            channel1.audio.clip = pickupClip;
            channel1.audio.Play();
        };
    }

    public void playThump()
    {
        if (isCrashed == false)
        {
            channel2.audio.clip = thump;
            channel2.audio.Play();
        };
    }

    // Use this for initialization
    void Start()
    {
        isCrashed = false;

    }
}
