/*
 * Shows a text popup that scales in after 0.25 s, stays for the given duration, pops to 1.2 and
 * shrinks away, then destroys itself, about 0.75 s plus duration in all.
 */
using TMPro;
using DG.Tweening;
using UnityEngine;
using SmartLocalization;

public class KawaiiPopupScript : MonoBehaviour {
	public Transform Container;
	public TextMeshProUGUI Text;

	public void Show (string text, float duration, KawaiiPopupPosition popupPosition = KawaiiPopupPosition.Bottom) {
		Text.text = text;
		// Only Top moves the container, to x and y zero; Bottom and any other value keep its
		// current place.
		if (popupPosition != KawaiiPopupPosition.Bottom) {
			if (popupPosition == KawaiiPopupPosition.Top) {
				Container.localPosition = new Vector3 (0f, 0f, Container.localPosition.z);
			}
		}
		var sequence = DOTween.Sequence ();
		sequence.AppendInterval (.25f);
		sequence.Append (Container.DOScale (1.0f, 0.2f));
		sequence.AppendInterval (duration);
		sequence.Append (Container.DOScale (1.2f, 0.1f));
		sequence.Append (Container.DOScale (0.0f, 0.2f));
		sequence.AppendCallback (() => Destroy (gameObject));
	}
}
