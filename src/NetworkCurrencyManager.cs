using System;
using GameSparks.Api.Requests;
using UnityEngine;

/// <summary>
/// Keeps the player's gem balance on the server. The local balance lives in KawaiiDataManager;
/// a change that can't be sent (not authenticated, or an error reply) is kept there and sent at
/// the next GetBalance, before the balance is read.
/// </summary>
public class NetworkCurrencyManager
{
    /// <summary>
    /// Loads the server's gem balance (event "GemsGet", ScriptData "playerGems") into the local one.
    /// </summary>
    public void GetBalance()
    {
        if (!ConnectionManager.Instance.IsAuthenticated)
            return;

        // The kept change goes first; the balance is read once the server has it.
        int change = KawaiiDataManager.Instance.GemsChangeWhileOffline;
        if (change != 0)
        {
            KawaiiDataManager.Instance.GemsChangeWhileOffline = 0;
            if (change > 0)
                sendChange("GemsAdd", change, readBalance);
            else
                sendChange("GemsSpend", Mathf.Abs(change), readBalance);
            return;
        }

        readBalance();
    }

    private void readBalance()
    {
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

    private void sendChange(string eventKey, int amount, Action onSaved = null)
    {
        int change = amount;
        if (eventKey != "GemsAdd")
            change = -amount;
        if (!ConnectionManager.Instance.IsAuthenticated)
        {
            KawaiiDataManager.Instance.GemsChangeWhileOffline += change;
            return;
        }

        new LogEventRequest()
            .SetEventKey(eventKey)
            .SetEventAttribute("Amount", amount)
            .SetDurable(true)
            .Send(response =>
            {
                if (!response.HasErrors)
                {
                    Debug.Log(eventKey + " Saved To GameSparks: " + amount);
                    if (onSaved != null)
                        onSaved();
                }
                else
                {
                    Debug.LogError("Error Saving " + eventKey + "...");
                    KawaiiDataManager.Instance.GemsChangeWhileOffline += change;
                }
            });
    }
}
