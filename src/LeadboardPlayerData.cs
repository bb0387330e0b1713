using UnityEngine;

/// <summary>
/// One leaderboard row; friendData is set when the player is also a known friend.
/// </summary>
public class LeadboardPlayerData
{
	public string Name;
	public string userID;
	public int position;
	public int score;
	public Sprite picture;
	public FriendData friendData;
}
