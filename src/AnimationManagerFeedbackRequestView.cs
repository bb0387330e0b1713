/*
 * Feedback request popup run as a small state machine: each enable resets it to Start and shows
 * the main question. From Start, the positive button moves to RateApp and the negative button
 * moves to GetFeedback, and both relabel the buttons. In RateApp the positive button records a
 * choice of -1 and opens the platform's app store page. In GetFeedback it opens a support
 * conversation tagged with the account ID. In either of these two states, the negative button
 * increments the stored FeedbackChoice count and closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;
using Helpshift;

public class AnimationManagerFeedbackRequestView : MonoBehaviour, IAnimationManager
{
    //**********************
    //public variables

    public TextMeshProUGUI Header, MessageText, PositiveText, NegativeText;


    //**********************
    //private variables

    private HelpshiftSdk help = null;
    private FeedbackRequestState dialogState;


    //**********************
    //functions

    public void OnEnable()
    {
        setUI();
        // Reset on every enable so a reopened popup starts from the first question rather than
        // where it was left.
        dialogState = FeedbackRequestState.Start;

        if (help == null)
        {
            initHelpshift();
        }

        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[0]);
    }

    public void OnFinished() { }

    public void PlaySoundButton() { }

    public void SwishSound() { }

    public void PositiveTouched()
    {
        if (dialogState == FeedbackRequestState.Start)
        {
            MessageText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.FeedbackRequestMessagePositive);
            PositiveText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.FeedbackRequestMessagePositiveButton2);
            NegativeText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.FeedbackRequestMessageNegativeButton2);
            dialogState = FeedbackRequestState.RateApp;
        }
        else if (dialogState == FeedbackRequestState.RateApp)
        {
            //-1 indicates that users feedback was positive and thus this should no longer be asked
            PlayerPrefs.SetInt("FeedbackChoice", -1);
            // Saved at once so the choice survives even if the app is left for the store right
            // after.
            PlayerPrefs.Save();

            SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
            gameObject.SetActive(false);

            //redirect to app store
            if (Application.platform == RuntimePlatform.Android)
            {
                Application.OpenURL("market://details?id=de.mardukcorp.foxpop");
            }
            else
            {
                Application.OpenURL("itms-apps://itunes.apple.com/app/idYOUR_APP_ID");
            }
          
            gameObject.SetActive(false);
        }
        else if (dialogState == FeedbackRequestState.GetFeedback)
        {
            if (help == null)
            {
                // Retried here because the popup may have been enabled without a supported
                // platform. On platforms other than Android and iOS, help is still null and no
                // chat opens.
                initHelpshift();
            }

            // An empty user ID is replaced by NotSet so the AccountID entry is always present in
            // the metadata.
            string accID = NetworkManager.Instance.UserID;
            if (string.IsNullOrEmpty(accID))
                accID = "NotSet";

            Dictionary<string, object> myMeta = new Dictionary<string, object>();
            myMeta.Add("AccountID", accID);
            if (help != null)
                help.showConversationWithMeta(myMeta);
            gameObject.SetActive(false);
        }
        else
        {
            // Reached only for a state value other than the three handled ones; the popup just
            // closes.
            gameObject.SetActive(false);
        }


    }

    public void NegativeTouched()
    {
        if (dialogState == FeedbackRequestState.Start)
        {
            MessageText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.FeedbackRequestMessageNegative);
            PositiveText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.FeedbackRequestMessagePositiveButton2);
            NegativeText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.FeedbackRequestMessageNegativeButton2);
            dialogState = FeedbackRequestState.GetFeedback;
        }
        else if (dialogState == FeedbackRequestState.RateApp || dialogState == FeedbackRequestState.GetFeedback)
        {
            //increment feedbackRequest to prevent showing request again
            PlayerPrefs.SetInt("FeedbackChoice", PlayerPrefs.GetInt("FeedbackChoice", 1) + 1);
            PlayerPrefs.Save();

            SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    //HELPER FUNCTIONS

    void setUI()
    {
        Header.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.FeedbackRequestHeader);
        MessageText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.FeedbackRequestMessageMain);
        PositiveText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.FeedbackRequestMessagePositiveButton1);
        NegativeText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(MCLocalizeKeys.FeedbackRequestMessageNegativeButton1);
    }

    void initHelpshift()
    {
        // Only Android and iOS builds install the SDK and register for push; on other platforms
        // help stays null.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            help = HelpshiftSdk.getInstance();
            help.install();
            help.registerForPush("YOUR_PUSH_SENDER_ID");
        }
    }

}
