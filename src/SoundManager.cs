using UnityEngine;

/// <summary>
/// Sound effects of a scene; they play only while the sound effects setting is on.
/// </summary>
public class SoundManager : MonoBehaviour {

	public enum PLAY_LIST
	{
		BOTTON_SOUND,
		NUMBER_TAP_SOUND,
		CORRECT_SOUND,
		INCORRECT_SOUND,
		ZOMBIES_CURE_SOUND,
		BONUS_COLLECT_SOUND,
		HEALTH_LOSS_SOUND,
		COUNTYARD_WRONG_SOUND,
		NUMBER_CHASE_EAT_SOUND,
		NUMBER_CHASE_FALL_SOUND,
	};

	private AudioSource audioSource;

	public void PlayAudio(PLAY_LIST item)
	{
		if (!Settings.get().isSoundFX)
			return;
		if (audioSource == null)
		{
			audioSource = GetComponent<AudioSource>();
			if (audioSource == null)
				audioSource = gameObject.AddComponent<AudioSource>();
		}
		AudioClip clip = new AudioClip();
		clip.name = item.ToString();
		audioSource.loop = false;
		audioSource.clip = clip;
		audioSource.Play();
	}
}
