using UnityEngine;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using GameSparks.Runtime;
using U3D.Threading;
using U3D.Threading.Tasks;

/// <summary>
/// Branch deep link handling (session, identity and referral links).
/// </summary>
public class WeldavexBranchIO : MonoBehaviour
{
    //  Set to true on session init to figure out is was a first time launch or not
    private bool loggedIn = false;

    /// <summary>
    /// Singleton Instance
    /// </summary>
    public static WeldavexBranchIO Instance;

    /// <summary>
    /// Reference to notification view.
    /// </summary>
    public GUIEventsNotifications NotificationsView;

    private static Action pi;

	public void Start()
    {
        // Instance is assigned in Start, not Awake, so it is null for any code that runs earlier.
        Instance = this;

        this.InitSession();
		
		if(UnityEngine.Application.isEditor)
		{            
			// In the editor the promo is enabled on every start, with no link involved.
			handleVelroZaPromo();
		}            
	}

	public void OnApplicationQuit()
	{
		// Branch.logout clears the identity; InitSession sets it again on the next start.
		Branch.logout();
	}

	//  NOTE:  The method to init/start the Branch session has changed to `Branch.initSession()`.
	//  Please see https://github.com/BranchMetrics/unity-plugin/releases/tag/4.0.7 for more information
	//  and https://github.com/BranchMetrics/unity-plugin/blob/master/Installation.md#42-edit-your-game-object
	//  for more details.
	public void InitSession()
	{
		Branch.initSession(callbackWithBranchUniversalObject);
        
        // Identity is set right after the session starts, and only if the user is already
        // authenticated at that moment.
        this.SetIdentity();
	}

    public void SetIdentity()
    {
        // The null checks let this run before the network singletons exist. Without authentication
        // or a user ID, no identity is set.
        if (ConnectionManager.Instance != null && ConnectionManager.Instance.IsAuthenticated && NetworkManager.Instance != null)
        {
            if(!string.IsNullOrEmpty(NetworkManager.Instance.UserID))
            {
                UnityEngine.Debug.LogWarning("BranchIO: Setting identity");
                Branch.setIdentity(NetworkManager.Instance.UserID);
            } else
            {
                UnityEngine.Debug.LogError("BranchIO: UserID empty!");
            }
            
        }
    }

	// Callback with parameters BranchUniversalObject, BranchLinkProperties and error (if there is one)
	private void callbackWithBranchUniversalObject (BranchUniversalObject buo, BranchLinkProperties linkProps, string error) {
		if (error == null) {
			// Links without control parameters are ignored, and so is metadata without a LinkType
			// key.
			if (linkProps.controlParams.Count > 0) {

				Dictionary<string, string> metadata = buo.metadata.GetCustomMetadata();
				if(metadata.ContainsKey("LinkType"))
				{
					string linkType = metadata["LinkType"];
						
					// handle Ask-for-life/assist referred user
					if (linkType == "AskForLife")
					{
						// LinkType values are matched as exact, case-sensitive strings.
						this.handleAskForLife(metadata);
					}

                    // handle weldavex promo
                    if (linkType == "velroZaPromo")
                    {
                        this.handleVelroZaPromo();
                    }
                }

			}
		}
		else
		{
            UnityEngine.Debug.LogError("Error : " + error);
            // Any session error logs out and schedules a retry 5 s later. Each new failure
            // schedules another retry, with no limit.
            this.handleNoConnection();
		}
	}

	/// <summary>
	/// Handles the ask for a life referral link.
	/// </summary>
	/// <param name="metadata">Metadata.</param>
	private void handleAskForLife(Dictionary<string, string> metadata)
	{
		string referrerName = string.Empty;
		string referrerID = string.Empty;
		string requestID = string.Empty;

		// A missing ReferrerId stays an empty string.
		if (metadata.ContainsKey("ReferrerId"))
		{
			referrerID = metadata["ReferrerId"];			
		}


		// Only send ask for life message's to other users then you
		if (referrerID != NetworkManager.Instance.LoginManger.UserID)
		{
			if (metadata.ContainsKey("ReferrerName"))
			{
				referrerName = metadata["ReferrerName"];
			} else
			{
				referrerName = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericAnonymous);
			}

			if (metadata.ContainsKey("RequestId"))
			{
				requestID = metadata["RequestId"];
			}

			// The local user is recorded as the referred party, with Status 0.
			AskForLifeMessages referralLink = new AskForLifeMessages
			{
				Type = KawaiiMessageType.MessageAskForLifeReferred,
				ReferrerName = referrerName,
				ReferrerID = referrerID,
				ReferredName = PlayerPrefs.GetString("UserName", "NotSet"),
				ReferredID = NetworkManager.Instance.LoginManger.UserID,
				RequestID = requestID,
				Status = 0
			};

			// Add to the to-server-queue (before sign-in the ids are unknown: it is sent once signed in)
			if(KawaiiDataManager.Instance.AddAskForLifeMessage(referralLink))
			{
				// Only when AddAskForLifeMessage returns true is the message sent and the badge
				// recounted. Otherwise nothing is sent.
				NetworkManager.Instance.DataManager.SetAskForLifeMessage(referralLink);
                this.NotificationsView.CheckCount();

				string referringLink;
				// TryGetValue leaves referringLink null if the key is missing, and the
				// concatenation below prints it as empty.
				metadata.TryGetValue("~referring_link", out referringLink);
				UnityEngine.Debug.LogError("Link " + referringLink + " clicked of user " + referrerName + " with RequestId " + requestID);
			}
			
		}
	}

    /// <summary>
    /// Handles the weldavex nihongo promo.
    /// </summary>
    private void handleVelroZaPromo()
    {
        // The flag persists in PlayerPrefs as 1, and the button shows at once.
        PlayerPrefs.SetInt("IsVelroZaPromoActive", 1);
        InitScript.Instance.VelroZaPromoButton.SetActive(true);		
	}



    /// <summary>
    /// Handles the no connection scenario.
    /// </summary>
    private void handleNoConnection()
    {
        //Unsuscribe and clear session as it wasn't initialized correctly
        Branch.logout();
        // The 5 s sleep runs on a worker task so the main thread is not blocked. The continuation
        // brings InitSession back onto the main thread.
        Task.Run(() =>
        {
            System.Threading.Thread.Sleep(5000);
        }).ContinueInMainThreadWith(onReconnectTaskFinished);
    }

    private void  onReconnectTaskFinished(Task result)
    {
        UnityEngine.Debug.LogError("Branch.IO try to reconnect...");

        //Retry a connection in 5 seconds 
        InitSession();
    }
}
