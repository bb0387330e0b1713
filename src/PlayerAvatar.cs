using UnityEngine;
using UnityEngine.UI;


public class PlayerAvatar : MonoBehaviour, IAvatarLoader
{
    public Image image;

    public void Start()
    {
        image.enabled = false;
    }

    public void OnEnable()
    {
        NetworkManager.OnPlayerPictureLoaded += ShowPicture;
    }

    public void OnDisable()
    {
        NetworkManager.OnPlayerPictureLoaded -= ShowPicture;
    }

    public void ShowPicture()
    {
        // The image shows only while a profile sprite with a texture exists, so no blank picture
        // shows.
        if (InitScript.ProfilePic != null && InitScript.ProfilePic.texture != null)
        {
            image.sprite = InitScript.ProfilePic;
            image.enabled = true;
        }
        else
        {
            image.enabled = false;
        }
    }
}
