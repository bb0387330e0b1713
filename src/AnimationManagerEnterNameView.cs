/*
 * Name entry popup that localizes its texts and prefills the field with any saved name when
 * enabled. It keeps the Continue button disabled and half transparent while the field is empty. On
 * Continue it stores a changed name both locally and through the network data manager, starts the
 * first-start level dialog if that dialog has not been marked as read, and hides itself.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public class AnimationManagerEnterNameView : MonoBehaviour, IAnimationManager
{
    //**********************
    //public variables

    public TextMeshProUGUI Header, MessageText;
    public Button ContinueButton;
    public Image ContinueImage;
    public TextMeshProUGUI ContinueText;
    public InputField InputField;
    public Text PlaceholderText;
  
    //*********************
    //private variables

    private string userNameLocal;

    //**********************
    //functions

    public void OnEnable()
    {
        setUI();
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[0]);
    }

    public void OnFinished() { }

    public void PlaySoundButton() { }

    public void SwishSound() { }

    public void OnValueChanged(string value)
    {
        if(value.Length == 0)
        {            
            ContinueButton.interactable = false;
            // A duration of 0 makes the DOTween fade apply the alpha at once instead of animating
            // it.
            ContinueImage.DOFade(0.5f, 0f);
            ContinueText.DOFade(0.5f, 0f);
        }
        else
        {          
            ContinueButton.interactable = true;
            ContinueImage.DOFade(1f, 0f);
            ContinueText.DOFade(1f, 0f);
        }
      
    }

    public void ContinueTouched()
    {
      
        if (userNameLocal != InputField.text)
        {
            //save playerName at NetworkManager + locally
            PlayerPrefs.SetString("UserName", InputField.text);
            NetworkManager.Instance.DataManager.SetPlayerName();           
        }
       
        //check wether the dialog has been read already - at the first start of the game
        if(PlayerPrefs.GetInt("DialogRead_" + ConversationType.FirstStart,0)==0)        
        {          
            LevelManager.Instance.ShowLevelDialog(ConversationType.FirstStart);
        }

        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
        gameObject.SetActive(false);
    }

    //HELPER FUNCITONS

    private void setUI()
    {
        Header.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.EnterNameViewHeader);
        MessageText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.EnterNameViewMessage);
        ContinueText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.GenericContinue);

        userNameLocal = PlayerPrefs.GetString("UserName", string.Empty);

        // A saved name makes Continue usable straight away; without one, the player must type
        // something before continuing.
        if (!string.IsNullOrEmpty(userNameLocal))
        {
            PlaceholderText.text = string.Empty;
            InputField.text = userNameLocal;
            ContinueButton.interactable = true;
            ContinueImage.DOFade(1f, 0f);
        }
        else
        {
            PlaceholderText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.EnterNameViewPlaceholder);
            ContinueButton.interactable = false;
            ContinueImage.DOFade(0.5f, 0f);
        }        
    }
}
