using UnityEngine;

public partial class NetworkFriendsManager
{
    /// <summary>
    /// Hands the filled leaderboard list to the play menu's LeadboardObject rows, in list order;
    /// rows beyond the list are switched off.
    /// </summary>
    private void showLeadboardRows()
    {
        int index = 0;
        foreach (Transform child in InitScript.Instance.MenuPlay.transform)
        {
            LeadboardObject row = child.GetComponent<LeadboardObject>();
            if (row == null)
                continue;

            bool hasData = index < NetworkManager.Instance.leadboardList.Count;
            // Switched on first: a Facebook row starts a coroutine when it gets its data.
            row.gameObject.SetActive(hasData);
            if (hasData)
                row.PlayerData = NetworkManager.Instance.leadboardList[index];
            index++;
        }
    }
}
