/*
 * Plays clips either as one-shots at a world position or through the main camera's AudioSource,
 * which PlaySound finds once and then reuses.
 */
using UnityEngine;

public class SoundHandler : Singleton<SoundHandler>
{
	private AudioSource mainSource;

	public void PlaySoundAtPosition(AudioClip clip, Vector3 position, float volume = 1f)
	{
		AudioSource.PlayClipAtPoint (clip, position, volume);
	}

	public void PlaySound(AudioClip clip, bool loop= false, ulong delay = 0)
	{
		if (mainSource == null) {
			mainSource = Camera.main.gameObject.GetComponent (typeof(AudioSource)) as AudioSource;

			if (mainSource == null) {
				Debug.Log ("NO MAIN AUDIOSOURCE ON CAMERA");
				return;
			}
		}

		mainSource.clip = clip;
		mainSource.loop = loop;

		// Play restarts the single shared source, so each PlaySound call cuts off the previous
		// clip.
		mainSource.Play (delay);
	}
}
