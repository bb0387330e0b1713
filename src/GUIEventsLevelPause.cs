using UnityEngine;

/// <summary>
/// User interface events for: Level pause
/// </summary>
public class GUIEventsLevelPause : MonoBehaviour {

	/// <summary>
	/// User interface object: Level pause
	/// </summary>
	public GameObject MenuPause;

	/// <summary>
	/// Activates UI: Level pause
	/// </summary>
	public void  Pause() {
		
		// Only activates the pause menu; this method itself stops no game time.
		this.MenuPause.SetActive(true);
	}
	
}
