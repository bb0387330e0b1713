using UnityEngine;

/// <summary>
/// User interface events for: Upper Menu: Settings
/// </summary>
public class GUIEventsSettings : MonoBehaviour {

	/// <summary>
	/// Reference to script: Menu circle (with buttons for: settings, facebook, account, logout).
	/// </summary>
	public GUIEventsMenuCircle MenuCircle;

	#region ACTION_EVENTS

	/// <summary>
	/// Opens the settings.
	/// </summary>
	public void OpenSettings()
	{
		// Acts as a toggle. The first tap activates the circle and runs its OnEnable; a second tap
		// closes it with the 0.25 s disappear.
		if(!this.MenuCircle.gameObject.activeSelf)
		{
			this.MenuCircle.gameObject.SetActive(true);
		} else
		{
			this.MenuCircle.CloseMenu();
		}
	}
	#endregion
}
