/// <summary>
/// The animation-event hooks every popup view offers: end of the open/close clip, the button sound
/// and the swish sound.
/// </summary>
public interface IAnimationManager
{
	void OnFinished();
	void PlaySoundButton();
	void SwishSound();
}
