/*
 * Thin wrapper around one AudioSource on its own GameObject, with setters that return this so
 * calls chain, as in Create().Set(...).SetPriority(...).
 */
using UnityEngine;

public class AudioObject : MonoBehaviour {

	public AudioSource source;
	
	public static AudioObject Create() {
		GameObject tempObject = new GameObject("AudioObject");
		AudioObject audio = tempObject.AddComponent<AudioObject>();
		audio.source = tempObject.AddComponent<AudioSource>();

		return audio;
	}

	public bool IsPlaying {
		get {
			return source.isPlaying;
		}
	}

	public float pitch {
		get {
			return source.pitch;
		}
		set {
			// Clamped to the range 0.5 to 3, but Set writes source.pitch directly and does not
			// apply this clamp.
			source.pitch = Mathf.Clamp(value, 0.5f, 3f);
		}
	}

	public float volume {
		get {
			return source.volume;
		}
		set {
			source.volume = value;
		}
	}

	public AudioObject Play() {

		// && binds before ||, so a non-looping source always restarts, while a looping source
		// starts only when it is not already playing.
		if(source.isPlaying == false && source.loop == true || source.loop == false){
				
			source.Play();

		}
		return this;
	}

	public AudioObject SetPriority(int priority) {
		// AudioSource priority runs from 0 (highest) to 255 (lowest).
		source.priority = Mathf.Clamp(priority, 0, 255);
		return this;
	}


	public AudioObject Play(AudioClip clip, bool loop, float volume, float pitch, bool playOnAwake) {
		Set(clip, loop, volume, pitch, playOnAwake);
		source.priority = 0;
		Play();
		return this;
	}

	public AudioObject Set(AudioClip clip, bool loop, float volume, float pitch, bool playOnAwake) {
		source.clip = clip;
		source.loop = loop;
		source.volume = volume;
		source.pitch = pitch;
		source.playOnAwake = playOnAwake;
		return this;
	}
	
	public AudioObject Stop() {
		source.Stop();
		return this;
	}
}
