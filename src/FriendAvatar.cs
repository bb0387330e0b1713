using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A friend's avatar on the map: shows the friend's picture on its Image child and stands at the
/// map marker of the friend's level ("Level" + number), when the map has one.
/// </summary>
public class FriendAvatar : MonoBehaviour
{
	private FriendData friendData;

	public FriendData FriendData
	{
		get { return friendData; }
		set
		{
			friendData = value;
			GetComponentInChildren<Image>().sprite = friendData.Picture;

			GameObject levelMarker = GameObject.Find("Level" + friendData.Level);
			if (levelMarker != null)
			{
				transform.position = levelMarker.transform.position;
			}
		}
	}
}
