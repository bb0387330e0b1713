/*
 * Scrolls a text label sideways in an endless loop, but only when its preferred width is too wide
 * for the box. Shorter text stays still.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class ScrollingTextScript : MonoBehaviour
{
    public TextMeshProUGUI TextComponent;
    public RectTransform TextTransform;

    public float ScrollSpeed;

    public IEnumerator Start()
    {
        float width = TextComponent.preferredWidth;
        // Text narrower than 225 units is left in place, and the coroutine ends at once.
        if (width < 225.0f)
        {
            yield break;
        }

        Vector3 startPosition = new Vector3(0.0f, TextTransform.localPosition.y, TextTransform.localPosition.z);
        float scrollPosition = 0.0f;
        while (true)
        {
            // The modulo wraps the offset every 30% of the text width. For a width of 500, x runs
            // from 0 to -150 and then snaps back to 0.
            TextTransform.localPosition = new Vector3(-scrollPosition % (width * 0.3f), startPosition.y, startPosition.z);
            scrollPosition += ScrollSpeed * Time.deltaTime;

            yield return null;
        }
    }
}
