/// <summary>
/// An avatar that shows a loaded profile picture.
/// </summary>
public interface IAvatarLoader
{
	void ShowPicture();
}
