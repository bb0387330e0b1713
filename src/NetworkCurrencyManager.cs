using System;
using GameSparks.Api.Requests;
using UnityEngine;

/// <summary>
/// Keeps the player's gem balance on the server. The local balance lives in KawaiiDataManager.
/// Like the boosters, a change that could not be sent flags "Gems" as changed while offline, so
/// the next load uploads the local balance instead of taking the server's.
/// </summary>
public class NetworkCurrencyManager
{
    private const string offlineKey = "Gems";

    /// <summary>
    /// Loads the server's gem balance (event "GemsGet", ScriptData "playerGems") into the local one,
    /// or, after offline changes, sends the local balance (event "GemsSet" with "Amount").
    /// </summary>
    public void GetBalance()
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        if (KawaiiDataManager.Instance.GetValueChangesWhileOffline(offlineKey))
        {
            Debug.LogWarning("Gems were changed while offline, updating to server");
            setBalance(KawaiiDataManager.Instance.Gems);
            return;
        }

        new LogEventRequest()
            .SetEventKey("GemsGet")
            .Send(response =>
            {
                try
                {
                    if (!response.HasErrors)
                    {
                        // GetInt is nullable: a reply without "playerGems" keeps the local balance.
                        int? gems = response.ScriptData.GetInt("playerGems");
                        if (gems != null)
                        {
                            InitScript.Instance.SetGems(gems.Value);
                            Debug.Log("Received gems: " + gems.Value);
                        }
                        else
                            Debug.LogWarning("No gems data in response!");
                    }
                    else
                        Debug.LogError("Error Retrieving Gems Data...");
                }
                catch (Exception e)
                {
                    Debug.LogError("Exception Retrieving Gems Data...");
                    Debug.LogException(e);
                }
            });
    }

    /// <summary>
    /// Adds gems to the server balance (event "GemsAdd" with "Amount").
    /// </summary>
    public void IncBalance(int amount)
    {
        sendChange("GemsAdd", amount);
    }

    /// <summary>
    /// Takes gems from the server balance (event "GemsSpend" with "Amount").
    /// </summary>
    public void DecBalance(int amount)
    {
        sendChange("GemsSpend", amount);
    }

    private void sendChange(string eventKey, int amount)
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
        {
            KawaiiDataManager.Instance.AddWhileOfflineItem(offlineKey);
            return;
        }

        new LogEventRequest()
            .SetEventKey(eventKey)
            .SetEventAttribute("Amount", amount)
            .SetDurable(true)
            .Send(response =>
            {
                if (!response.HasErrors)
                    Debug.Log(eventKey + " Saved To GameSparks: " + amount);
                else
                {
                    KawaiiDataManager.Instance.AddWhileOfflineItem(offlineKey);
                    Debug.LogError("Error Saving " + eventKey + "...");
                }
            });
    }

    /// <summary>
    /// Replaces the server balance with the local one; success clears the offline flag.
    /// </summary>
    private void setBalance(int gems)
    {
        new LogEventRequest()
            .SetEventKey("GemsSet")
            .SetEventAttribute("Amount", gems)
            .SetDurable(true)
            .Send(response =>
            {
                if (!response.HasErrors)
                {
                    KawaiiDataManager.Instance.RemoveWhileOfflineItem(offlineKey);
                    Debug.Log("Gems Saved To GameSparks: " + gems);
                }
                else
                    Debug.LogError("Error Saving Gems Data...");
            });
    }
}
