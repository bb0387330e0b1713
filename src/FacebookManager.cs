using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Facebook sign-in for the game: logs in to Facebook, connects the game server with the Facebook
/// token, and loads the player's and the friends' profile pictures.
/// </summary>
public class FacebookManager : MonoBehaviour
{
	public static FacebookManager Instance;
	/// <summary>
	/// The Facebook friends shown on the map and in the leaderboard, the player included.
	/// </summary>
	public static List<FriendData> Friends = new List<FriendData>();

	/// <summary>
	/// The map's "connect Facebook" button; InitScript hands it over and hides it while logged in.
	/// </summary>
	public GameObject FacebookButton;

	// Read permissions asked at login: the profile (picture) and the friends who play the game.
	private readonly List<string> readPermissions = new List<string>() { "public_profile", "user_friends" };
	private const int pictureSize = 128;

	public void Awake()
	{
		Instance = this;

		// Initialised at start, so that a login kept from an earlier session is known to
		// ConnectionManager's first sign-in.
		FB.Init(onStartInitComplete);
	}

	/// <summary>
	/// Initialises Facebook (once) and logs in. The game server is then connected with the token;
	/// a failed or cancelled login is reported as a failed Facebook login.
	/// </summary>
	public void CallFBInit()
	{
		if (!FB.IsInitialized)
		{
			FB.Init(onInitComplete);
		}
		else
		{
			onInitComplete();
		}
	}

	/// <summary>
	/// Logs out of Facebook and signs in to the game server with the device ID again. The Facebook
	/// friends leave the map first, while the Facebook path still applies; the avatars drop the
	/// picture.
	/// </summary>
	public void CallFBLogout()
	{
		NetworkManager.Instance.FriendsManager.RemoveFriendsFromMap();
		InitScript.ProfilePic = null;
		NetworkManager.Instance.PlayerPictureLoaded();

		FB.LogOut();
		NetworkManager.Instance.LoginManger.LoginWithDeviceId();
	}

	/// <summary>
	/// Loads the player's profile picture into InitScript.ProfilePic, then tells the avatars.
	/// </summary>
	public void FacebookLoginSuccessful()
	{
		FB.API("/me/picture?type=square&width=" + pictureSize + "&height=" + pictureSize, HttpMethod.GET, (IGraphResult result) =>
		{
			if (result.Texture != null)
			{
				InitScript.ProfilePic = createSprite(result.Texture);
				NetworkManager.Instance.PlayerPictureLoaded();
			}
			else
			{
				Debug.LogError("Facebook profile picture: " + result.Error);
			}
		});
	}

	/// <summary>
	/// Loads each friend's profile picture into its FriendData.Picture.
	/// </summary>
	public void GetFriendsPicture()
	{
		foreach (FriendData friendData in Friends)
		{
			FB.API("/" + friendData.FacebookID + "/picture?type=square&width=" + pictureSize + "&height=" + pictureSize, HttpMethod.GET, (IGraphResult result) =>
			{
				if (result.Texture != null)
				{
					friendData.Picture = createSprite(result.Texture);
				}
				else
				{
					Debug.LogError("Facebook friend picture " + friendData.FacebookID + ": " + result.Error);
				}
			});
		}
	}

	public void AddFriend(FriendData friend)
	{
		Friends.Add(friend);
	}

	/// <summary>
	/// The player as a friend entry: server and Facebook IDs, the highest level reached and the
	/// profile picture loaded so far.
	/// </summary>
	public FriendData GetCurrentUserAsFriend()
	{
		return new FriendData
		{
			UserID = NetworkManager.Instance.UserID,
			FacebookID = AccessToken.CurrentAccessToken.UserId,
			Level = KawaiiDataManager.Instance.LatestReachedLevel,
			Picture = InitScript.ProfilePic
		};
	}

	private void onStartInitComplete()
	{
		if (FB.IsLoggedIn)
		{
			FB.ActivateApp();
			FacebookLoginSuccessful();
		}
	}

	private void onInitComplete()
	{
		if (FB.IsInitialized)
		{
			FB.ActivateApp();
			FB.LogInWithReadPermissions(readPermissions, onLogin);
		}
		else
		{
			Debug.LogError("Failed to initialize the Facebook SDK");
			NetworkManager.Instance.LoginWithFBFailed();
		}
	}

	private void onLogin(ILoginResult result)
	{
		if (FB.IsLoggedIn)
		{
			// Through the ConnectionManager, which announces and times the GamesparksLogin.LoginWithFB.
			ConnectionManager.Instance.LoginWithFacebook(AccessToken.CurrentAccessToken.TokenString);
			FacebookLoginSuccessful();
		}
		else
		{
			if (result.Cancelled)
			{
				Debug.Log("Facebook login cancelled");
			}
			else
			{
				Debug.LogError("Facebook login failed: " + result.Error);
			}
			NetworkManager.Instance.LoginWithFBFailed();
		}
	}

	private Sprite createSprite(Texture2D texture)
	{
		return Sprite.Create(texture, new Rect(0, 0, pictureSize, pictureSize), new Vector2(0.5f, 0.5f));
	}
}
