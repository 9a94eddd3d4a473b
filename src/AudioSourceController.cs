/*
 * Keeps sound effects and music in step with the game's sound and music switches. Static
 * PlaySound2D plays one-shot clips through one shared source, made on first use and kept across
 * scene loads. FadeOutMusic stops every controller's music and holds it off for musicPauseTime
 * seconds. Each controller's Update restarts its music once that time has passed.
 */
using UnityEngine;

public class AudioSourceController : MonoBehaviour {

	public static float musicTimeOutTime = 0;
	public static float musicPauseTime = 5.0f;
	static AudioSource source2D;

	public bool isSourceEnabled = true;
	public AudioSource music;

	public static void PlaySound2D (AudioClip clip) {
		if (!GameController.instance.isSoundOn) {
			return;
		}
		if (source2D == null) {
			GameObject sourceObject = new GameObject("Sound2D");
			DontDestroyOnLoad(sourceObject);
			source2D = sourceObject.AddComponent<AudioSource>();
		}
		source2D.PlayOneShot(clip);
	}

	public static void FadeOutMusic () {
		foreach (AudioSourceController controller in FindObjectsOfType<AudioSourceController>()) {
			if (controller.music != null) {
				controller.music.Stop();
			}
		}
		musicTimeOutTime = Time.time + musicPauseTime;
	}

	void Update () {
		AudioSource source = GetComponent<AudioSource>();
		// The object's own AudioSource follows isSourceEnabled and the sound switch. It is skipped
		// when it is also the music source, because the music switch below drives that one.
		if (source != null && source != music) {
			bool play = isSourceEnabled && GameController.instance.isSoundOn;
			if (play && !source.isPlaying) {
				source.Play();
			} else if (!play && source.isPlaying) {
				source.Stop();
			}
		}
		if (music != null) {
			if (!GameController.instance.isMusicOn) {
				music.Stop();
			} else if (Time.time > musicTimeOutTime && !music.isPlaying) {
				music.Play();
			}
		}
	}
}
