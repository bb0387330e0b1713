/*
 * Holds a combo multiplier label; OnFinished destroys the whole game object.
 */
using UnityEngine;
using TMPro;

public class ComboMultiplierScript : MonoBehaviour {

    public TextMeshProUGUI ComboMultiplier;
    
    public void OnFinished()
    {
        Destroy(this.gameObject);
    }
}
