using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The player's local data. Every value lives in PlayerPrefs: counters and times under their own
/// name (e.g. "Gems", "BoostBomb", "NewLifeAvailableTime"), per-level values under "Score" +
/// level, "LevelStars" + level and "UpdatedLevelData" + level, and the lists as JSON. Setters
/// only change PlayerPrefs; SaveData, a pause or quit writes them to disk. The Add, Remove,
/// Progress and Mark methods write to disk at once.
/// </summary>
public class KawaiiDataManager : MonoBehaviour
{
	public static KawaiiDataManager Instance;

	public bool IsLoaded { get; private set; }

	/// <summary>
	/// A negative amount means the balance is unknown; a new player starts at 0.
	/// </summary>
	public int Gems
	{
		get { return PlayerPrefs.GetInt("Gems", 0); }
		set { PlayerPrefs.SetInt("Gems", value); }
	}

	/// <summary>
	/// Gems added (positive) or spent (negative) that the server has not got yet.
	/// </summary>
	public int GemsChangeWhileOffline
	{
		get { return PlayerPrefs.GetInt("GemsChangeWhileOffline", 0); }
		set { PlayerPrefs.SetInt("GemsChangeWhileOffline", value); }
	}

	public int Lifes
	{
		get { return PlayerPrefs.GetInt("Lifes", 0); }
		set { PlayerPrefs.SetInt("Lifes", value); }
	}

	public int BoostBomb
	{
		get { return PlayerPrefs.GetInt("BoostBomb", 0); }
		set { PlayerPrefs.SetInt("BoostBomb", value); }
	}

	public int BoostColorful_bomb
	{
		get { return PlayerPrefs.GetInt("BoostColorful_bomb", 0); }
		set { PlayerPrefs.SetInt("BoostColorful_bomb", value); }
	}

	public int BoostExtraMoves
	{
		get { return PlayerPrefs.GetInt("BoostExtraMoves", 0); }
		set { PlayerPrefs.SetInt("BoostExtraMoves", value); }
	}

	public int BoostExtraTime
	{
		get { return PlayerPrefs.GetInt("BoostExtraTime", 0); }
		set { PlayerPrefs.SetInt("BoostExtraTime", value); }
	}

	public int BoostHand
	{
		get { return PlayerPrefs.GetInt("BoostHand", 0); }
		set { PlayerPrefs.SetInt("BoostHand", value); }
	}

	public int BoostPackages
	{
		get { return PlayerPrefs.GetInt("BoostPackages", 0); }
		set { PlayerPrefs.SetInt("BoostPackages", value); }
	}

	public int BoostRandom_color
	{
		get { return PlayerPrefs.GetInt("BoostRandom_color", 0); }
		set { PlayerPrefs.SetInt("BoostRandom_color", value); }
	}

	public int BoostStripes
	{
		get { return PlayerPrefs.GetInt("BoostStripes", 0); }
		set { PlayerPrefs.SetInt("BoostStripes", value); }
	}

	/// <summary>
	/// Deadline of the next life; DateTime.MinValue means no countdown.
	/// </summary>
	public DateTime NewLifeAvailableTime
	{
		get { return getTime("NewLifeAvailableTime"); }
		set { setTime("NewLifeAvailableTime", value); }
	}

	/// <summary>
	/// When the game was last paused or quit; DateTime.MinValue for a new player.
	/// </summary>
	public DateTime DateOfExit
	{
		get { return getTime("DateOfExit"); }
	}

	public DateTime LastFreeSpinTime
	{
		get { return getTime("LastFreeSpinTime"); }
		set { setTime("LastFreeSpinTime", value); }
	}

	public int LatestReachedLevel
	{
		get { return PlayerPrefs.GetInt("LatestReachedLevel", 1); }
		set { PlayerPrefs.SetInt("LatestReachedLevel", value); }
	}

	public int FortuneWheelChainLevel
	{
		get { return PlayerPrefs.GetInt("FortuneWheelChainLevel", 0); }
		set { PlayerPrefs.SetInt("FortuneWheelChainLevel", value); }
	}

	/// <summary>
	/// Index 0 to 6 of the next daily reward.
	/// </summary>
	public int DailyRewardLastRewardedDay
	{
		get { return PlayerPrefs.GetInt("DailyRewardLastRewardedDay", 0); }
		set { PlayerPrefs.SetInt("DailyRewardLastRewardedDay", value); }
	}

	/// <summary>
	/// Time the last daily reward was claimed; DateTime.MinValue for a new player.
	/// </summary>
	public DateTime DailyRewardTimeSinceLastReward
	{
		get { return getTime("DailyRewardTimeSinceLastReward"); }
		set { setTime("DailyRewardTimeSinceLastReward", value); }
	}

	public void Awake()
	{
		Instance = this;
	}

	public void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			SaveData();
		}
	}

	public void OnApplicationQuit()
	{
		SaveData();
	}

	/// <summary>
	/// A new player (nothing stored yet) gets full lives.
	/// </summary>
	public void LoadData()
	{
		if (!PlayerPrefs.HasKey("Lifes"))
		{
			Lifes = InitScript.Instance.CapOfLife;
		}

		IsLoaded = true;
	}

	/// <summary>
	/// Also marks the time the game was last left: the server time when it is known, else the
	/// device clock (UTC, like the offline server time).
	/// </summary>
	public void SaveData()
	{
		if (ServerTime.Now != DateTime.MinValue)
		{
			setTime("DateOfExit", ServerTime.Now);
		}
		else
		{
			setTime("DateOfExit", DateTime.UtcNow);
		}
		PlayerPrefs.Save();
	}

	public int GetLevelScore(int level)
	{
		return PlayerPrefs.GetInt("Score" + level, 0);
	}

	public void AddLevelScore(int level, int score)
	{
		PlayerPrefs.SetInt("Score" + level, score);
		PlayerPrefs.Save();
	}

	public int GetLevelStars(int level)
	{
		return PlayerPrefs.GetInt("LevelStars" + level, 0);
	}

	public void AddLevelStars(int level, int stars)
	{
		PlayerPrefs.SetInt("LevelStars" + level, stars);
		PlayerPrefs.Save();
	}

	public void RemoveLevelStars(int level)
	{
		PlayerPrefs.SetInt("LevelStars" + level, 0);
		PlayerPrefs.Save();
	}

	public bool LevelAlreadyRewarded(int level)
	{
		return readList<int>("RewardedLevels").Contains(level);
	}

	public void AddRewardedLevel(int level)
	{
		List<int> levels = readList<int>("RewardedLevels");
		if (!levels.Contains(level))
		{
			levels.Add(level);
			writeList("RewardedLevels", levels);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The level text stored from remote settings, or an empty string when there is none.
	/// </summary>
	public string GetUpdatedLevelData(int level)
	{
		return PlayerPrefs.GetString("UpdatedLevelData" + level, string.Empty);
	}

	public void AddUpdatedLevelData(int level, string levelText)
	{
		PlayerPrefs.SetString("UpdatedLevelData" + level, levelText);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Marks a value (a BoostType name) as changed while offline.
	/// </summary>
	public void AddWhileOfflineItem(string key)
	{
		List<string> items = readList<string>("WhileOfflineItems");
		if (!items.Contains(key))
		{
			items.Add(key);
			writeList("WhileOfflineItems", items);
		}
		PlayerPrefs.Save();
	}

	public void RemoveWhileOfflineItem(string key)
	{
		List<string> items = readList<string>("WhileOfflineItems");
		if (items.Remove(key))
		{
			writeList("WhileOfflineItems", items);
		}
		PlayerPrefs.Save();
	}

	public bool GetValueChangesWhileOffline(string key)
	{
		return readList<string>("WhileOfflineItems").Contains(key);
	}

	/// <summary>
	/// Returns false, and adds nothing, when a message with the same RequestID is already stored.
	/// </summary>
	public bool AddAskForLifeMessage(AskForLifeMessages message)
	{
		List<AskForLifeMessages> messages = readList<AskForLifeMessages>("AskForLifeMessages");
		if (messages.Exists(m => m.RequestID == message.RequestID))
		{
			return false;
		}

		messages.Add(message);
		writeList("AskForLifeMessages", messages);
		PlayerPrefs.Save();
		return true;
	}

	/// <summary>
	/// The messages still waiting to be tapped; a tapped one has reached its done status.
	/// </summary>
	public List<AskForLifeMessages> GetAskForLifeMessages()
	{
		return readList<AskForLifeMessages>("AskForLifeMessages").FindAll(m => m.Status < doneStatus(m.Type));
	}

	public void ProgressAskForLifeMessage(string requestId, int status)
	{
		List<AskForLifeMessages> messages = readList<AskForLifeMessages>("AskForLifeMessages");
		AskForLifeMessages message = messages.Find(m => m.RequestID == requestId);
		if (message != null)
		{
			message.Status = status;
			writeList("AskForLifeMessages", messages);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The referred messages stored before sign-in (no referred id yet) become the signed-in
	/// user's, and the user's own links are dropped. Returns the messages to send.
	/// </summary>
	public List<AskForLifeMessages> SignQueuedAskForLifeMessages(string userId, string userName)
	{
		List<AskForLifeMessages> messages = readList<AskForLifeMessages>("AskForLifeMessages");
		Predicate<AskForLifeMessages> queued = m => m.Type == KawaiiMessageType.MessageAskForLifeReferred && string.IsNullOrEmpty(m.ReferredID);
		messages.RemoveAll(m => queued(m) && m.ReferrerID == userId);
		List<AskForLifeMessages> signed = messages.FindAll(queued);
		foreach (AskForLifeMessages message in signed)
		{
			message.ReferredID = userId;
			message.ReferredName = userName;
		}
		writeList("AskForLifeMessages", messages);
		PlayerPrefs.Save();
		return signed;
	}

	/// <summary>
	/// A code that is already stored is not added again.
	/// </summary>
	public void AddPromoCode(PromoCode code)
	{
		List<PromoCode> codes = readList<PromoCode>("PromoCodes");
		if (!codes.Exists(c => c.Code == code.Code))
		{
			codes.Add(code);
			writeList("PromoCodes", codes);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// With onlyUnseen, only the codes not yet marked as seen.
	/// </summary>
	public List<PromoCode> GetPromoCodes(bool onlyUnseen)
	{
		List<PromoCode> codes = readList<PromoCode>("PromoCodes");
		if (onlyUnseen)
		{
			return codes.FindAll(c => c.Seen == 0);
		}
		return codes;
	}

	public void MarkPromoCodeAsSeen(string code)
	{
		List<PromoCode> codes = readList<PromoCode>("PromoCodes");
		PromoCode promoCode = codes.Find(c => c.Code == code);
		if (promoCode != null)
		{
			promoCode.Seen = 1;
			writeList("PromoCodes", codes);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Tapping a referred message moves it to status 1, any other ask-for-life message to 2.
	/// </summary>
	private int doneStatus(KawaiiMessageType type)
	{
		if (type == KawaiiMessageType.MessageAskForLifeReferred)
		{
			return 1;
		}
		return 2;
	}


	private DateTime getTime(string key)
	{
		string value = PlayerPrefs.GetString(key, string.Empty);
		if (string.IsNullOrEmpty(value))
		{
			return DateTime.MinValue;
		}
		return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
	}

	private void setTime(string key, DateTime value)
	{
		PlayerPrefs.SetString(key, value.ToString("o", CultureInfo.InvariantCulture));
	}

	private List<T> readList<T>(string key)
	{
		string json = PlayerPrefs.GetString(key, string.Empty);
		if (string.IsNullOrEmpty(json))
		{
			return new List<T>();
		}
		return JsonConvert.DeserializeObject<List<T>>(json);
	}

	private void writeList<T>(string key, List<T> list)
	{
		PlayerPrefs.SetString(key, JsonConvert.SerializeObject(list));
	}
}
