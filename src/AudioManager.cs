/*
 * Singleton that owns the game's audio: one looping background music AudioObject and one
 * AudioObject per SFXType, all parented to this transform. Awake builds these objects from the
 * clips in ingameBgm and sfxList, indexed by each enum value's integer. Reset fills those clip
 * fields in the editor by loading files named after each enum value. Mute and Play change the
 * volume on the existing sources instead of creating new ones, and fadeBGM eases the music volume
 * toward a target through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour {

	static AudioManager m_instance = null;
	
	public static AudioManager Instance {
		get {
			return m_instance;
		}
	}
		
	/// <summary>
	/// Each value indexes both sfxList and sfxObjectList, and its name is also the file name Reset
	/// looks for. EndOfIndex serves as the count, so new sounds must be added before it.
	/// </summary>
	public enum SFXType {
		Soil = 0,
		Rock,
		Wood,
		DestroySoil,
		DestroyRock,
		DestroyWood,
		ActiveFever,
		TouchFever,
		TouchCoin,
		TouchCoinMulti,
		TouchCrystal,
		TouchCrystalMulti,
		ButtonClick,
		UpgradeOpenButton,
		BuildOpenButton,
		StartDig,
		
		TouchMonster,
		DestroyMonster,
		TouchWeb,
		DestroyWeb,
		ActiveUpgrade,
		SpecialEquip,
		
		StageUnlock,
		
		TouchBox,
		BoxDestroy,
		NotEnughEnergy,
		BuildHouse,
		BuildComplete,
		
		EndOfIndex,
	}
	
	#region AudioClips
	public AudioClip ingameBgm = null;
	public AudioClip endingBgm = null;
	#endregion
	#region AudioObjects
	public AudioObject ingameBgmObject = null;
	public AudioClip[] sfxList = null;
	public AudioObject[] sfxObjectList = null;
	#endregion
	
	void Awake() {
		m_instance = this;
		
		// A Music value of 0 means on (volume 0.7) and 1 means off (volume 0). Any other stored
		// value leaves ingameBgmObject as it was.
		if(PlayerPrefs.GetInt("Music", 0) == 0)
		{
			ingameBgmObject = AudioObject.Create().Set(ingameBgm, true, 0.7f, 0f, true).SetPriority(100);
			ingameBgmObject.gameObject.transform.parent = transform;
		}
		else if(PlayerPrefs.GetInt("Music", 0) == 1)
		{
			ingameBgmObject = AudioObject.Create().Set(ingameBgm, true, 0f, 0f, true).SetPriority(100);
			ingameBgmObject.gameObject.transform.parent = transform;
		}

		// Sized to the enum count, so sfxList must hold at least that many entries or the loop
		// below reads past its end.
		sfxObjectList = new AudioObject[(int)SFXType.EndOfIndex];

		for(int i=0; i<(int)SFXType.EndOfIndex; i++) {
			if(sfxList[i] != null) {
				sfxObjectList[i] = AudioObject.Create().Set(sfxList[i], false, 1f, 1f, false).SetPriority(0);
				sfxObjectList[i].gameObject.transform.parent = transform;
			} else {
				// A missing clip leaves its slot null, and PlaySFX and StopSFX skip null slots, so
				// that sound simply stays silent.
				Debug.LogError("★Calnotix Error★ :: " + (SFXType)i + " Not Found!");
			}
		}
	}
	
	void Reset() {
		// Tries .ogg, then .mp3, then .wav, and keeps the first file that loads.
		ingameBgm = Resources.LoadAssetAtPath("Assets/Sound/InGame_BGM.ogg", typeof(AudioClip)) as AudioClip;
		if(ingameBgm == null) {
			ingameBgm = Resources.LoadAssetAtPath("Assets/Sound/InGame_BGM.mp3", typeof(AudioClip)) as AudioClip;
		}
			
		if(ingameBgm == null) {
			ingameBgm = Resources.LoadAssetAtPath("Assets/Sound/InGame_BGM.wav", typeof(AudioClip)) as AudioClip;
		}


		sfxList = new AudioClip[(int)SFXType.EndOfIndex];
		for(int i=0; i<(int)SFXType.EndOfIndex; i++) {
			
			// The path is built from the enum name, e.g. Assets/Sound/TouchCoin.ogg for
			// SFXType.TouchCoin, with the same extension fallback.
			sfxList[i] = Resources.LoadAssetAtPath("Assets/Sound/" + (SFXType)i + ".ogg", typeof(AudioClip)) as AudioClip;

			if(sfxList[i] == null) {
				sfxList[i] = Resources.LoadAssetAtPath("Assets/Sound/" + (SFXType)i + ".mp3", typeof(AudioClip)) as AudioClip;
			}

			if(sfxList[i] == null) {
				sfxList[i] = Resources.LoadAssetAtPath("Assets/Sound/" + (SFXType)i + ".wav", typeof(AudioClip)) as AudioClip;
			}

		}

	}

	public void Stop()
	{
		ingameBgmObject.Stop();
	}
		
	/// <summary>
	/// Music is switched by setting volume 0.7 or 0 on the same looping object. Sound effects are
	/// muted with volume 0 and also get pitch 1.5.
	/// </summary>
	public void Mute(bool isMusic, bool isOn) {
		if(isMusic) {
			if(isOn == true)
			{
				ingameBgmObject.Set(ingameBgm, true, 0.7f, 1f, false).SetPriority(0);
			}
			else
			{
				ingameBgmObject.Set(ingameBgm, true, 0f, 1f, false).SetPriority(0);
			}
		} else {
			for(int i=0; i<(int)SFXType.EndOfIndex; i++) {
				if(sfxObjectList[i] != null) {
					sfxObjectList[i].Set(sfxList[i], false, 0f, 1.5f, false).SetPriority(0);
				}
			}
		}

	}
	
	/// <summary>
	/// For sound effects this only restores volume 0.7 and pitch 1, and nothing sounds until
	/// PlaySFX is called. For music it calls Play, which AudioObject skips while a looping source
	/// is already playing.
	/// </summary>
	public void Play(bool isMusic) {
		if(isMusic) {
			ingameBgmObject.Play();
		} else {
			for(int i=0; i<(int)SFXType.EndOfIndex; i++) {
				if(sfxObjectList[i] != null) {
					sfxObjectList[i].Set(sfxList[i], false, 0.7f, 1f, false).SetPriority(0);
				}
			}
		}
	}

	public void StopSFX(SFXType type) {
		int index = (int)type;
		if(sfxObjectList[index] != null) {
			sfxObjectList[index].Stop();
		}
	}
		
	/// <summary>
	/// When force is false, a sound that is already playing is left alone instead of being
	/// restarted.
	/// </summary>
	public void PlaySFX(SFXType type, bool force = true) {
		int index = (int)type;
		if(sfxObjectList[index] != null) {
			if(!force && sfxObjectList[index].IsPlaying)
			{
				return;
			}

			sfxObjectList[index].Play();
		}
	}

	public void fadeBGM(float targetVolume)
	{
		// Stops any running fade first so that only one coroutine writes the volume. When Music is
		// 1 (off), no fade starts and the music stays silent.
		StopCoroutine ("changeBGM");

		if(PlayerPrefs.GetInt("Music", 0) == 1)
		{
			return;
		}

		StartCoroutine("changeBGM", targetVolume);
	}

	IEnumerator changeBGM(float targetVolume)
	{
		float _volume = ingameBgmObject.volume;
		AudioClip curClip = ingameBgmObject.source.clip;
		while(true)
		{
			// Each frame the volume moves by a fraction of the remaining gap, so it slows down
			// near the target. For example, at 60 fps the step is 1.5/60 = 0.025, and going from
			// 0.7 toward 0 takes about 77 frames to get within 0.1.
			_volume = Mathf.Lerp(_volume, targetVolume, Time.deltaTime * 1.5f);
			// Within 0.1 of the target it snaps to the target and stops, because Lerp alone only
			// keeps approaching it.
			if(Mathf.Abs(_volume - targetVolume) <= 0.1f)
			{
				_volume = targetVolume;
				ingameBgmObject.Set(curClip, true, _volume, 1f, false).SetPriority(0);
				yield break;
			}
			ingameBgmObject.Set(curClip, true, _volume, 1f, false).SetPriority(0);
			yield return null;
		}
	}
}
