using UnityEngine;

/// <summary>
/// Triggers a sfx
/// </summary>
public class PlayButtonSound : MonoBehaviour {
    /// <summary>
    /// the sound that is to be played
    /// </summary>
    public AudioClip buttonSound;
    /// <summary>
    /// the possible delay
    /// </summary>
    public ulong delay;
    /// <summary>
    /// Delay is passed on unchanged to the sound handler together with the loop flag.
    /// </summary>
    public bool loop;

    //Button pressing sound
    public void PlaySound() 
    {
        //playing the sound using audio source
        SoundHandler.instance.PlaySound(buttonSound, loop, delay);
    }
}
