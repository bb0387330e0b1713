using UnityEngine;

/// <summary>
/// Plays the sound effects. swish[0] is the popup-open sound and swish[1] the popup-close sound.
/// </summary>
public class SoundBase : MonoBehaviour
{
	public static SoundBase Instance;

	public AudioSource AudioSource;
	public AudioClip[] swish;
	public AudioClip click;
	public AudioClip cash;
	public AudioClip alert;
	public AudioClip timeOut;
	public AudioClip gameOver;

	public void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The stored "Sound" setting is 0 (off) or 1 (on), the same value the menu toggle writes.
	/// </summary>
	public void Start()
	{
		AudioSource.volume = PlayerPrefs.GetInt("Sound", 1);
	}
}
