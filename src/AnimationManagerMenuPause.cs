using UnityEngine;
using TMPro;

/// <summary>
/// Pause menu of a level. Game time stands still while it is open (Time.timeScale 0). Its buttons go
/// on with the level or leave it for the map, as giving up does.
/// </summary>
public class AnimationManagerMenuPause : MonoBehaviour, IAnimationManager
{
    public TextMeshProUGUI Header;

    public void OnEnable()
    {
        Header.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.MenuPauseHeader);
        InitScript.Instance.LifesPauseMenuText.text = KawaiiDataManager.Instance.Lifes.ToString();
        Time.timeScale = 0;
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[0]);
    }

    public void OnDisable()
    {
        Time.timeScale = 1;
    }

    public void Update()
    {
        // Escape is the Android back button: back goes on with the level.
        if (Input.GetKeyDown(KeyCode.Escape))
            CloseMenu();
    }

    public void OnFinished() { }

    public void PlaySoundButton() { }

    public void SwishSound() { }

    // Leave button: the level is lost and the map shows.
    public void Leave()
    {
        CloseMenu();
        LevelManager.Instance.gameStatus = GameState.GameOver;
    }

    // Resume button
    public void CloseMenu()
    {
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
        gameObject.SetActive(false);
    }
}
