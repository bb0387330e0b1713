using UnityEngine;

/// <summary>
/// Plays the background music.
/// </summary>
public class MusicBase : MonoBehaviour
{
	public static MusicBase Instance;

	public AudioSource AudioSource;

	public void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The stored "Music" setting is 0 (off) or 1 (on), the same value the menu toggle writes.
	/// </summary>
	public void Start()
	{
		AudioSource.volume = PlayerPrefs.GetInt("Music", 1);
	}
}
