using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using TMPro;

/// <summary>
/// Runs the match-3 game: the map and level states (gameStatus), the opened level and its board,
/// the end of a level and the character dialogs.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public delegate void GameStateEvents();
	public static event GameStateEvents OnEnterGame;
	public static event GameStateEvents OnLevelLoaded;
	public static event GameStateEvents OnMapState;
	public static event GameStateEvents OnMenuPlay;
	public static event GameStateEvents OnMenuComplete;

	public static LevelManager Instance;

	[Header("Scene")]
	public MapCamera MapCamera;
	public GameObject PrePlay;
	public GameObject GameField;
	public GameObject MenuComplete;
	public GameObject TutorialView;
	public GameObject FeedbackRequestView;
	public TextboxScript TextboxView;
	public ProgressBarScript ProgressBar;
	public GratzWordScript GratzWord;
	public GameObject TopPanelGradient;
	public GameObject BottomPanelGradient;
	// The HUD's target: blocks left to clear, or the score to reach.
	public TextMeshProUGUI TargetText;
	public HandTutorial HandTutorial;
	public StripesEffectScript StripesEffect;
	// Prefabs the board instantiates.
	public Item ItemPrefab;
	public PopupScoreScript PopupScore;
	public ComboMultiplierScript ComboMultiplier;

	public LevelDataLogic LevelDataLogic;
	// The open conversation box, null while none is open.
	public TextboxScript Textbox;
	public bool BlockSwitching;
	public bool IsComboWordShowing;

	[Header("Level")]
	public int currentLevel;
	public LIMIT limitType;
	// Moves or seconds left.
	public int Limit;
	public Target target;
	public int star1;
	public int star2;
	public int star3;
	public bool FillLevelOnStart;
	public int Score;
	// The reward won with the level, until the reward popup has shown it.
	public BoostType RewardType = BoostType.None;

	public int FailedCost = 10;
	public int ExtraFailedMoves = 5;
	public int ExtraFailedSecs = 30;
	public int ExtraMovesBoostUsed;
	public bool UsedExtraMovesFromAd;

	// Boosters to put on the board at level start.
	public int BoostPackage;
	public int BoostStriped;
	public int BoostColorfulBomb;
	public bool PendingStartLevelWithBoost;

	[Header("Shop")]
	// Store ids of the six gem packs, in the order of gemsProducts.
	public string[] InAppIDs = { "gems_pack_1", "gems_pack_2", "gems_pack_3", "gems_pack_4", "gems_pack_5", "gems_pack_6" };
	public GemProduct[] gemsProducts =
	{
		new GemProduct { Count = 50 },
		new GemProduct { Count = 110 },
		new GemProduct { Count = 240 },
		new GemProduct { Count = 500 },
		new GemProduct { Count = 1100 },
		new GemProduct { Count = 2500 }
	};

	private const int scorePerItem = 10;
	// Won levels from this one on open the feedback request until it is answered.
	private const int feedbackRequestLevel = 4;
	private const float hintSeconds = 5f;

	private GameState state = GameState.CreateMap;
	private LevelData levelData;
	private GameObject board;
	private float secondsPlayed;
	// The game field waits for the dialog before the level.
	private bool fieldAfterDialog;
	// Game time since the last move, for the hint hand.
	private float idleSeconds;


	/// <summary>
	/// Setting the state runs it, after the ad events of that state.
	/// </summary>
	public GameState gameStatus
	{
		get { return state; }
		set
		{
			state = value;
			InitScript.Instance.CheckAdsEvents(value);
			idleSeconds = 0;
			HandTutorial.gameObject.SetActive(false);

			switch (value)
			{
				case GameState.CreateMap:
					showMap();
					break;
				case GameState.PrepareGame:
					prepareGame();
					break;
				case GameState.WaitForPopup:
					waitForPopup();
					break;
				case GameState.Playing:
					secondsPlayed = 0;
					break;
				case GameState.GameOver:
					// The level is lost: back to the map.
					gameStatus = GameState.CreateMap;
					break;
			}
		}
	}

	/// <summary>
	/// The squares of the loaded level's board, row by row; null where the level has no square.
	/// </summary>
	public Square[] Squares
	{
		get { return levelData.SquaresArray; }
	}

	#region MonoBehaviour Functions

	public void Awake()
	{
		Instance = this;
	}

	public void Start()
	{
		LevelDataLogic = new LevelDataLogic();
	}

	public void Update()
	{
		// A time limit counts down one per second of play.
		if (state == GameState.Playing && limitType == LIMIT.TIME && Limit > 0)
		{
			secondsPlayed += Time.deltaTime;
			if (secondsPlayed >= 1f)
			{
				secondsPlayed -= 1f;
				Limit--;
				if (Limit == 0)
				{
					endLevel();
				}
			}
		}

		// With hints on, the hand shows a swap after some seconds without a move.
		if (state == GameState.Playing && Limit > 0)
		{
			idleSeconds += Time.deltaTime;
			if (idleSeconds >= hintSeconds && PlayerPrefs.GetInt("ShouldShowHints", 1) == 1)
			{
				HandTutorial.gameObject.SetActive(true);
			}
		}
	}

	#endregion


	#region Public Methods

	public void MenuPlayEvent()
	{
		if (OnMenuPlay != null)
		{
			OnMenuPlay();
		}
	}

	/// <summary>
	/// Takes the level stored as "OpenLevel" and lays its board.
	/// </summary>
	public void LoadLevel()
	{
		currentLevel = PlayerPrefs.GetInt("OpenLevel", 1);
		levelData = LevelDataLogic.GetLevelData(currentLevel);

		limitType = levelData.LimitType;
		Limit = levelData.Limit;
		target = levelData.Target;
		star1 = levelData.Star1;
		star2 = levelData.Star2;
		star3 = levelData.Star3;
		FillLevelOnStart = levelData.FillLevelOnStart;

		createBoard();
		showTarget();

		if (OnLevelLoaded != null)
		{
			OnLevelLoaded();
		}
	}

	/// <summary>
	/// The play menu's play button. Without lives the life shop opens instead.
	/// </summary>
	public void PlayLevel()
	{
		if (KawaiiDataManager.Instance.Lifes > 0)
		{
			gameStatus = GameState.PrepareGame;
		}
		else
		{
			if (state != GameState.CreateMap)
			{
				gameStatus = GameState.CreateMap;
			}
			InitScript.Instance.LiveShop.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Plays the same level again.
	/// </summary>
	public void ReplayLevel()
	{
		PlayerPrefs.SetInt("OpenLevel", currentLevel);
		PlayLevel();
	}

	/// <summary>
	/// Back to the map, with the next level's play menu open as after a tap on its marker.
	/// </summary>
	public void AdvanceLevel()
	{
		gameStatus = GameState.CreateMap;

		if (LevelDataLogic.GetLevelData(currentLevel + 1) != null)
		{
			PlayerPrefs.SetInt("OpenLevel", currentLevel + 1);
			PlayerPrefs.Save();

			MenuPlayEvent();
			LoadLevel();
			InitScript.Instance.MenuPlay.SetActive(true);
		}
	}

	/// <summary>
	/// Puts an orb on the map marker of each level with a reward still to win (blue) or a dialog
	/// still to read (red).
	/// </summary>
	public void MarkSpecialLevelsOnMap()
	{
		foreach (LevelData level in LevelDataLogic.GetLevelsWithSpecialEvents())
		{
			foreach (Transform child in LevelsMap.Instance.transform.Find("Level" + level.LevelNumber))
			{
				if (child.GetComponent<LevelMarkerScript>() != null)
				{
					level.RewardMarker = child.gameObject;
				}
			}
			showMarker(level);
		}
	}

	/// <summary>
	/// Updates the orbs already on the map, e.g. after rewards were given.
	/// </summary>
	public void ReCheckRewardMarkers()
	{
		foreach (LevelData level in LevelDataLogic.GetLevelsWithSpecialEvents())
		{
			if (level.RewardMarker != null)
			{
				showMarker(level);
			}
		}
	}

	public void onTrackBuyBooster(BoostType type, int count)
	{
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("Type", type.ToString());
		eventData.Add("Count", count);
		Analytics.CustomEvent("BuyBooster", eventData);
	}

	/// <summary>
	/// Opens the scene's textbox with a conversation of the Riko file.
	/// </summary>
	public void ShowLevelDialog(ConversationType type)
	{
		Textbox = TextboxView;
		// Subscribed once, also when a dialog replaces an open one.
		Textbox.OnConversationEvent -= onConversationEvent;
		Textbox.OnConversationEvent += onConversationEvent;
		Textbox.SetVisibility(true);
		if (Textbox.Gradient == null)
		{
			// The last dialog's Cleanup destroyed the gradient that the textbox's Awake made.
			Textbox.Gradient = Instantiate(Resources.Load<GameObject>("Prefabs/TextboxGradient"));
			Textbox.Gradient.GetComponent<Canvas>().worldCamera = Camera.main;
			TopPanelGradient.SetActive(true);
			BottomPanelGradient.SetActive(true);
		}

		if (!Textbox.ReplaceConversation(ConversationFile.Riko, type))
		{
			closeDialog();
		}
	}

	/// <summary>
	/// Swaps two neighbouring items while playing. A swap that makes a run costs one move (on a
	/// moves limit) and is matched; any other swap is undone. A BLOCKS level is won by its last block.
	/// </summary>
	public void SwitchItems(Item a, Item b)
	{
		if (state != GameState.Playing || BlockSwitching || Limit <= 0)
		{
			return;
		}
		if (Mathf.Abs(a.Square.Col - b.Square.Col) + Mathf.Abs(a.Square.Row - b.Square.Row) != 1)
		{
			return;
		}

		if (a.Booster != BoostType.Colorful_bomb && b.Booster != BoostType.Colorful_bomb && !SwapMakesRun(a, b))
		{
			return;
		}

		swapItems(a, b);
		// A rainbow item takes the colour it is swapped with, and clears with every item of it.
		Item rainbow = null;
		if (a.Booster == BoostType.Colorful_bomb)
		{
			rainbow = a;
			rainbow.Color = b.Color;
		}
		else if (b.Booster == BoostType.Colorful_bomb)
		{
			rainbow = b;
			rainbow.Color = a.Color;
		}

		idleSeconds = 0;
		HandTutorial.gameObject.SetActive(false);
		if (limitType == LIMIT.MOVES)
		{
			Limit--;
		}
		FindMatches(rainbow);

		if (target == Target.BLOCKS && blocksLeft() == 0)
		{
			winLevel();
		}
		else if (limitType == LIMIT.MOVES && Limit == 0)
		{
			endLevel();
		}
	}

	/// <summary>
	/// Clears every run of three or more items of one colour in a row or column, scores them and
	/// refills their squares, until no run is left. Runs after the first are cascades, the n-th
	/// wave scoring n times. A swapped rainbow item clears with the first runs. A board left
	/// without a move is filled anew.
	/// </summary>
	public void FindMatches(Item rainbow = null)
	{
		int multiplier = 1;
		int cascadePoints = 0;

		List<Item> matches = GetMatches();
		addItem(matches, rainbow);
		while (matches.Count > 0)
		{
			addBoosterItems(matches);

			int points = matches.Count * scorePerItem * multiplier;
			Score += points;
			PopupScoreScript popup = Instantiate(PopupScore);
			popup.transform.SetParent(GameField.transform, false);
			popup.transform.position = matches[0].transform.position;
			popup.Score.text = points.ToString();
			if (multiplier > 1)
			{
				cascadePoints += points;
				ComboMultiplierScript combo = Instantiate(ComboMultiplier);
				combo.transform.SetParent(GameField.transform, false);
				combo.ComboMultiplier.text = "x" + multiplier;
			}

			foreach (Item item in matches)
			{
				item.Square.HasBlock = false;
				createItem(item.Square);
				// The destroy clip's event (ItemAnimEvents) removes the matched item.
				item.AnimatorController.Play("Destroying");
			}

			multiplier++;
			matches = GetMatches();
		}

		if (!AI.Instance.FindTip())
		{
			fillBoard();
		}
		ProgressBar.UpdateDisplay(Score);
		showTarget();

		if (cascadePoints > 0)
		{
			IsComboWordShowing = true;
			GratzWord.gameObject.SetActive(true);
			GratzWord.SetCascadePoints(cascadePoints);
		}
	}

	/// <summary>
	/// Swaps the two items for a moment and checks whether either is then in a run.
	/// </summary>
	public bool SwapMakesRun(Item a, Item b)
	{
		swapItems(a, b);
		List<Item> matches = GetMatches();
		bool makesRun = matches.Contains(a) || matches.Contains(b);
		swapItems(a, b);
		return makesRun;
	}

	/// <summary>
	/// The items in a run of three or more of one colour, in any row or column.
	/// </summary>
	public List<Item> GetMatches()
	{
		List<Item> matches = new List<Item>();
		for (int row = 0; row < levelData.MaxRows; row++)
		{
			findRuns(matches, 0, row, 1, 0);
		}
		for (int col = 0; col < levelData.MaxCols; col++)
		{
			findRuns(matches, col, 0, 0, 1);
		}
		return matches;
	}

	/// <summary>
	/// The item at a column and row; null outside the board or where there is no square.
	/// </summary>
	public Item GetItem(int col, int row)
	{
		if (col < 0 || row < 0 || col >= levelData.MaxCols || row >= levelData.MaxRows)
		{
			return null;
		}

		Square square = levelData.SquaresArray[row * levelData.MaxCols + col];
		if (square == null)
		{
			return null;
		}
		return square.Item;
	}

	#endregion


	#region Private Methods

	private void showMap()
	{
		GameField.SetActive(false);

		if (OnMapState != null)
		{
			OnMapState();
		}

		ReCheckRewardMarkers();
		LevelsMap.Instance.Reset();
	}

	/// <summary>
	/// Spends a life, loads the level and shows the pre-play banner, whose end sets WaitForPopup.
	/// </summary>
	private void prepareGame()
	{
		InitScript.Instance.MenuPlay.SetActive(false);
		MenuComplete.SetActive(false);
		InitScript.Instance.SpendLife(1);

		LoadLevel();
		if (PendingStartLevelWithBoost)
		{
			applyFreeBooster();
		}

		UsedExtraMovesFromAd = false;
		ExtraMovesBoostUsed = 0;
		Score = 0;

		if (OnEnterGame != null)
		{
			OnEnterGame();
		}

		PrePlay.SetActive(true);
	}

	/// <summary>
	/// Shows the level's unread dialog first, if it has one; then the game field comes up. The
	/// field's animation event (GameFieldAnim) sets Playing.
	/// </summary>
	private void waitForPopup()
	{
		if (levelData.HasAvailableBeforeDialog())
		{
			fieldAfterDialog = true;
			ShowLevelDialog(levelData.CharacterEventBefore);
		}
		else
		{
			showField();
		}
	}

	private void showField()
	{
		GameField.SetActive(true);
		ProgressBar.InitBar(star1, star2, star3);
	}

	/// <summary>
	/// The booster won by an ad or chosen in the play menu goes onto a random item of the new board.
	/// </summary>
	private void applyFreeBooster()
	{
		List<Item> items = new List<Item>();
		foreach (Square square in levelData.SquaresArray)
		{
			if (square != null)
			{
				items.Add(square.Item);
			}
		}

		Item boosted = items[Random.Range(0, items.Count)];
		if (BoostPackage > 0)
		{
			boosted.Booster = BoostType.Packages;
		}
		else if (BoostColorfulBomb > 0)
		{
			boosted.Booster = BoostType.Colorful_bomb;
		}
		else
		{
			boosted.Booster = BoostType.Stripes;
		}

		BoostPackage = 0;
		BoostStriped = 0;
		BoostColorfulBomb = 0;
		PendingStartLevelWithBoost = false;
	}

	/// <summary>
	/// The limit is used up: on a score level a score of at least star1 wins, otherwise the player
	/// may buy more.
	/// </summary>
	private void endLevel()
	{
		if (target == Target.SCORE && Score >= star1)
		{
			winLevel();
		}
		else
		{
			InitScript.Instance.PreFailed.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Stores the score, the stars and the next level as reached (also kept locally offline), gives
	/// the level's reward once, and shows the complete menu.
	/// </summary>
	private void winLevel()
	{
		gameStatus = GameState.Win;
		int stars = 1;
		if (Score >= star3)
		{
			stars = 3;
		}
		else if (Score >= star2)
		{
			stars = 2;
		}

		// The last level stays the reached one.
		int reached = Mathf.Min(currentLevel + 1, LevelDataLogic.MaxLevel);

		NetworkDataManager dataManager = NetworkManager.Instance.DataManager;
		dataManager.SetPlayerScore(currentLevel, Score);
		dataManager.SetStars(currentLevel, stars);
		dataManager.SetPlayerLevel(reached);
		if (KawaiiDataManager.Instance.LatestReachedLevel < reached)
		{
			KawaiiDataManager.Instance.LatestReachedLevel = reached;
		}

		if (levelData.HasReward())
		{
			giveReward();
		}

		// Every 25th level earns a promo code.
		if (currentLevel % 25 == 0)
		{
			dataManager.SetPromoCode(currentLevel);
		}

		if (OnMenuComplete != null)
		{
			OnMenuComplete();
		}
		MenuComplete.SetActive(true);

		// FeedbackChoice stays at its default 1 until the request is answered.
		if (currentLevel >= feedbackRequestLevel && PlayerPrefs.GetInt("FeedbackChoice", 1) == 1)
		{
			FeedbackRequestView.SetActive(true);
		}

		if (levelData.HasAvailableAfterDialog())
		{
			ShowLevelDialog(levelData.CharacterEventAfter);
		}
	}

	/// <summary>
	/// Gives the boosters or coins and prepares the reward popup, which the complete menu opens.
	/// </summary>
	private void giveReward()
	{
		RewardIcon reward = InitScript.Instance.Reward;

		if (levelData.RewardType == BoostType.Coins)
		{
			InitScript.Instance.AddGems(levelData.RewardAmount);
			// Doubling by ad adds the same again.
			InitScript.Instance.LevelRewardCoins = levelData.RewardAmount;
			reward.SetHeaderTextCoins(levelData.RewardAmount);
		}
		else
		{
			InitScript.Instance.BuyBoost(levelData.RewardType, 0, levelData.RewardAmount);
			reward.SetHeaderTextGameReward(levelData.RewardType, levelData.RewardAmount);
		}
		reward.SetIconSprite(rewardSprite(levelData.RewardType));

		NetworkManager.Instance.DataManager.SetLevelRewardAchieved(currentLevel);
		RewardType = levelData.RewardType;
	}

	/// <summary>
	/// RewardIcon's sprite for a reward, in the fortune wheel's order (sector + 1); coins are 0.
	/// </summary>
	private static int rewardSprite(BoostType type)
	{
		switch (type)
		{
			case BoostType.Bomb: return 3;
			case BoostType.Packages: return 4;
			case BoostType.ExtraTime: return 5;
			case BoostType.Random_color: return 6;
			case BoostType.Hand: return 7;
			case BoostType.ExtraMoves: return 8;
			case BoostType.Colorful_bomb: return 10;
			case BoostType.Stripes: return 11;
			default: return 0;
		}
	}

	private void showMarker(LevelData level)
	{
		LevelMarkerScript marker = level.RewardMarker.GetComponent<LevelMarkerScript>();

		if (level.HasReward())
		{
			level.RewardMarker.SetActive(true);
			marker.StartAnimation(LevelMarkerType.Reward);
		}
		else if (level.HasAvailableDialog())
		{
			level.RewardMarker.SetActive(true);
			marker.StartAnimation(LevelMarkerType.Dialog);
		}
		else
		{
			level.RewardMarker.SetActive(false);
		}
	}

	private void onConversationEvent(ConversationEventArgs args)
	{
		switch (args.Event)
		{
			case ConversationEvent.Close:
				closeDialog();
				break;
			case ConversationEvent.StartLevel:
				// The level this dialog comes before starts anyway once the dialog closes.
				int level = int.Parse(args.Content);
				if (!fieldAfterDialog || level != currentLevel)
				{
					PlayerPrefs.SetInt("OpenLevel", level);
					PlayerPrefs.Save();
					PlayLevel();
				}
				break;
			case ConversationEvent.ShowTutorial:
				TutorialView.SetActive(true);
				break;
			case ConversationEvent.ShowBoost:
				// The popup's close moves the conversation on (Textbox.ForceNextText).
				BoostType boost = (BoostType)System.Enum.Parse(typeof(BoostType), args.Content);
				InitScript.Instance.Reward.SetIconSprite(rewardSprite(boost));
				InitScript.Instance.BuyBoost(boost, 0, 1);
				InitScript.Instance.Reward.SetHeaderTextGameReward(boost, 1);
				InitScript.Instance.Reward.gameObject.SetActive(true);
				break;
		}
	}

	private void closeDialog()
	{
		Textbox.OnConversationEvent -= onConversationEvent;
		Textbox.SetVisibility(false);
		Textbox.Cleanup();
		Textbox = null;

		if (fieldAfterDialog)
		{
			fieldAfterDialog = false;
			showField();
		}
	}

	/// <summary>
	/// Lays the level's board under the game field: a square with an item on each cell whose block
	/// is not NONE, with the cell's block to clear if it has one.
	/// </summary>
	private void createBoard()
	{
		if (board != null)
		{
			Destroy(board);
		}
		board = new GameObject("Board");
		board.transform.SetParent(GameField.transform, false);

		for (int i = 0; i < levelData.SquaresArray.Length; i++)
		{
			if (levelData.LevelSquaresFile[i].Block == SquareTypes.NONE)
			{
				levelData.SquaresArray[i] = null;
				continue;
			}

			GameObject squareObject = new GameObject("Square" + i);
			squareObject.transform.SetParent(board.transform, false);
			squareObject.transform.localPosition = new Vector3(i % levelData.MaxCols, -(i / levelData.MaxCols), 0);

			Square square = squareObject.AddComponent<Square>();
			square.Col = i % levelData.MaxCols;
			square.Row = i / levelData.MaxCols;
			square.HasBlock = levelData.LevelSquaresFile[i].Block == SquareTypes.BLOCK;
			levelData.SquaresArray[i] = square;

			createItem(square);
		}
		fillBoard();
	}

	/// <summary>
	/// Gives the items new random colours until the board has no run (the player scores only their
	/// own moves) and a swap that makes one.
	/// </summary>
	private void fillBoard()
	{
		do
		{
			foreach (Square square in levelData.SquaresArray)
			{
				if (square != null)
				{
					square.Item.Color = Random.Range(0, levelData.ColorLimit);
				}
			}
			List<Item> matches;
			while ((matches = GetMatches()).Count > 0)
			{
				foreach (Item item in matches)
				{
					item.Color = Random.Range(0, levelData.ColorLimit);
				}
			}
		}
		while (!AI.Instance.FindTip());
	}

	private int blocksLeft()
	{
		int blocks = 0;
		foreach (Square square in levelData.SquaresArray)
		{
			if (square != null && square.HasBlock)
			{
				blocks++;
			}
		}
		return blocks;
	}

	private void showTarget()
	{
		if (target == Target.BLOCKS)
		{
			TargetText.text = blocksLeft().ToString();
		}
		else
		{
			TargetText.text = star1.ToString();
		}
	}

	private void createItem(Square square)
	{
		Item item = Instantiate(ItemPrefab);
		item.transform.SetParent(square.transform, false);
		item.Color = Random.Range(0, levelData.ColorLimit);
		item.Square = square;
		square.Item = item;
	}

	private void swapItems(Item a, Item b)
	{
		int color = a.Color;
		a.Color = b.Color;
		b.Color = color;

		BoostType booster = a.Booster;
		a.Booster = b.Booster;
		b.Booster = booster;
	}

	/// <summary>
	/// Walks one row or column from (col, row) and adds each run of three or more to matches.
	/// </summary>
	private void findRuns(List<Item> matches, int col, int row, int stepCol, int stepRow)
	{
		List<Item> run = new List<Item>();
		while (col < levelData.MaxCols && row < levelData.MaxRows)
		{
			Item item = GetItem(col, row);
			if (item == null || (run.Count > 0 && run[0].Color != item.Color))
			{
				addRun(matches, run);
				run.Clear();
			}
			if (item != null)
			{
				run.Add(item);
			}
			col += stepCol;
			row += stepRow;
		}
		addRun(matches, run);
	}

	private static void addRun(List<Item> matches, List<Item> run)
	{
		if (run.Count >= 3)
		{
			foreach (Item item in run)
			{
				addItem(matches, item);
			}
		}
	}

	private static void addItem(List<Item> matches, Item item)
	{
		if (item != null && !matches.Contains(item))
		{
			matches.Add(item);
		}
	}

	/// <summary>
	/// A cleared Stripes item also clears its row, a Packages item the items around it, a rainbow
	/// item every item of its colour.
	/// </summary>
	private void addBoosterItems(List<Item> matches)
	{
		for (int i = 0; i < matches.Count; i++)
		{
			Item item = matches[i];
			if (item.Booster == BoostType.Stripes)
			{
				StripesEffect.transform.position = item.transform.position;
				StripesEffect.StartAnimation(item.Color);
				for (int col = 0; col < levelData.MaxCols; col++)
				{
					addItem(matches, GetItem(col, item.Square.Row));
				}
			}
			else if (item.Booster == BoostType.Packages)
			{
				for (int col = item.Square.Col - 1; col <= item.Square.Col + 1; col++)
				{
					for (int row = item.Square.Row - 1; row <= item.Square.Row + 1; row++)
					{
						addItem(matches, GetItem(col, row));
					}
				}
			}
			else if (item.Booster == BoostType.Colorful_bomb)
			{
				foreach (Square square in levelData.SquaresArray)
				{
					if (square != null && square.Item.Color == item.Color)
					{
						addItem(matches, square.Item);
					}
				}
			}
		}
	}

	#endregion
}
