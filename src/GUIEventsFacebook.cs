/*
 * When already logged in to Facebook, the button logs out; otherwise it shows a loading screen and
 * starts Facebook init. Both actions need an authenticated connection, or else the no-connection
 * popup opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIEventsFacebook : MonoBehaviour
{
    public Image ActionButton;

    public void FacebookLogin()
    {
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            if (NetworkManager.Instance != null && ConnectionManager.Instance.IsAuthenticated)
            {
                FacebookManager.Instance.CallFBLogout();
            }
            else
            {
                GUIEventsNoConnection.Instance.OpenConnectionInfo();
            }
        }
        else
        {
            if (NetworkManager.Instance != null && ConnectionManager.Instance.IsAuthenticated)                
            {
                InitScript.Instance.ShowLoadingScreen();
                FacebookManager.Instance.CallFBInit();
            }
            else
            {
                GUIEventsNoConnection.Instance.OpenConnectionInfo();
            }
        }
    }
}
