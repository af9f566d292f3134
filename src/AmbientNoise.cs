using UnityEngine;

/// <summary>
/// makes various creaky noises around the ship
/// </summary>
public class AmbientNoise : MonoBehaviour {
    // contains sfx clip to be played
    public AudioClip[] clips;

    // parameters to determine noise playback randomly
    public float minTime;
    /// <summary>
    /// Seconds between sounds are drawn from minTime to maxTime, so maxTime should not be below
    /// minTime.
    /// </summary>
    public float maxTime;
    private float timeStamp;
    private float coolDown;

    // Use this for initialization
    void Start()
    {
        // initialize t0 random
        coolDown = Random.Range(minTime, maxTime);
        timeStamp = Time.time + coolDown;
    }

    // Update is called once per frame
    void Update()
    {
        // With an empty clip array no sound is scheduled or played, and the timer is left as is.
        if (clips.Length > 0 && Time.time > timeStamp)
        {
            // select random sfx
            int snd = Random.Range(0, clips.Length);
            // select random angle 
            float angle = Random.Range(0, 360);
            // select random radius
            float radius = Random.Range(0.5f, 5f);
            // calculate pos of sfx using both angle and radius
            Vector3 pos = (Quaternion.Euler(0f, angle, 0f) * Vector3.forward * radius) + transform.position;

            // play sfx at position with volume = 0.3
            SoundHandler.instance.PlaySoundAtPosition(clips[snd], pos, 0.3f);

            // reset timer
            coolDown = Random.Range(minTime, maxTime);
            // The next sound is timed from now, so a long frame does not fire several sounds in a
            // row.
            timeStamp = Time.time + coolDown;
        }
    }
}
