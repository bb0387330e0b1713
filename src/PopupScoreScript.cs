/*
 * Holds the popup's score label. OnFinished destroys the whole popup GameObject.
 */
using UnityEngine;
using TMPro;

public class PopupScoreScript : MonoBehaviour
{
    public TextMeshProUGUI Score;

    public void OnFinished()
    {
        Destroy(this.gameObject);
    }
}
