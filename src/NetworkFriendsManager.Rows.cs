using UnityEngine;

public partial class NetworkFriendsManager
{
    /// <summary>
    /// Hands the filled leaderboard list to the LeadboardObject rows of the open menu (complete or
    /// play), in list order; rows beyond the list are switched off.
    /// </summary>
    private void showLeadboardRows()
    {
        GameObject menu = InitScript.Instance.MenuPlay;
        if (LevelManager.Instance.MenuComplete.activeSelf)
            menu = LevelManager.Instance.MenuComplete;
        int index = 0;
        foreach (Transform child in menu.transform)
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
