using UnityEngine;

/// <summary>
/// GUI events for the weldavex nihongo promo related user interfaces.
/// </summary>
public class GUIEventsVelroZaPromo : MonoBehaviour
{

    /// <summary>
    /// The view object.
    /// </summary>
    public GameObject VelroZaPromoView;
    //
    // Button action event methods - start
    //

    /// <summary>
    /// Opens the promo view.
    /// </summary>
    public void OpenPromoView()
    {
        // This only activates the view; nothing here deactivates it or records that it was shown.
        this.VelroZaPromoView.SetActive(true);
    }


    //
    // Button action event methods - end
    //
}
