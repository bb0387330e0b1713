/*
 * Reveals text one character at a time. ShowText moves PendingText into the label, splits off
 * anything past the fifth line or from a '$' marker back into PendingText for the next call, and
 * starts playText; ShowFullText cuts the reveal short. Running blocks a new ShowText until the
 * current reveal ends.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class KawaiiTypewriter : MonoBehaviour {
	public float Speed = 0.125f;
	public TextMeshProUGUI TextObject;
	public bool Running;
	public string PendingText;
	private Coroutine routine;

	public void ShowText () {
		if (Running == false) {
			Running = true;
			bool isDivided = false;
			TextObject.text = PendingText;
			TextObject.maxVisibleCharacters = 0;
			TextObject.ForceMeshUpdate ();
			// lineNumber is zero-based, so above 4 means the sixth line; characterInfo can be
			// longer than characterCount, so the count is checked before splitting.
			for (int i = 0; i < TextObject.textInfo.characterInfo.Length; i++) {
				if (TextObject.textInfo.characterInfo [i].lineNumber > 4 || TextObject.textInfo.characterInfo [i].character == '$') {
					if (TextObject.textInfo.characterCount > i) {
						PendingText = TextObject.text.Substring (i);
						TextObject.text = TextObject.text.Remove (i);
						TextObject.ForceMeshUpdate ();
						// The '$' only marks the split and is dropped from the remaining text.
						if (PendingText [0] == '$') {
							PendingText = PendingText.Remove (0, 1);
						}
						isDivided = true;
					} else {
						PendingText = string.Empty;
						isDivided = true;
					}
					break;
				}
			}
			if (!isDivided) {
				PendingText = string.Empty;
			}
			routine = StartCoroutine (playText ());
		}
	}

	public void ShowFullText () {
		if (routine != null) {
			StopCoroutine (routine);
		}
		TextObject.maxVisibleCharacters = TextObject.textInfo.characterCount;
		Running = false;
	}

	private IEnumerator playText () {
		var totalCharCount = TextObject.textInfo.characterCount;
		int counter = 0;
		int visibleCount = 0;
		while (visibleCount < totalCharCount) {
			try {
				// The modulo keeps visibleCount within 0..total: for 3 characters it shows 0, 1,
				// 2, 3 with a Speed wait after each, then the loop ends.
				visibleCount = counter % (totalCharCount + 1);
				TextObject.maxVisibleCharacters = visibleCount;
			} catch (Exception) {
				break;
			}
			counter += 1;
			yield return new WaitForSeconds (Speed);
		}
		TextObject.maxVisibleCharacters = TextObject.textInfo.characterCount;
		Running = false;
	}
}
