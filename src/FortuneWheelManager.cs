/*
 * Runs a fortune wheel spin from payment to reward. Go either uses a free spin or charges gems,
 * opening the gem shop when the player has too few. It starts the wheel turning, and one second
 * later it picks a winner locally and grants its prize by type. FixedUpdate turns the wheel on
 * each physics step, but only slows it once SetWinData has set a target segment. It then eases the
 * wheel toward that segment, and FinishRotation nudges it off segment edges before Done. Done
 * restores the buttons, shows the reward and advances the chain level saved in KawaiiDataManager,
 * which sets the next price and the prize quantities.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FortuneWheelManager : MonoBehaviour
{
	
	#region public variables

	/// <summary>
	/// Maps each chain level to its spin price in gems, from level 0 at 15 up to level 5 at 150.
	/// </summary>
	public Dictionary<int, int> SpinPrices = new Dictionary<int, int>() {
		{ 0, 15 },
		{ 1, 30 },
		{ 2, 60 },
		{ 3, 90 },
		{ 4, 120 },
		{ 5, 150 },
	};

	public FortuneWheelPointerManager Pointer;
	public Transform[] Bubbles;
	public FortuneWheelItemManager[] ItemsManagers;
	public Image[] Sectors;
	public GameObject GemsShop;
	public AnimationManagerInfoView InfoView;
	public ParticleSystem ChainEffect;
	// Buttons
	public Button CenterButton;

	public TMPro.TextMeshProUGUI CenterButtonFreeTitle, CenterButtonPrice;
	public GameObject CenterButtonContainer, CenterButtonPayObject;
	public RewardIcon rewardIcon;
	// timer
	public GameObject TimerObject;
	public TMPro.TextMeshProUGUI TimerHours, TimerMins, TimerSecs;

	[HideInInspector]
	public bool InAction;
	/// <summary>
	/// Set to true when a spin raises the chain level, and cleared by AnimateChainProgression.
	/// </summary>
	public bool WaitingForChainAnimation;
	#endregion


	#region private variables

	// spin segment
	float _rotateStartSpeed, _rotateCurrentSpeed, _pointerWheelDelta = 36f, _pointerWheelShift = 18f;
	/// <summary>
	/// _targetItemNum is the zero-based index of the winning segment, and each segment spans
	/// _pointerWheelDelta (36) degrees.
	/// </summary>
	int _targetItemNum, _targetItemQty;
	bool _allowRotate, _allowSpeedChange;
	/// <summary>
	/// Zero means the final deceleration rate has not been chosen yet.
	/// </summary>
	float _fixedSpeedChange;
	/// <summary>
	/// Kept so that ResetChainLevel can kill a chain tween that is still running.
	/// </summary>
	Sequence chainProgressionAnimation;
	#endregion

	/// <summary>
	/// The price and chain level must be read before the wheel items are set, because all three
	/// come from the saved chain level.
	/// </summary>
	public void Init()
	{
		ChainEffect.enableEmission = false;

		setSpinPrice();
		setChainProgress();

		setWheelSections();
		setInitialTimer();

		CenterButton.interactable = true;

		InAction = false;
	}

	public void Go()
	{
		// A paid spin needs at least SpinPrice gems, and the gems are spent before the wheel
		// starts.
		if(FortuneWheelController.Instance.WheelState != FortuneWheelState.FreeSpinAvailable)
        {
			if(FortuneWheelController.Instance.SpinPrice > KawaiiDataManager.Instance.Gems)
            {
				buyGems();
				return;
			}
			else
            {
				InitScript.Instance.SpendGems(FortuneWheelController.Instance.SpinPrice); 
			}
		}
		// to close
		FortuneWheelController.Instance.CloseButton.SetActive(false);

		// update speed
		_rotateStartSpeed = 2.5f + (Random.Range(0.5f, 1f));
		// The start speed drawn on the line above is between 3.0 and 3.5 degrees per physics step,
		// and it stays constant until SetWinData allows slowing.
		_rotateCurrentSpeed = _rotateStartSpeed;
		_allowRotate = true;
		_allowSpeedChange = false;
		_fixedSpeedChange = 0f;

		if (FortuneWheelController.Instance.WheelState == FortuneWheelState.FreeSpinAvailable)
		{
			// A free spin drops the chain back to level 0 first, so the prize quantities on the
			// wheel show their level-0 values.
			ResetChainLevel();
			displayAndSaveNewChainLevel(0);
			// sending request to update free spin time
			NetworkManager.Instance.DataManager.SetLastFreeSpinTime((bool value) =>
			{
				if (value)
				{
					Debug.Log("Saved last free spin time!");
				}
				else
				{
					Debug.LogError("Saving last free spin time failed!");
				}
			});
			FortuneWheelController.Instance.GetRestoreTime();
		}

		FortuneWheelController.Instance.ResetChainLevelObject.SetActive(false);
		// invoke local win generation
		Invoke("GetWinDataLocal", 1f);
		// change bubbles animations
		UpdateBubblesView(true);
		// disable setting show and center button
		CenterButtonContainer.SetActive(false);
		CenterButton.interactable = false;
		// Stays true until Done runs after the wheel has stopped.
		InAction = true;
	}

	void setSpinPrice()
    {
		// When the level is missing from SpinPrices, TryGetValue writes 0 into SpinPrice.
		SpinPrices.TryGetValue(KawaiiDataManager.Instance.FortuneWheelChainLevel, out FortuneWheelController.Instance.SpinPrice);

		CenterButtonPrice.text = FortuneWheelController.Instance.SpinPrice.ToString();
	}

	void setChainProgress()
    {
		FortuneWheelController.Instance.ChainProgress.value = KawaiiDataManager.Instance.FortuneWheelChainLevel;
		FortuneWheelController.Instance.ChainLevelText.text = KawaiiDataManager.Instance.FortuneWheelChainLevel.ToString();
		// The reset-chain control is shown only when the level is at least 1.
		if(FortuneWheelController.Instance.ChainProgress.value < 1f)
        {
			FortuneWheelController.Instance.ResetChainLevelObject.SetActive(false);
		}
		else
        {
			FortuneWheelController.Instance.ResetChainLevelObject.SetActive(true);
		}
	}

	void setWheelSections()
    {
		for (int i = 0; i < ItemsManagers.Length; i++)
        {
			// When there are fewer options than item managers, the extra managers are left as they
			// are.
			if(FortuneWheelController.Instance.WheelOptions.Count > i)
            {
				ItemsManagers[i].Init(FortuneWheelController.Instance.WheelOptions[i], KawaiiDataManager.Instance.FortuneWheelChainLevel);
			}
		}
	}

	void setInitialTimer()
	{
		// DateTime.MinValue means no free-spin time is known, so only paid spins are offered.
		if(FortuneWheelController.Instance.FreeSpinAvailableTime > System.DateTime.MinValue)
        {
			if((FortuneWheelController.Instance.FreeSpinAvailableTime - ServerTime.Now).TotalSeconds > 0)
            {
				EnableNormalSpins();
			}
            else
            {
				EnableFreeSpin();
			}
		}
		else
        {
			DisableFreeSpins();
		}
	}

	void buyGems()
    {		
		// sound
		SoundBase.Instance.AudioSource.PlayOneShot(SoundBase.Instance.click);
		// The shop opens only when the player is authenticated and in-app purchasing is ready;
		// otherwise an info message is shown or the connection panel opens.
		if (NetworkManager.Instance != null && ConnectionManager.Instance.IsAuthenticated)
		{
			if (UnityInAppsIntegration.Instance != null && UnityInAppsIntegration.Instance.IsInitialized())
			{
				AnimationManagerGemsShop.BuySource = MCBuyGemsSource.FortuneWheel;
				GemsShop.SetActive(true);
			}
			else
			{
				InfoView.SetInfoText(MCLocalizeKeys.InAppStoreNotInitializedText, InfoSpriteType.Confused);
				InfoView.gameObject.SetActive(true); // always call before start animation
				if (UnityInAppsIntegration.Instance != null)
				{
					// try to initialize again
					UnityInAppsIntegration.Instance.InitializePurchasing();
				}
			}
		}
		else
		{
			GUIEventsNoConnection.Instance.OpenConnectionInfo();
		}
	}

	void displayAndSaveNewChainLevel(int newChainLevel)
    {
		for (int i = 0; i < ItemsManagers.Length; i++)
		{
			if (FortuneWheelController.Instance.WheelOptions.Count > i)
			{
				ItemsManagers[i].ChangeQuantity(
					FortuneWheelController.Instance.WheelOptions[i], 
					newChainLevel
				);
			}
		}

		// update and save chain progress
		FortuneWheelController.Instance.ChainLevelText.text = newChainLevel.ToString();
		// Writing the level to KawaiiDataManager is what carries the chain over to the next spin.
		KawaiiDataManager.Instance.FortuneWheelChainLevel = newChainLevel;
	}

	void GetWinDataLocal()
	{
		// The prize is chosen and granted before the wheel stops turning, and the spin animation
		// only shows the result.
		FortuneOption winnerOption = FortuneWheelController.Instance.GetWinnerOptionByChance();
		int quantity = getChainQuantity(winnerOption);

		FortuneWheelController.Instance.WinnerServerResponseParse(winnerOption.Id, quantity);
		handleFortuneResult(winnerOption.Type, winnerOption.Name, quantity);
	}

    int getChainQuantity(FortuneOption winnerOption)
    {
        // Levels 1 to 5 select Qty1 to Qty5, and any other level, including 0, uses Qty0.
        switch (KawaiiDataManager.Instance.FortuneWheelChainLevel)
        {
			case 1:
				return winnerOption.Qty1;
			case 2:
				return winnerOption.Qty2;
			case 3:
				return winnerOption.Qty3;
			case 4:
				return winnerOption.Qty4;
			case 5:
				return winnerOption.Qty5;
			default:
				return winnerOption.Qty0;
		}
    }

	void handleFortuneResult(FortuneType type, string name, int quantity)
    {
		switch (type)
		{
			// The option name must exactly match a BoostType member name, or Enum.Parse throws.
			case FortuneType.Booster:
				// add
				BoostType boostType = (BoostType)System.Enum.Parse(typeof(BoostType), name);
				InitScript.Instance.BuyBoost(boostType, 0, quantity, true);
				break;
			case FortuneType.Reward:
				// add
				handleFortuneRewardWin(name, quantity);
				break;
			case FortuneType.Special:
				// add
				handleFortuneSpecialWin(name);
				break;
		}
	}

    void handleFortuneRewardWin(string name, int quantity)
    {
		// Of the reward names, only "Lifes" grants anything.
		if(name == "Lifes")
        {
			InitScript.Instance.AddLife(quantity, true);
        }
	}

	void handleFortuneSpecialWin(string name)
    {
        // Grants three of each of seven boost types plus three lives.
        if (name == "Jackpot")
        {
			InitScript.Instance.BuyBoost(BoostType.Bomb, 0, 3, false);
			InitScript.Instance.BuyBoost(BoostType.Colorful_bomb, 0, 3, false);
			InitScript.Instance.BuyBoost(BoostType.ExtraMoves, 0, 3, false);
			InitScript.Instance.BuyBoost(BoostType.Hand, 0, 3, false);
			InitScript.Instance.BuyBoost(BoostType.Packages, 0, 3, false);
			InitScript.Instance.BuyBoost(BoostType.Random_color, 0, 3, false);
			InitScript.Instance.BuyBoost(BoostType.Stripes, 0, 3, true);
			InitScript.Instance.AddLife(3, true);
		}
    }

	public void SetWinData(int itemId, int quantity)
	{
		_allowSpeedChange = true;
		// itemId counts from 1 and is stored zero-based, so id 4 targets segment 3.
		_targetItemNum = itemId - 1;
		_targetItemQty = quantity;
	}

	void FixedUpdate()
	{
		// In the fast phase, the slowdown rate falls in tiers once slowing is allowed: 0.0068 per
		// step above 2.5, 0.01015 above 2, then 0.0135.
		if (_allowRotate && _rotateCurrentSpeed > 1.5f)
		{
			// spin wheel
			transform.Rotate(0, 0, -_rotateCurrentSpeed);

			if (_allowSpeedChange)
			{
				if (_rotateCurrentSpeed > 2.5f)
				{
					_rotateCurrentSpeed -= 0.0068f;
				}
				else if(_rotateCurrentSpeed > 2f)
				{
					_rotateCurrentSpeed -= 0.01015f;
				}
				else
				{
					_rotateCurrentSpeed -= 0.0135f;
				}
			}

			// rotate bubbles
			FixBubbles();
			// rotate pointer
			FixPointer();
		}

		// In the slow phase, at or below 1.5, the speed holds until GetFixedSpeedChange returns a
		// nonzero rate.
		if (_allowRotate && _rotateCurrentSpeed <= 1.5f)
		{
			// spin wheel
			transform.Rotate(0, 0, -_rotateCurrentSpeed);

			if(_fixedSpeedChange == 0f)
			{
				_fixedSpeedChange = GetFixedSpeedChange();
			}
			if(_fixedSpeedChange != 0f)
			{
				_rotateCurrentSpeed -= _fixedSpeedChange;
			}

			// rotate bubbles
			FixBubbles();
			// rotate pointer
			float pointerPosition = FixPointer();
			// correction 1
			if(_rotateCurrentSpeed > 0f && _rotateCurrentSpeed < 0.02f)
			{
				// For example, target index 3 gives 360 - 3*36 = 252 degrees; when nearly stopped
				// 14 or more degrees above it, the speed is raised by 0.005 to keep the wheel
				// moving.
				float targetAngle = 360 - (_targetItemNum * _pointerWheelDelta);

				Quaternion currentDirection = transform.localRotation;
				Vector3 euler = currentDirection.eulerAngles;

				if(euler.z - targetAngle >= 14f)
				{
					_rotateCurrentSpeed += 0.005f;
				}
				if (transform.localRotation.eulerAngles.z - targetAngle <= -14f)
				{
					// When the wheel is 14 degrees or more below the target, it is turned back by
					// 0.005 degrees, and the negative speed then ends the spin.
					_rotateCurrentSpeed = -0.005f;
					transform.Rotate(0, 0, -_rotateCurrentSpeed);
				}
			}

			// done
			if (_rotateCurrentSpeed <= 0f)
			{
				_allowRotate = false;
				// A pointer angle between 6 and 30 counts as clear of a segment edge; outside that
				// range, FinishRotation turns the wheel back into it.
				if(pointerPosition < 6f)
				{
					// correction 2
					StartCoroutine(FinishRotation(0.05f, 1f));
				}
				else if (pointerPosition > 30f)
				{
					// correction 2
					StartCoroutine(FinishRotation(0.025f, -1f));
				}
				else
				{
					Done();
				}
			}
		}
	}

	void FixBubbles()
	{
		// Each bubble gets the wheel's z angle negated.
		Vector3 rotation = transform.localRotation.eulerAngles;

		for (int i = 0; i < Bubbles.Length; i++)
		{
			Bubbles[i].localRotation = Quaternion.Euler(rotation.x, rotation.y, -rotation.z);
		}
	}

	float FixPointer()
	{
		// get rotation from current object
		Quaternion currentDirection = transform.localRotation;
		Vector3 euler = currentDirection.eulerAngles;
		float zAngle = euler.z;

		// pointer direction
		float pointerAngle = (Mathf.Abs(zAngle) + _pointerWheelShift) % _pointerWheelDelta;
		// The pointer angle repeats every segment; for example, z = 100 gives (100 + 18) % 36 =
		// 10.
		Pointer.UpdateRotation(pointerAngle);

		// colorify
		int finalSector = Mathf.FloorToInt((zAngle + _pointerWheelShift) / _pointerWheelDelta);
		// For z = 100, floor(118 / 36) = 3, and UpdateSectors enables Sectors[7].
		UpdateSectors(finalSector);

		// return current pointer rotation
		return pointerAngle;
	}

	void UpdateSectors(int sector)
	{
		// Sector 0 and sector 10 are the same segment (near 0/360 degrees), so both enable
		// Sectors[0].
		if (sector ==  0)
		{
			sector = 10;
		}
		for (int i = 0; i < Sectors.Length; i++)
		{
			Sectors[i].enabled = ((i ) == (10 - sector));
		}
	}
	float GetFixedSpeedChange()
	{
		// final angle

		float targetAngle = 360 - (_targetItemNum * _pointerWheelDelta);
		// Target index 0 gives 360 degrees, which is mapped to 0 to match the 0–360 range of
		// eulerAngles.
		if(targetAngle == 360f)
        {
			targetAngle = 0f;
        }
		Quaternion currentDirection = transform.localRotation;
		Vector3 euler = currentDirection.eulerAngles;

		float currentAngle = Mathf.Abs(euler.z);
		// check only if rotation was not finished
		if (Mathf.Abs(currentAngle) < targetAngle)
		{
			return 0f;
		}

		float delta = Mathf.Abs(transform.localRotation.eulerAngles.z) - targetAngle;
		
		// The rate is chosen only within 10 degrees past the target. From about 1.5, steps of
		// 0.003 take around 500 steps and about 375 degrees more travel, so the random part shifts
		// where the wheel stops.
		if (delta <= 10f)
		{
			return 0.003f + (Random.Range(-0.00007f, 0.00012f));
		}
		else
		{
			return 0f;
		}
	}
	IEnumerator FinishRotation(float speed, float direction)
	{
		// Each frame it turns by speed in the given direction. Speed drops only while the pointer
		// is between 6 and 30, so the wheel keeps moving until it is inside that range.
		while (speed > 0f)
		{
			yield return new WaitForEndOfFrame();
			transform.Rotate(0, 0, speed * direction);
			FixBubbles();
			float pointerAngle = FixPointer();
			// calculate
			if(pointerAngle > 6f && pointerAngle < 30f)
            {
				speed -= 0.3f * Time.deltaTime;
			}
		}
		Done();
	}

	/// <summary>
	/// A pending free-spin time shows the timer with the pay button; a free spin shows the free
	/// title, and with no time known only the pay button is shown.
	/// </summary>
	public void EnableNormalSpins()
	{
		TimerObject.SetActive(true);
		SetPayButton();
	}
	public void EnableFreeSpin()
	{
		TimerObject.SetActive(false);
		SetFreeButton();
	}
	public void DisableFreeSpins()
	{
		TimerObject.SetActive(false);
		SetPayButton();
	}

	public void ResetChainLevel()
	{
		// A running tween is killed so that it cannot drive the slider back up after the reset.
		if(chainProgressionAnimation != null && chainProgressionAnimation.IsPlaying())
        {
			chainProgressionAnimation.Kill();
		}
		ChainEffect.enableEmission = false;
		// reset values
		FortuneWheelController.Instance.ChainProgress.value = 0f;
		FortuneWheelController.Instance.ChainLevelText.text =  "0";

		// The price is reset to StartingPrice, not to the SpinPrices entry for level 0.
		FortuneWheelController.Instance.SpinPrice = FortuneWheelController.Instance.StartingPrice;
		CenterButtonPrice.text = FortuneWheelController.Instance.SpinPrice.ToString();

		FortuneWheelController.Instance.ResetChainLevelObject.SetActive(false);

		for (int i = 0; i < ItemsManagers.Length; i++)
		{
			if (FortuneWheelController.Instance.WheelOptions.Count > i)
			{
				ItemsManagers[i].ChangeQuantity(FortuneWheelController.Instance.WheelOptions[i], 0);
			}
		}

		KawaiiDataManager.Instance.FortuneWheelChainLevel = 0;
	}

	void SetFreeButton()
	{
		CenterButtonFreeTitle.enabled = true;
		CenterButtonPayObject.SetActive(false);
	}
	void SetPayButton()
	{
		CenterButtonFreeTitle.enabled = false;
		CenterButtonPayObject.SetActive(true);
	}

	void Done()
	{
		InAction = false;

		UpdateBubblesView(false);

		calculateNewChainLevel();

		rewardIcon.SetHeaderTextFoxWheel(_targetItemNum + 2, _targetItemQty);
		rewardIcon.SetIconSprite(_targetItemNum + 2);
		rewardIcon.gameObject.SetActive(true);
		CenterButtonPrice.text = FortuneWheelController.Instance.SpinPrice.ToString();

		// to close
		FortuneWheelController.Instance.CloseButton.SetActive(true);
		CenterButtonContainer.SetActive(true);
		CenterButton.interactable = true;
	}

	void calculateNewChainLevel()
    {
		int newChainLevel = 0;
		// A chain at 5 or more wraps back to 0; otherwise it rises by one, so value 2 becomes
		// level 3 with a price of 90.
		if(FortuneWheelController.Instance.ChainProgress.value >= 5f)
        {
			ResetChainLevel();
			newChainLevel = 0;
		}
        else // increase level
        {
			WaitingForChainAnimation = true;
			newChainLevel = (int)FortuneWheelController.Instance.ChainProgress.value + 1;
			SpinPrices.TryGetValue(newChainLevel, out FortuneWheelController.Instance.SpinPrice);
			FortuneWheelController.Instance.ResetChainLevelObject.SetActive(true);
		}

		displayAndSaveNewChainLevel(newChainLevel);
    }

	public void AnimateChainProgression()
    {
		chainProgressionAnimation = DOTween.Sequence();
		// After a 1-second delay, the slider tweens to the saved level over 2 seconds, and
		// particles play only during the tween.
		chainProgressionAnimation.SetDelay(1f);
		chainProgressionAnimation.AppendCallback(() => ChainEffect.enableEmission = true);
		chainProgressionAnimation.Append(FortuneWheelController.Instance.ChainProgress.DOValue(KawaiiDataManager.Instance.FortuneWheelChainLevel, 2f));
		chainProgressionAnimation.OnComplete(() => ChainEffect.enableEmission = false);


		// Cleared as soon as the sequence is built, not when it finishes.
		WaitingForChainAnimation = false;
	}

	void UpdateBubblesView(bool shouldIgnite)
    {
		for (int i = 0; i < Bubbles.Length; i++)
		{
			if (shouldIgnite)
			{
				// Every bubble needs a WheelFlameScript component.
				Bubbles[i].GetComponent<WheelFlameScript>().Ignite();
			}
			else
			{
				Bubbles[i].GetComponent<WheelFlameScript>().Extinguish();
			}
		}
	}

}
