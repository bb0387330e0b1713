/*
 * Drives a dialog textbox. It loads a list of conversation entries from an XML resource, types
 * each text entry out through the typewriter, keeps up to two character models on screen, and
 * raises OnConversationEvent for event and closing entries. ReplaceConversation must be called
 * first: it resets the index, reads the file and shows entry 0. Each tap through TouchRecieved
 * first finishes or starts the pending text, and only then advances through showNext, which
 * returns the category of the new entry. While the box is enabled, level switching is blocked and
 * the panel gradients are shown.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using TMPro;

public class TextboxScript : MonoBehaviour
{
    public delegate void OnConversationEventHandler(ConversationEventArgs conArgs);
    /// <summary>
    /// A handler must be attached before an event or close entry is reached, because the event is
    /// invoked directly.
    /// </summary>
    public event OnConversationEventHandler OnConversationEvent;

    private ConversationFile conversationFile;
    /// <summary>
    /// Kept from the last read so that saveDialogAsRead can key the PlayerPrefs flag by it.
    /// </summary>
    private ConversationType conversationType;

    /// <summary>
    /// Entries of the conversation being shown. It stays null until a read succeeds, and a failed
    /// read leaves the previous entries in place.
    /// </summary>
    private List<Conversation> conversation = null;
    /// <summary>
    /// Index of the entry on screen. It becomes -1 once the last entry has been passed.
    /// </summary>
    private int conversationIndex;

    /// <summary>
    /// Endless pulse of the continue button. It is created in Awake and killed in OnDestroy.
    /// </summary>
    private Sequence continueSequence;

    /// <summary>
    /// Models currently on screen. A field is null when that side shows no character.
    /// </summary>
    private KawaiiLive2DCharacter characterLeft;
    private KawaiiLive2DCharacter characterRight;

    public KawaiiTypewriter Typewriter;
    public GameObject ContinueButton;
    public GameObject CharacterLeft;
    public GameObject CharacterRight;
    public Image CharacterNameImage;
    public TextMeshProUGUI CharacterNameText;
    public GameObject Gradient;

    /// <summary>
    /// While true, taps are ignored. A ShowBoost event sets it; ForceNextText or loading a new
    /// conversation clears it.
    /// </summary>
    public bool IsTextLocked { get; set; }

    public void Awake()
    {
        // Replaces any assigned Gradient with a fresh instance of the TextboxGradient prefab,
        // rendered by the main camera. It is a separate scene object, so the lifecycle methods
        // below show, hide and destroy it by hand.
        Gradient = Instantiate(Resources.Load<GameObject>("Prefabs/TextboxGradient"));
        Gradient.GetComponent<Canvas>().worldCamera = Camera.main;
        LevelManager.Instance.TopPanelGradient.SetActive(true);
        LevelManager.Instance.BottomPanelGradient.SetActive(true);

        continueSequence = DOTween.Sequence();
        // Shrinks the button to 0.75 over one second and grows it back over the next. SetLoops(-1)
        // repeats this forever.
        continueSequence.Append(ContinueButton.transform.DOScale(0.75f, 1.0f));
        continueSequence.Append(ContinueButton.transform.DOScale(1.0f, 1.0f));
        continueSequence.SetLoops(-1);
    }

    public void OnEnable()
    {
        // Shows the gradients again each time the box is re-enabled, for example after
        // SetVisibility(false) and then true.
        if (Gradient != null)
        {
            Gradient.SetActive(true);
            LevelManager.Instance.TopPanelGradient.SetActive(true);
            LevelManager.Instance.BottomPanelGradient.SetActive(true);
        }

        // Switching stays blocked for as long as the textbox is active; OnDisable lifts the block.
        LevelManager.Instance.BlockSwitching = true;
    }

    public void OnDisable()
    {
        if (Gradient != null)
        {
            Gradient.SetActive(false);
            LevelManager.Instance.TopPanelGradient.SetActive(false);
            LevelManager.Instance.BottomPanelGradient.SetActive(false);
        }

        LevelManager.Instance.BlockSwitching = false;
    }

    public void OnDestroy()
    {
        // The infinite sequence would otherwise keep tweening the button after this object is
        // gone.
        continueSequence.Kill();
        if (Gradient != null)
        {
            Destroy(Gradient);
            Gradient = null;
            LevelManager.Instance.TopPanelGradient.SetActive(false);
            LevelManager.Instance.BottomPanelGradient.SetActive(false);
        }
    }

    public void TouchRecieved()
    {
        // A tap first completes text that is still being typed, then shows any pending text, and
        // only when both are done advances to the next entry.
        if (IsTextLocked == false)
        {
            if (Typewriter.Running == true)
            {
                Typewriter.ShowFullText();
            }
            else if (string.IsNullOrEmpty(Typewriter.PendingText) == false)
            {
                Typewriter.ShowText();
            }
            else
            {
                // Text leaves the box unlocked. Event parses and raises the entry's event. Close
                // comes either from a Close entry or from the list running out, and fires the
                // close event.
                ConversationCategory category = showNext();

                switch (category)
                {
                    case ConversationCategory.Text:
                        IsTextLocked = false;
                        break;
                    case ConversationCategory.Event:
                        processEvent(false);
                        break;
                    case ConversationCategory.Close:
                        processEvent(true);
                        break;
                }
            }
        }
    }

    public bool ReplaceConversation(ConversationFile conFile, ConversationType conType)
    {
        // Starts again from the first entry. It returns false if the file or conversation type
        // could not be read, or entry 0 could not be shown.
        conversationIndex = 0;
        conversationFile = conFile;
        return initFirstDialog(conFile, conType);
    }

    public void ForceNextText()
    {
        // Advances without the tap checks and unlocks the box, for example after ShowBoost locked
        // it. The returned category is ignored, so an event entry reached this way is not
        // processed.
        showNext();
        IsTextLocked = false;
    }

    public void AdjustPosition(bool isInGameField)
    {
        // Only the left model is adjusted.
        if (characterLeft != null)
        {
            characterLeft.AdjustPosition(isInGameField);
        }
    }

    public void SetVisibility(bool isVisible)
    {
        // The models are separate objects, so they are toggled along with this GameObject.
        gameObject.SetActive(isVisible);
        if (characterLeft != null)
        {
            characterLeft.gameObject.SetActive(isVisible);
        }
        if (characterRight != null)
        {
            characterRight.gameObject.SetActive(isVisible);
        }
    }

    public void Cleanup()
    {
        // Removes the gradient and both models without the fade-out that destroyModel uses.
        Destroy(Gradient);

        destroyAllModels();
    }

    private bool readConversation(ConversationFile conFile, ConversationType conType)
    {
        string culture = string.Empty;
        string path = string.Empty;

        try
        {
            culture = "en"; // Force all conversations to language "en" (english) -> Currently there is only one possible locale for conversations...
            // The path is the ConversationFile member name plus "_en", loaded from Resources under
            // LocalizeConversations.
            path = "LocalizeConversations/" + conFile + "_" + culture;

            // Set before loading, so it changes even when the read then fails.
            conversationType = conType;

            TextAsset asset = Resources.Load<TextAsset>(path);

            using (MemoryStream stream = new MemoryStream(asset.bytes))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<Conversations>));
                    // The XML holds a list of Conversations groups, and the first one whose
                    // ConType matches is used. A missing asset or missing type throws here, and
                    // the catch then returns false.
                    conversation = ((List<Conversations>)serializer.Deserialize(reader)).FirstOrDefault(o => o.ConType == conType).Conversation;
                }
            }

            return true;
        }
        catch (Exception ex)
        {
            // Failures are sent as an Analytics custom event carrying the file, type, culture and
            // path, and are also logged.
            string eventName = "ReadConversationException";

            Dictionary<string, object> dictionaryEvent = new Dictionary<string, object>();
            dictionaryEvent.Add("ConFile", conFile);
            dictionaryEvent.Add("ConType", conType);
            dictionaryEvent.Add("Culture", culture);
            dictionaryEvent.Add("Path", path);
            Analytics.CustomEvent(eventName, dictionaryEvent);

            Debug.LogException(ex);
        }

        return false;
    }

    private bool initFirstDialog(ConversationFile conFile, ConversationType conType)
    {
        try
        {
            // Entry 0 is always shown as text, whatever its category.
            if (readConversation(conFile, conType) == true)
            {
                initCharacters();

                setCharacterTalking(0);
                // Tabs and raw newlines from the XML layout are stripped, and each '§' becomes a
                // real line break.
                Typewriter.PendingText = conversation[0].Text.Replace("\t", string.Empty).Replace("\n", string.Empty).Replace('§', '\n');
                Typewriter.ShowText();

                IsTextLocked = false;

                return true;
            }
        }
        catch (Exception ex)
        {
            // Exceptions from an empty list or from model setup are logged and reported as false.
            Debug.LogException(ex);
        }

        return false;
    }

    private void initCharacters()
    {
        // Entry 0 sets the starting layout: two models if both sides are set, one left model if
        // only the left is set, and none if the left is Empty, even when a right character is
        // given.
        if (conversation[0].CharacterLeft != KawaiiCharacter.Empty)
        {
            if (conversation[0].CharacterRight != KawaiiCharacter.Empty)
            {
                setupDoubleModel(ref characterLeft, conversation[0].CharacterLeft, true);
                setupDoubleModel(ref characterRight, conversation[0].CharacterRight, false);
            }
            else
            {
                setupSingleModel(0);
            }
        }
        else
        {
            if (characterLeft != null)
            {
                destroyModel(ref characterLeft, false);
            }
            if (characterRight != null)
            {
                destroyModel(ref characterRight, false);
            }
        }
    }

    private ConversationCategory showNext()
    {
        // Moves to the next entry while one remains. Once the index is -1 it stays -1, so every
        // further call returns Close. With 3 entries and the index at 2, the index becomes -1.
        if ((conversationIndex != -1) && (conversation.Count > (conversationIndex + 1)))
        {
            conversationIndex++;
        }
        else
        {
            conversationIndex = -1;
        }

        if (conversationIndex != -1)
        {
            if (conversation[conversationIndex].Category == ConversationCategory.Text)
            {
                // An Empty left character clears both models, even when a right character is set.
                if (conversation[conversationIndex].CharacterLeft != KawaiiCharacter.Empty)
                {
                    setCharacters();
                }
                else
                {
                    if (characterLeft != null)
                    {
                        destroyModel(ref characterLeft, false);
                    }
                    if (characterRight != null)
                    {
                        destroyModel(ref characterRight, false);
                    }
                }

                setCharacterTalking(conversationIndex);
                Typewriter.PendingText = conversation[conversationIndex].Text.Replace("\t", string.Empty).Replace("\n", string.Empty).Replace('§', '\n');
                Typewriter.ShowText();

                return ConversationCategory.Text;
            }
            else
            {
                // Non-text entries are returned without changing the display. The caller then
                // reads their Text as the event spec.
                return conversation[conversationIndex].Category;
            }
        }
        else
        {
            if (characterLeft != null)
            {
                // At the end, both models fade out with destroyImmediatly set to true; removals in
                // the middle of a conversation pass false.
                destroyModel(ref characterLeft, true);
            }
            if (characterRight != null)
            {
                destroyModel(ref characterRight, true);
            }

            return ConversationCategory.Close;
        }
    }

    private void setCharacters()
    {
        // Reached only when the left character is set. A right character selects the two-model
        // layout.
        if (conversation[conversationIndex].CharacterRight != KawaiiCharacter.Empty)
        {
            setupDoubleModel(ref characterLeft, conversation[conversationIndex].CharacterLeft, true);
            setupDoubleModel(ref characterRight, conversation[conversationIndex].CharacterRight, false);
        }
        else
        {
            setupSingleModel(conversationIndex);
        }
    }

    private void setCharacterTalking(int conIndex)
    {
        // The name tag changes only when the speaker differs from the previous entry. Entry 0
        // therefore never sets it, and a repeated speaker keeps the tag already shown. An Empty
        // speaker hides the tag.
        if (conversation[conIndex].CharacterTalking != KawaiiCharacter.Empty)
        {
            // Only set the character-tag (NameImage) if the participant changes...
            if ((conIndex > 0) && (conversation[conIndex].CharacterTalking != conversation[conIndex - 1].CharacterTalking))
            {
                CharacterNameImage.gameObject.SetActive(true);
                CharacterNameImage.sprite = Resources.Load<Sprite>("Textbox/textboxTail");
                // The tag shows the KawaiiCharacter member name.
                CharacterNameText.text = conversation[conIndex].CharacterTalking.ToString();
            }
        }
        else
        {
            CharacterNameImage.gameObject.SetActive(false);
        }
    }

    private void processEvent(bool closeTextbox)
    {
        ConversationEvent conEvent;
        string param = string.Empty;

        if (closeTextbox == false)
        {
            // Event entries store their event in Text as "Name" or "Name:param". For example,
            // "ShowBoost:x" gives ShowBoost with param "x". Only the text between the first and
            // second colon becomes the param. The name must match a ConversationEvent member, or
            // Enum.Parse throws.
            if (conversation[conversationIndex].Text.Contains(":"))
            {
                string[] parts = conversation[conversationIndex].Text.Split(':');

                conEvent = (ConversationEvent)Enum.Parse(typeof(ConversationEvent), parts[0]);
                param = parts[1];
            }
            else
            {
                conEvent = (ConversationEvent)Enum.Parse(typeof(ConversationEvent), conversation[conversationIndex].Text);
            }
        }
        else
        {
            // Close is forced when the list ran out or when the entry's category was Close.
            conEvent = ConversationEvent.Close;
        }

        // Perform normal close or specific event...
        switch (conEvent)
        {
            case ConversationEvent.StartLevel:
                // StartLevel passes the param on and does not mark the dialog as read.
                OnConversationEvent(new ConversationEventArgs(ConversationEvent.StartLevel, param));
                break;
            case ConversationEvent.ShowTutorial:
                // ShowTutorial and Close save the read flag before raising the event, so handlers
                // can already see it.
                saveDialogAsRead();
                OnConversationEvent(new ConversationEventArgs(ConversationEvent.ShowTutorial));
                break;
            case ConversationEvent.ShowBoost:
                // Locks taps until ForceNextText or a new conversation unlocks the box.
                IsTextLocked = true;
                OnConversationEvent(new ConversationEventArgs(ConversationEvent.ShowBoost, param));
                break;
            case ConversationEvent.Close:
                saveDialogAsRead();
                OnConversationEvent(new ConversationEventArgs(ConversationEvent.Close));
                break;
        }
    }

    private void setupSingleModel(int conIndex)
    {
        // Creates the left model if it is missing, then matches its expression and removes any
        // right model.
        if (characterLeft == null)
        {
            createModel(ref characterLeft, conversation[conIndex].CharacterLeft);
        }
        else if (characterLeft.Character != conversation[conIndex].CharacterLeft)
        {
            reCreateModel(ref characterLeft, conversation[conIndex].CharacterLeft);
        }
        // The expression is changed only when it differs, so an unchanged expression causes no
        // call.
        if (characterLeft.Expression != conversation[conIndex].ExpressionLeft)
        {
            characterLeft.ChangeExpression(conversation[conIndex].ExpressionLeft);
        }

        if (characterRight != null)
        {
            destroyModel(ref characterRight, false);
        }
    }

    private void setupDoubleModel(ref KawaiiLive2DCharacter charObject, KawaiiCharacter character, bool isLeftSide)
    {
        // Makes sure charObject exists for the requested character, and calls moveModel with the
        // requested side on every path.
        if (charObject == null)
        {
            createModel(ref charObject, character);
            moveModel(ref charObject, isLeftSide);
        }
        else if (character != charObject.Character)
        {
            reCreateModel(ref charObject, character);
            moveModel(ref charObject, isLeftSide);
        }
        else
        {
            moveModel(ref charObject, isLeftSide);
        }
    }

    private void createModel(ref KawaiiLive2DCharacter charObject, KawaiiCharacter character)
    {
        // Instantiates the model prefab, assigns the character through the ref parameter and
        // starts the fade-in as a coroutine on this component.
        GameObject model = Instantiate(Resources.Load<GameObject>("Prefabs/Live2DModels/Riko/Riko"));

        charObject = model.GetComponent<KawaiiLive2DCharacter>();
        charObject.Character = character;

        StartCoroutine(charObject.FadeIn());

        Debug.LogWarning("Created model");
    }

    private void reCreateModel(ref KawaiiLive2DCharacter charObject, KawaiiCharacter character)
    {
        Debug.LogWarning("ReCreated model");
    }

    private void destroyAllModels()
    {
        if (characterLeft != null)
        {
            // Destroys the model objects outright instead of fading them out.
            Destroy(characterLeft.gameObject);
        }
        if (characterRight != null)
        {
            Destroy(characterRight.gameObject);
        }
    }

    private void destroyModel(ref KawaiiLive2DCharacter charObject, bool destroyImmediatly)
    {
        // The caller's field is cleared at once, while the fade-out coroutine started on this
        // component still holds the model.
        StartCoroutine(charObject.FadeOut(destroyImmediatly));
        charObject = null;

        Debug.LogWarning("Destroyed model");
    }

    private void moveModel(ref KawaiiLive2DCharacter charObject, bool isLeftSide)
    {
    }

    private void saveDialogAsRead()
    {
        // Stores 1 under "DialogRead_" plus the ConversationType member name and saves PlayerPrefs
        // immediately.
        PlayerPrefs.SetInt("DialogRead_" + conversationType, 1);
        PlayerPrefs.Save();
    }
}
