/*
 * Drives a fortune wheel panel: enabling it sets the localized chain-reset button label and plays
 * the opening swish, OnFinished reveals the timer and chain holders with a short overshoot tween,
 * and CloseMenu hides them again. CloseMenu, reached from the Escape key or other callers, does
 * nothing while FortuneWheelManager.InAction is true, and it puts both holders back at fixed local
 * Y values so that the next OnFinished tween starts from the same place.
 */
using DG.Tweening;
using SmartLocalization;
using UnityEngine;

public class AnimationManagerFoxWheel : MonoBehaviour, IAnimationManager
{
    public Transform TimerHolder;
    public Transform ChainHolder;
    public TMPro.TextMeshProUGUI ChainLevelButtonText;

    public void OnEnable()
    {
        setUI();
        SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[0]);
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) CloseMenu();
    }

    public void OnFinished()
    {
        TimerHolder.gameObject.SetActive(true);
        ChainHolder.gameObject.SetActive(true);

        // Each holder moves past its target and settles back 30 units: the timer goes to 458.2 in
        // 0.25 s, then down to 428.2 in 0.1 s; the chain holder mirrors this downward, to -500.3
        // then -470.3.
        Sequence seqTimerHolderTween = DG.Tweening.DOTween.Sequence();
        seqTimerHolderTween.Append(TimerHolder.DOLocalMoveY(458.2f, 0.25f));
        seqTimerHolderTween.Append(TimerHolder.DOLocalMoveY(428.2f, 0.1f));

        Sequence seqChainHolderTween = DG.Tweening.DOTween.Sequence();
        seqChainHolderTween.Append(ChainHolder.DOLocalMoveY(-500.3f, 0.25f));
        seqChainHolderTween.Append(ChainHolder.DOLocalMoveY(-470.3f, 0.1f));
    }

    public void PlaySoundButton()
    {
    }

    public void SwishSound()
    {
    }

    public void CloseMenu()
    {
        if (!FortuneWheelController.Instance.FortuneWheelManager.InAction)
        {
            TimerHolder.gameObject.SetActive(false);
            ChainHolder.gameObject.SetActive(false);

            TimerHolder.localPosition = new Vector3(TimerHolder.localPosition.x, 291.0f, TimerHolder.localPosition.z);
            ChainHolder.localPosition = new Vector3(ChainHolder.localPosition.x, -175.0f, ChainHolder.localPosition.z);

            SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.swish[1]);
            gameObject.SetActive(false);
        }
    }

    private void setUI()
    {
        ChainLevelButtonText.text = LanguageManager.Instance.GetTextValue(MCLocalizeKeys.FortuneWheelResetChainLevel);
    }
}
