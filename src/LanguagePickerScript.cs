/*
 * Switches the game language from a picker, saves the choice under the ChoosenLanguage preference
 * (default "en"), marks the active language with a paw, and raises the static OnLanguageChanged
 * event for other listeners.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.Purchasing;


public class LanguagePickerScript : MonoBehaviour {
	public delegate void OnLanguageChangedEvent ();
	public static event OnLanguageChangedEvent OnLanguageChanged;
	public GameObject GermanPaw;
	public GameObject EnglishPaw;

	public void Start () {
		setLanguagePawIndicator ();
	}

	public void OnLanguageChangedToLanguage (string languageCode) {
		// Picking the language already saved does nothing, so listeners fire only on a real
		// change.
		if (PlayerPrefs.GetString ("ChoosenLanguage", "en") != languageCode) {
			LanguageManager.Instance.ChangeLanguage (languageCode);
			PlayerPrefs.SetString ("ChoosenLanguage", languageCode);
			setLanguagePawIndicator ();
			if (OnLanguageChanged != null) {
				OnLanguageChanged ();
			}
		}
	}

	private void setLanguagePawIndicator () {
		var language = PlayerPrefs.GetString ("ChoosenLanguage", "en");
		// Only "de" shows the German paw; every other code shows the English one.
		switch (language) {
			case "de":
				GermanPaw.SetActive (true);
				EnglishPaw.SetActive (false);
				break;
			default:
				GermanPaw.SetActive (false);
				EnglishPaw.SetActive (true);
				break;
		}
	}
}
