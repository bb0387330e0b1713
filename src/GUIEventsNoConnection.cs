using UnityEngine;
using System.Collections;

/// <summary>
/// No connection state GUI events (for additional UI and network related functions).
/// </summary>
public class GUIEventsNoConnection : MonoBehaviour {
	
	/// <summary>
	/// The reference to this script (singleton)
	/// </summary>
	public static GUIEventsNoConnection Instance;
	
	/// <summary>
	/// Reference to loading animation during reconnect.
	/// </summary>
	public ParticleSystem Particles;

	/// <summary>
	/// Reference to the info view object (for no conn info display).
	/// </summary>
	public GameObject InfoView;
	
	/// <summary>
    /// Flag indicating whether a reconnect is in progress.
    /// </summary>
	private bool isReconnecting = false;
	
	#region UNITY_MESSAGES
	
	/// <summary>
    /// Initializes the static singleton instance on awakening the GUI.
    /// </summary>
    public void Awake()
    {
        // The last instance to wake becomes the singleton.
        Instance = this;
    }

	/// <summary>
	/// Raises the disable event.
	/// </summary>
    public void OnDisable()
    {
        // Deactivating the object stops the running coroutine, so its cleanup would never run; the
        // flag and spinner are reset here instead.
        isReconnecting = false;		
		this.Particles.gameObject.SetActive(false);
    }
	
	#endregion	

	#region ACTION_EVENTS
	
	/// <summary>
	/// Opens the connection info.
	/// </summary>
	public void OpenConnectionInfo()
	{
		this.InfoView.GetComponent<AnimationManagerInfoView>().SetInfoText(MCLocalizeKeys.NoConnectionMessageText, InfoSpriteType.Confused);
		this.InfoView.SetActive(true);
	}
	
    /// <summary>
    /// Tries to reconnect to the server.
    /// </summary>
	public void TryToReconnect()
    {		
		// Prevents a second reconnect and a second wait coroutine while one is pending.
		if(!isReconnecting)
		{
			isReconnecting = true;
			this.Particles.gameObject.SetActive(true);
			GameSparks.Core.GS.Reconnect();
			StartCoroutine(waitForReconnect());	   
		}
    }
	#endregion
	
	#region NON_ACTION_EVENTS
	
	private IEnumerator  waitForReconnect()
	{
		// A fixed 10 s wait, after which the state is checked once, not polled.
		yield return new WaitForSeconds(10);
		
		// Shows the same info as OpenConnectionInfo, but only if still not authenticated.
		if(!ConnectionManager.Instance.IsAuthenticated)
		{		
			this.InfoView.GetComponent<AnimationManagerInfoView>().SetInfoText(MCLocalizeKeys.NoConnectionMessageText, InfoSpriteType.Confused);
			this.InfoView.SetActive(true);			
		}
		
		isReconnecting = false;		
		this.Particles.gameObject.SetActive(false);	 
	}
	#endregion
}
