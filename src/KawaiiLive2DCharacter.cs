/*
 * Positions a Live2D character by screen shape, fades it in and out through the render
 * controller's opacity, and switches expressions with animator triggers. The animator stays off
 * from Start until FadeIn reaches full opacity, and FadeOut turns it off again before fading and
 * destroying the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Live2D.Cubism.Rendering;
using UnityEngine;

public class KawaiiLive2DCharacter : MonoBehaviour {

	/// <summary>
	/// Height over width rounded to two places: 2340x1080 gives 2.17 and picks the tall layout,
	/// while 1920x1080 gives 1.78 and does not.
	/// </summary>
	private float screenAspect;
	public CubismRenderController RenderController;

	public KawaiiCharacter Character { get; set; }
	public ExpressionLive2D Expression { get; set; }
	public Animator AnimatorController;
	public bool IsInFront { get; private set; }

	public void Start () {
		var aspect = (float) Screen.height / Screen.width;
		screenAspect = (float) Math.Round (aspect, 2);
		setModelPosition (false);
		AnimatorController.enabled = false;
	}

	/// <summary>
	/// Normal fires "Idle"; any other value fires a trigger named like the enum member, so the
	/// animator needs one trigger per member.
	/// </summary>
	public void ChangeExpression (ExpressionLive2D expression) {
		Expression = expression;
		if (expression == ExpressionLive2D.Normal) {
			AnimatorController.SetTrigger ("Idle");
		} else {
			AnimatorController.SetTrigger (expression.ToString ());
		}
	}

	public void AdjustPosition (bool isInGameField) {
		setModelPosition (isInGameField);
	}

	public IEnumerator FadeIn () {
		IsInFront = true;
		const float fadeDuration = 0.2f;
		// The step scales with frame time so the fade takes about 0.2 s whatever the frame rate;
		// the last frame may stop just below full opacity, so it is set in full after the loop.
		for (var t = 0.0f; t < 1.0f; t += Time.deltaTime / fadeDuration) {
			RenderController.Opacity = Mathf.Lerp (0.0f, 1.0f, t);
			yield return null;
		}
		RenderController.Opacity = 1.0f;
		AnimatorController.enabled = true;
	}

	/// <summary>
	/// When destroyImmediatly is true the fade is skipped; opacity is not forced to zero after the
	/// loop because the object is destroyed next either way.
	/// </summary>
	public IEnumerator FadeOut (bool destroyImmediatly) {
		if (!destroyImmediatly) {
			AnimatorController.enabled = false;
			const float fadeDuration = 0.2f;
			for (var t = 0.0f; t < 1.0f; t += Time.deltaTime / fadeDuration) {
				RenderController.Opacity = 1.0f - Mathf.Lerp (0.0f, 1.0f, t);
				yield return null;
			}
		}
		Destroy (gameObject);
	}

	/// <summary>
	/// Tall screens, or exactly 1440x2672, move the model down by 0.87 in the field and to height
	/// 0.3 outside it; other screens use the origin in the field, or 0.2 below the camera outside
	/// it.
	/// </summary>
	private void setModelPosition (bool isInGameField) {
		if (isInGameField) {
			if (screenAspect >= 2.0f || (Screen.width == 1440 && Screen.height == 2672)) {
				transform.localPosition = new Vector3 (0f, -0.87f, 0f);
			} else {
				transform.localPosition = new Vector3 (0f, 0f, 0f);
			}
		} else {
			if (screenAspect >= 2.0f || (Screen.width == 1440 && Screen.height == 2672)) {
				transform.localPosition = new Vector3 (Camera.main.transform.localPosition.x,
					0.3f, Camera.main.transform.localPosition.z);
			} else {
				transform.localPosition = new Vector3 (Camera.main.transform.localPosition.x,
					Camera.main.transform.localPosition.y - 0.2f, Camera.main.transform.localPosition.z);
			}
		}
	}
}
