/*
 * Serializable record pairing a game state and ad type with two integer settings.
 */
using UnityEngine;

[System.Serializable]
public class AdEvents
{
    public GameState GameEvent;
    public AdType AdType;
	public int EveryLevel;
	public int Calls;
}
