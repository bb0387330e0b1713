/*
 * Opens the assigned view by activating it; nothing here closes it.
 */
using UnityEngine;

public class GUIEventsBranchIO : MonoBehaviour
{
    public GameObject BranchIOView;

    public void OpenBranchIOView()
    {
        BranchIOView.SetActive(true);
    }
}
