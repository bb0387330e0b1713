using UnityEngine;

/// <summary>
/// A Facebook friend or random player shown on the map and in the leaderboard. Avatar is the map
/// object made for it, Picture its profile picture once loaded.
/// </summary>
public class FriendData
{
	public GameObject Avatar { get; set; }
	public string UserID { get; set; }
	public string FacebookID { get; set; }
	public int Level { get; set; }
	public int RandomSpriteIndex { get; set; }
	public Sprite Picture { get; set; }
}
