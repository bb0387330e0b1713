using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// User interface events for:
/// Menu Circle (circleview)
/// </summary>
public class GUIEventsMenuCircle : MonoBehaviour {

	/// <summary>
	/// Reference to UI animation: Circle appearance
	/// </summary>
	public Animation MenuCircleAnimation = null;

	/// <summary>
	/// Reference to UI animation: Fb button from circle appearance
	/// </summary>
	public Animation FacebookAnimation = null;

	/// <summary>
	/// Reference to UI animation: Account button from circle appearance
	/// </summary>
	public Animation AccountAnimation = null;

	/// <summary>
	/// Reference to UI animation: Sound button from circle appearance
	/// </summary>
	public Animation SoundAnimation = null;

	/// <summary>
	/// Reference to UI animation: Music button from circle appearance
	/// </summary>
	public Animation MusicAnimation = null;

	/// <summary>
	/// Reference to UI animation: Settings button from circle appearance
	/// </summary>
	public Animation SettingsAnimation = null;

	/// <summary>
	/// Reference to UI animation: Exit button from circle appearance
	/// </summary>
	public Animation ExitAnimation = null;

	/// <summary>
	/// Reference to UI object: SoundOff img 
	/// </summary>
	public GameObject SoundOffObject = null;

	/// <summary>
	/// Reference to UI object: MusicOff img 
	/// </summary>
	public GameObject MusicOffObject = null;

	/// <summary>
	/// Reference to UI object: CreateMC/LoginMC view.
	/// </summary>
	public GameObject AccountCreateLoginView;

	/// <summary>
	/// Reference to UI object: MCAccountSummaryView.
	/// </summary>
	public GameObject AccountSummaryView;

	/// <summary>
	/// Reference to UI object: Settings menu.
	/// </summary>
	public GameObject SettingsMenu;

	/// <summary>
	/// Reference to UI object: MCCloseGameMenu.
	/// </summary>
	public GameObject CloseGameMenu;

	/// <summary>
	/// Reference to UI object: BranchIOButton.
	/// </summary>
	public GameObject BranchIOButton;

	/// <summary>
	/// Reference to UI object: FacebookButton.
	/// </summary>
	public GUIEventsFacebook FacebookButton;

	/// <summary>
	/// Reference to FB button (image) sprite (for login and logout state).
	/// </summary>
	public Sprite[] FacebookButtonSprites;

	#region UNITY_MESSAGES

	/// <summary>
	/// Called every time this object exists and gets enabled (also from within GUI ActionEvents)
	/// </summary>
	public void OnEnable() {
				
		// Make the branch.io button appear from the exit button
		Sequence quickDrop = DOTween.Sequence();
		// Two chained tweens: up to y=80 in 0.15 s, then down to y=-50 in 0.4 s. The button
		// overshoots before settling, 0.55 s in total.
		quickDrop.Append(this.BranchIOButton.GetComponent<RectTransform>().DOAnchorPosY(80, .15f, false));
		quickDrop.Append(this.BranchIOButton.GetComponent<RectTransform>().DOAnchorPosY(-50,.4f, false));
		
		// Set Sound icon on start 
		if (PlayerPrefs.GetInt("Sound") == 0)
		{
			// A missing "Sound" key reads as 0, so the off icon shows when nothing has been saved
			// yet.
			SoundOffObject.SetActive(true);
		} else {
			SoundOffObject.SetActive(false);
		}

		// Set Music icon on start 
		if (PlayerPrefs.GetInt("Music") == 0)
		{
			MusicOffObject.SetActive(true);
		} else {
			MusicOffObject.SetActive(false);
		}

		if (Facebook.Unity.FB.IsLoggedIn)
		{
			// Index 1 is the logged-in sprite and index 0 the logged-out one, so the array needs
			// at least two entries.
			this.FacebookButton.ActionButton.sprite = this.FacebookButtonSprites[1];
		} else
		{
			this.FacebookButton.ActionButton.sprite = this.FacebookButtonSprites[0];
		}

		// play clip
		SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[0]);

		// Apply animations
		this.OnAnimationFinished();
	}

	/// <summary>
	/// Called every time this object is disabled.
	/// </summary>
	public void OnDisable() {

		// Reset the animations
		this.SoundAnimation.gameObject.SetActive(false);
		// Every button is hidden again so the next OnEnable replays the staggered appear
		// animations from a hidden state.
		this.MusicAnimation.gameObject.SetActive(false);
		this.FacebookAnimation.gameObject.SetActive(false);
		this.SettingsAnimation.gameObject.SetActive(false);
		this.AccountAnimation.gameObject.SetActive(false);
		this.ExitAnimation.gameObject.SetActive(false);

		// Reset branch.io button as well
		Sequence quickDrop = DOTween.Sequence();
		// Moves the button back up to y=70 over 0.35 s. OnEnable's sequence later takes it from
		// there down to -50.
		quickDrop.Append(this.BranchIOButton.GetComponent<RectTransform>().DOAnchorPosY(70, .35f, false));
	}

	#endregion
	
	#region ACTION_EVENTS	

	/// <summary>
	/// Toggles the sound and changes icon.
	/// </summary>
	public void  SoundOff()
	{
        // Toggle Settings: Sound 
		if (!this.SoundOffObject.activeSelf)
		{
			// The toggle reads the icon's active state, not the stored pref, to decide the current
			// sound state.
			SoundBase.Instance.AudioSource.volume = 0;
			this.SoundOffObject.SetActive(true);
		} else
		{
            SoundBase.Instance.AudioSource.volume = 1;
			this.SoundOffObject.SetActive(false);
		}

		// Volume here is only ever 0 or 1, so the cast stores exactly 0 or 1, the values OnEnable
		// checks.
		PlayerPrefs.SetInt("Sound", (int)SoundBase.Instance.AudioSource.volume);
		PlayerPrefs.Save();
	}


	/// <summary>
	/// Toggles the music and changes music icon.
	/// </summary>
	public void  MusicOff()
	{
		// Toggle Settings: Music 
		if (!this.MusicOffObject.activeSelf)
		{
			MusicBase.Instance.AudioSource.volume = 0;
			this.MusicOffObject.SetActive(true);
		} else
		{
			MusicBase.Instance.AudioSource.volume = 1;
			this.MusicOffObject.SetActive(false);
		}

		// Same rule as sound: only 0 or 1 is stored, matching the check in OnEnable.
		PlayerPrefs.SetInt("Music", (int)MusicBase.Instance.AudioSource.volume);
		PlayerPrefs.Save();   
	}

	/// <summary>
	/// Opens the MC login view.
	/// </summary>
	public void AccountTouched()
	{
		// CloseMenu returns at once and the circle deactivates 0.25 s later, so the next view
		// opens while the circle is still fading.
		this.CloseMenu();
		string email = PlayerPrefs.GetString("AccountEmail", null);
		string password = PlayerPrefs.GetString("AccountPassword", null);
		// The summary opens only when the login manager reports an MC account and both stored
		// credentials read non-null. Otherwise the create/login view opens.
		if (NetworkManager.Instance.LoginManger.IsMCAccount && email != null && password != null)
		{
			this.AccountSummaryView.SetActive(true);
		} else
		{
			this.AccountCreateLoginView.SetActive(true);
		}
	}

	/// <summary>
	/// Opens the MCSettingsMenu.
	/// </summary>
	public void SettingsTouched()
	{
		this.CloseMenu();
		this.SettingsMenu.SetActive(true);
	}

	/// <summary>
	/// Opens the MCQuitGameMenu.
	/// </summary>
	public void ExitTouched()
	{
		this.CloseMenu();
		this.CloseGameMenu.SetActive(true);
	}

	#endregion


	#region NON_ACTION_EVENTS
	
	/// <summary>
	/// Change circle menu to a list with fading background circle
	/// </summary>
	public void  OnAnimationFinished() {

		// After animation of Sound & Music finished: Run the animation of the Sound & Music buttons
		Sequence soundMusicDelay = DOTween.Sequence();
		// Timeline from enable: Sound at 0 s, Music and Facebook at 0.1 s, Settings and Account at
		// 0.2 s, Exit at 0.3 s.
		soundMusicDelay.AppendCallback(() => {
			
			this.SoundAnimation.gameObject.SetActive(true);			
			this.SoundAnimation.Play();
		});
		
		soundMusicDelay.AppendInterval(0.1f);
		soundMusicDelay.AppendCallback(() => {
			
			this.MusicAnimation.gameObject.SetActive(true);  
			this.FacebookAnimation.gameObject.SetActive(true);			
			this.MusicAnimation.Play();
			this.FacebookAnimation.Play();		
		});


		// After animation of Sound & Music buttons finish: Run the animation of Settings & Account buttons
		soundMusicDelay.AppendInterval(0.1f);
		soundMusicDelay.AppendCallback(() => {
			
			this.SettingsAnimation.gameObject.SetActive(true);
			this.AccountAnimation.gameObject.SetActive(true);
			this.SettingsAnimation.Play();
			this.AccountAnimation.Play();
		});


		// The Exit button appears only on Android. Elsewhere it stays hidden, as OnDisable left
		// it.
		if(Application.platform == RuntimePlatform.Android)
		{
			// After settings & account button buttons finish: Run the animation of Exit button
			soundMusicDelay.AppendInterval(0.1f);
			soundMusicDelay.AppendCallback(() => {
				
				this.ExitAnimation.gameObject.SetActive(true);  				
				this.ExitAnimation.Play();				
			});	
		}
	}	

	/// <summary>
	/// Closes this menu view.
	/// </summary>
	public void CloseMenu()
	{
		// Plays the disappear clip, then deactivates after 0.25 s. That fires OnDisable, which
		// resets the buttons and the Branch button.
		Sequence closeQuick = DOTween.Sequence();
		closeQuick.AppendCallback(() => {
			
			// This clip name must exist on MenuCircleAnimation.
			this.MenuCircleAnimation.Play("MenuCircleDisappear");
		});

		closeQuick.AppendInterval(0.25f);
		closeQuick.AppendCallback(() => {
			
			this.gameObject.SetActive(false);
		});
	}

	#endregion
}
