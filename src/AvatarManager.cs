/*
 * Each time the network layer reports friends on the map loaded, while this object is enabled, it
 * picks the Facebook friend list when logged in, otherwise the network random friends. Each friend
 * then gets a FriendAvatar instance parented under this object.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class AvatarManager : MonoBehaviour
{

	public List<GameObject> avatars = new List<GameObject>();

    public void OnEnable()
    {
		NetworkManager.OnFriendsOnMapLoaded += checkFriendsList;
    }

    public void OnDisable()
    {
        NetworkManager.OnFriendsOnMapLoaded -= checkFriendsList;
    }

    void checkFriendsList()
    {
		List<FriendData> friends = null;
		if (FacebookManager.Instance != null && FB.IsLoggedIn)
        {
            friends = FacebookManager.Friends;
        }
        else
        {
			friends = NetworkManager.Instance.FriendsManager.RandomFriends;

        }

		for (int i = 0; i < friends.Count; i++)
		{
			createAvatar(friends[i]);
        }
    }

	void createAvatar(FriendData friendData)
	{
		GameObject avatar = friendData.Avatar;
		// An avatar is created only once per FriendData and cached on it, so later loads just
		// refresh its data.
		if (avatar == null)
        {
			avatar = Instantiate(Resources.Load("Prefabs/FriendAvatar")) as GameObject;
			avatars.Add(avatar);
			friendData.Avatar = avatar;
			avatar.transform.SetParent(transform);
        }
		avatar.GetComponent<FriendAvatar>().FriendData = friendData;
	}

}
