using UnityEngine;

/// <summary>
/// Input handler for views: Handles the camera input receiving state accordingly.
/// </summary>
public class MCInputHandler : MonoBehaviour {

    /// <summary>
    /// Counter for open views.
    /// </summary>
    public static int OpenViewCounter = 0;

    /// <summary>
    /// Temporary flag: InputReceiving is set to false after opening a view. In WeldavexStateBase.Enter() 
    /// the disable method is called making the camera switch back to level camera/input.
    /// To fix this we need to introduce a special handling for this specific case (using this flag).
    /// </summary>
    public static bool JustSetToZero = false;

    /// <summary>
    /// Called when the object gets enabled.
    /// </summary>
    public void OnEnable()
    {
        // Data is saved both when a view carrying this handler opens and when it closes.
        KawaiiDataManager.Instance.SaveData();
        // MC: Disable camera input receiving
        LevelManager.Instance.MapCamera.ReceiveInput = false;
        // The counter is shared by all views. Each enable must be paired with a disable, or camera
        // input stays off.
        OpenViewCounter++;
        JustSetToZero = false;
    }

    /// <summary>
    /// Called when the object got disabled.
    /// </summary>
    public void OnDisable()
    {
        // Save user data
        KawaiiDataManager.Instance.SaveData();

        OpenViewCounter--;
        // Re-enable camera input once no view is open anymore
        if (OpenViewCounter <= 0)
        {
            // "<= 0" also covers a counter below zero. JustSetToZero marks that the last view
            // closed and is cleared by the next open.
            JustSetToZero = true;
			LevelManager.Instance.MapCamera.ReceiveInput = true;
        }
    }
    
    
}
