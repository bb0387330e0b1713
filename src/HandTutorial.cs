/*
 * Loops a hand pointer along the AI's hint move: each pass slides it from the tip item along the
 * AI's direction, then restarts while the tutorial manager still reports item positions.
 */
using UnityEngine;
using System.Collections;

public class HandTutorial : MonoBehaviour
{
    public TutorialManager tutorialManager;

    private void OnEnable()
    {
        PrepareAnimateHand();
    }

    void PrepareAnimateHand()
    {
        Vector3[] pos = tutorialManager.GetItemsPositions();      
        if(pos.Length > 0)
        {
            StartCoroutine(AnimateHand(pos));
        }       
    }

    IEnumerator AnimateHand(Vector3[] positions)
    {
        float speed = 1f;
        int posNum = 0;
        transform.position = AI.Instance.tipItem.transform.position;
        posNum++;
        Vector3 offset = new Vector3(0.5f, -1);
        Vector2 startPos = transform.position + offset;
        Vector2 endPos = transform.position + AI.Instance.vDirection + offset;


        float distance = Vector3.Distance(startPos, endPos);
        float fracJourney = 0;
        float startTime = Time.time;
        while (fracJourney < 1)
        {
            // Progress is elapsed seconds times speed over path length; at speed 1 a 2-unit path
            // takes 2 seconds.
            float distCovered = (Time.time - startTime) * speed;
            fracJourney = distCovered / distance;
            transform.position = Vector2.Lerp(startPos, endPos, fracJourney);
            yield return new WaitForFixedUpdate();
        }

        yield return new WaitForFixedUpdate();
        // Re-checking positions here ends the loop once none remain.
        PrepareAnimateHand();

    }
}
