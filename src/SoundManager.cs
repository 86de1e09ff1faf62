/*
 * Plays the game's sound effects for other scripts to call. One-shot clips play at this object's
 * position through AudioSource.PlayClipAtPoint, while the looping UFO sound uses its own
 * AudioSource, faded in and out by coroutines. The length getters let callers wait for a clip to
 * finish.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public AudioClip sound_alienMove;
	public AudioClip sound_alienDie;
	public AudioClip sound_alienShoot;
	public AudioClip sound_UFO;
	public AudioSource audioSource_UFO;
	public AudioClip sound_playerShoot;
	public AudioClip sound_explosion;
    public AudioClip sound_Menu;

    public void playAlienMove(){
		AudioSource.PlayClipAtPoint(sound_alienMove, transform.position);
	}

	public void playAlienDie(){
		AudioSource.PlayClipAtPoint(sound_alienDie, transform.position);
	}

	public void playAlienShoot(){
		AudioSource.PlayClipAtPoint(sound_alienShoot, transform.position);
	}

	public void playPlayerShoot(){
		AudioSource.PlayClipAtPoint(sound_playerShoot, transform.position);
	}

	public void playExplosion(){
		AudioSource.PlayClipAtPoint(sound_explosion, transform.position);
	}

	public void playUFO(){
		StartCoroutine (FadeIn (audioSource_UFO, 0.5f));
	}

	public void stopUFO(){
		StartCoroutine (FadeOut (audioSource_UFO, 0.5f));
	}

    public void stopUFOInstant()
    {
        audioSource_UFO.Stop();
    }

	public void destroyUFO(){
		audioSource_UFO.Stop ();
		playExplosion ();
	}

	/// <summary>
	/// Volume rises by volumeStep/FadeTime per second. With the 0.5 s that playUFO passes, it gains
	/// 0.4 per second and reaches full volume after about 2.5 s, not after FadeTime.
	/// </summary>
	public static System.Collections.IEnumerator FadeIn(AudioSource audioSource, float FadeTime)
	{
		float volumeStep = 0.2f;

		audioSource.volume = 0;
		audioSource.Play();

		while (audioSource.volume < 1.0f)
		{
			audioSource.volume += volumeStep * Time.deltaTime / FadeTime;

			yield return null;
		}

		audioSource.volume = 1f;
	}

	/// <summary>
	/// The step scales with the starting volume, so the fade lasts about FadeTime seconds at any
	/// start level. Afterwards the volume is restored so that the stopped source is not left
	/// silent.
	/// </summary>
	public static System.Collections.IEnumerator FadeOut(AudioSource audioSource, float FadeTime)
	{
		float startVolume = audioSource.volume;

		while (audioSource.volume > 0)
		{
			audioSource.volume -= startVolume * Time.deltaTime / FadeTime;

			yield return null;
		}

		audioSource.Stop();
		audioSource.volume = startVolume;
	}

    public void playMenu()
    {
        AudioSource.PlayClipAtPoint(sound_Menu, transform.position);
    }

    // Get Sound length
    public float menuSoundLength()
    {
        return sound_Menu.length;
    }

    public float explosionSoundLength()
    {
        return sound_explosion.length;
    }
}
