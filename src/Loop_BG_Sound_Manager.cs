using UnityEngine;

/// <summary>
/// Background music: one looping track at a time, playing only while the music setting is on. The
/// title screen creates the single instance, named LoopBGSoundManager; it survives scene loads so
/// the music goes on and later scenes find it by that name.
/// </summary>
public class Loop_BG_Sound_Manager : MonoBehaviour {

	public enum PLAY_LIST
	{
		BG_SOUND,
		BG_IN_GAME_SOUND,
		BG_WIN_SOUND,
		BG_LOOSE_SOUND,
		COMPARE_BG,
		COUNTYARD_BG,
		NUMBER_CHASE_BG,
	};

	/// <summary>
	/// The track started last; null until one has played.
	/// </summary>
	public PLAY_LIST? currentItem = null;

	private AudioSource audioSource;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		audioSource = GetComponent<AudioSource>();
		if (audioSource == null)
			audioSource = gameObject.AddComponent<AudioSource>();
	}

	public void PlayAudio(PLAY_LIST item)
	{
		if (!Settings.get().isMusicOn)
			return;
		// The track already playing goes on without starting over, as when each menu scene asks
		// for BG_SOUND.
		if (currentItem == item && audioSource.isPlaying)
			return;
		AudioClip clip = new AudioClip();
		clip.name = item.ToString();
		audioSource.loop = true;
		audioSource.clip = clip;
		audioSource.Play();
		currentItem = item;
	}

	public void StopAudio()
	{
		audioSource.Stop();
	}
}
