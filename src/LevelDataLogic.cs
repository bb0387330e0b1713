/*
 * Loads every level from text, parses it into LevelData and lets remote settings replace levels at
 * run time. The constructor subscribes to remote updates, reads levels 1, 2, 3 and so on from
 * stored updated text or bundled resources until one has neither, then asks for a remote update.
 * Each remote level string is parsed the same way, copied into the existing LevelData object in
 * place and stored so the next load prefers it. LevelData also answers reward and dialog questions
 * from the data manager and from PlayerPrefs flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PlayerLoop;
using Debug = UnityEngine.Debug;

/// <summary>
/// One level's settings and board layout as parsed from a level text; the grid is LevelSquaresFile
/// in row-major order, index row * MaxCols + column.
/// </summary>
public class LevelData {
    public int LevelNumber;
    public Target Target { get; set; }
    public GameObject RewardMarker;

    public int MaxCols;
    public int MaxRows;
    /// <summary>
    /// Defaults before parsing: a 9x9 layout with unfilled entries and two slots per target array;
    /// a SIZE line replaces the layout, but the target arrays stay at two slots, so a count or item
    /// list longer than two throws.
    /// </summary>
    public LevelData () {
        LevelSquaresFile = new SquareBlocks [9 * 9];
        IngrCountTarget = new int[2];
        CombineCountTargets = new int [2];
        CreateCountTargets = new int [2];
        CreateAndCombineTargets = new CreateAndCombineItems[2];
        IngrTarget = new Ingredients [2];
        CollectItems = new CollectItems [2];
    }
    public Square[] SquaresArray;

    public SquareBlocks[] LevelSquaresFile; //Level Design Squares
    
    public LIMIT LimitType;

    public int Limit;
    public int ColorLimit;

    public bool FillLevelOnStart;
    public bool BlockRefillFoxes;

    public int Star1;
    public int Star2;
    public int Star3;

    public bool  LockedExtraMovesBooster;
    public bool LockedHandsBooster;
    public bool LockedRandom_colorBooster;
    public bool LockedBombBooster;
    public bool LockedPackagesBooster;
    public bool LockedStripesBooster;
    public bool LockedColorfulBombBooster;

    public BoostType RewardType;
    public int RewardAmount;
    public int[] IngrCountTarget;
    public CreateAndCombineItems [] CreateAndCombineTargets;
    public Ingredients [] IngrTarget;
    public CollectItems [] CollectItems;
    public int[] CombineCountTargets;
    public int [] CreateCountTargets;

    public ConversationType CharacterEventBefore;
    public ConversationType CharacterEventAfter;

    /// <summary>
    /// True only while a reward type is set and the data manager has not yet recorded this level as
    /// rewarded.
    /// </summary>
    public bool HasReward () {
        if (RewardType != BoostType.None && !KawaiiDataManager.Instance.LevelAlreadyRewarded (LevelNumber)) {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Ignores read state, unlike the HasAvailable methods below.
    /// </summary>
    public bool HasDialog () {
        if (CharacterEventBefore != ConversationType.None || CharacterEventAfter != ConversationType.None) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A dialog counts as read once a PlayerPrefs key "DialogRead_" plus the enum member name
    /// exists; its value is not checked.
    /// </summary>
    public bool HasAvailableBeforeDialog () {
        if (CharacterEventBefore != ConversationType.None && !PlayerPrefs.HasKey ("DialogRead_" + CharacterEventBefore)) {
            return true;
        }
        return false;
    }

    public bool HasAvailableAfterDialog () {
        if (CharacterEventAfter != ConversationType.None && !PlayerPrefs.HasKey ("DialogRead_" + CharacterEventAfter)) {
            return true;
        }
        return false;
    }

    public bool HasAvailableDialog () {
        if (HasAvailableBeforeDialog ()) {
            return true;
        }
        if (HasAvailableAfterDialog ()) {
            return true;
        }
        return false;
    }
}

public class LevelDataLogic {
    /// <summary>
    /// Parsed levels in load order; the LevelNumber of each is the number it was read under.
    /// </summary>
    private List<LevelData> levelDataList;

    public LevelDataLogic () {
        levelDataList = new List<LevelData> ();
        // The handler only updates levels already in the list, so loading has to finish before
        // CallOnUpdate asks for remote values.
        RemoteSettings.Updated += handleRemoteUpdate;
        loadDataFromLocal ();
        RemoteSettings.CallOnUpdate ();
    }

    /// <summary>
    /// Counts parsed levels; it matches the highest level number only when no level in between
    /// failed to parse.
    /// </summary>
    public int MaxLevel {
        get { return levelDataList.Count; }
    }

    /// <summary>
    /// Looks up by LevelNumber, not list position, and returns null when no level has that number.
    /// </summary>
    public LevelData GetLevelData (int level) {
        return levelDataList.Find (l => l.LevelNumber == level);
    }

    /// <summary>
    /// Lists levels with any reward or dialog, whether or not the reward was already given or the
    /// dialog read.
    /// </summary>
    public List<LevelData> GetLevelsWithSpecialEvents () {
        return levelDataList.FindAll (l => l.RewardType != BoostType.None || l.CharacterEventBefore != ConversationType.None || l.CharacterEventAfter != ConversationType.None);
    }

    /// <summary>
    /// Reads consecutive level numbers until readLevelString returns empty. If parsing the stored
    /// text throws, the bundled resource is parsed instead, and if that fails too the level is left
    /// out while later numbers still load.
    /// </summary>
    private void loadDataFromLocal () {
        var levelNumber = 1;
        while (true) {
            try {
                var levelText = readLevelString (levelNumber);
                if (!string.IsNullOrEmpty (levelText)) {
                    levelDataList.Add (processGameDataFromString (levelText, levelNumber));
                } else {
                    Debug.Log ("Reading level " + levelNumber + " failed!");
                    break;
                }
            } catch {
                var t = Resources.Load ("Levels/" + levelNumber) as TextAsset;
                if (t != null) {
                    try {
                        levelDataList.Add (processGameDataFromString (t.text, levelNumber));
                    } catch {
                    }
                }
            }
            levelNumber++;
        }
    }

    /// <summary>
    /// Text stored from an earlier remote update takes precedence over the bundled Levels/&lt;n&gt;
    /// resource; empty means neither exists and ends loading.
    /// </summary>
    private string readLevelString (int level) {
        var levelString = KawaiiDataManager.Instance.GetUpdatedLevelData (level);
        if (!string.IsNullOrEmpty (levelString)) {
            return levelString;
        }
        var t = Resources.Load ("Levels/" + level) as TextAsset;
        if (t != null) {
            return t.text;
        }
        return string.Empty;
    }

    /// <summary>
    /// Parses line by line: keyword lines set fields and every other line is one grid row. Order
    /// matters: SIZE must come before the rows, because rows are indexed with MaxCols, and MODE
    /// before the COLLECT lines, which branch on Target.
    /// </summary>
    private LevelData processGameDataFromString (string mapText, int levelNumber) {
        var levelData = new LevelData ();
        levelData.LevelNumber = levelNumber;

        var lines = mapText.Split (new [] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

        int y = 0;

        foreach (var t in lines) {
            // Target is cast from the integer without a range check, so an unknown number still
            // parses.
            if (t.StartsWith ("MODE")) {
                var m = t.Replace ("MODE", string.Empty).Trim ();
                levelData.Target = (Target)int.Parse (m);
            } else if (t.StartsWith ("SIZE ")) {
                var s = t.Replace ("SIZE", string.Empty).Trim ();
                var size = s.Split (new [] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                levelData.MaxCols = int.Parse (size [0]);
                levelData.MaxRows = int.Parse (size [1]);
                // SquaresArray is only sized here; the layout is reset to EMPTY blocks with no
                // obstacle so cells not listed in rows keep a defined value.
                levelData.SquaresArray = new Square[levelData.MaxCols * levelData.MaxRows];
                levelData.LevelSquaresFile = new SquareBlocks[levelData.MaxRows * levelData.MaxCols];
                for (var i = 0; i < levelData.LevelSquaresFile.Length; i++) {
                    var block = new SquareBlocks ();
                    block.Block = SquareTypes.EMPTY;
                    block.Obstacle = SquareTypes.NONE;
                    levelData.LevelSquaresFile [i] = block;
                }
            } else if (t.StartsWith ("LIMIT")) {
                var l = t.Replace ("LIMIT", string.Empty).Trim ();
                var lm = l.Split (new [] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                levelData.LimitType = (LIMIT)int.Parse (lm [0]);
                levelData.Limit = int.Parse (lm [1]);
            } else if (t.StartsWith ("COLOR LIMIT ")) {
                var cl = t.Replace ("COLOR LIMIT", string.Empty).Trim ();
                levelData.ColorLimit = int.Parse (cl);
            } else if (t.StartsWith ("FILLONSTART ")) {
                var fs = t.Replace ("FILLONSTART", string.Empty).Trim ();
                levelData.FillLevelOnStart = bool.Parse (fs);
            } else if (t.StartsWith ("REFILLFOXES ")) {
                var bf = t.Replace ("REFILLFOXES", string.Empty).Trim ();
                levelData.BlockRefillFoxes = bool.Parse (bf);
            } else if (t.StartsWith ("STARS")) {
                var s = t.Replace ("STARS", string.Empty).Trim ();
                var st = s.Split (new [] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                levelData.Star1 = int.Parse (st [0]);
                levelData.Star2 = int.Parse (st [1]);
                levelData.Star3 = int.Parse (st [2]);
            } else if (t.StartsWith ("LOCKEDBOOSTERS")) {
                var lb = t.Replace ("LOCKEDBOOSTERS", string.Empty).Trim ();
                var lbt = lb.Split (new [] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                levelData.LockedExtraMovesBooster = Convert.ToBoolean (int.Parse (lbt [0]));
                levelData.LockedHandsBooster = Convert.ToBoolean (int.Parse (lbt [1]));
                levelData.LockedRandom_colorBooster = Convert.ToBoolean (int.Parse (lbt [2]));
                levelData.LockedBombBooster = Convert.ToBoolean (int.Parse (lbt [3]));
                levelData.LockedPackagesBooster = Convert.ToBoolean (int.Parse (lbt [4]));
                levelData.LockedStripesBooster = Convert.ToBoolean (int.Parse (lbt [5]));
                levelData.LockedColorfulBombBooster = Convert.ToBoolean (int.Parse (lbt [6]));
            } else if (t.StartsWith ("REWARDS ")) {
                var lr = t.Replace ("REWARDS", string.Empty).Trim ();
                var rew = lr.Split (new [] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                levelData.RewardType = (BoostType)int.Parse (rew [0]);
                levelData.RewardAmount = int.Parse (rew [1]);
            } else if (t.StartsWith ("DIALOG ")) {
                var ld = t.Replace ("DIALOG", string.Empty).Trim ();
                var dlg = ld.Split (new [] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                levelData.CharacterEventBefore = (ConversationType)int.Parse (dlg [0]);
                levelData.CharacterEventAfter = (ConversationType)int.Parse (dlg [1]);
            } else if (t.StartsWith ("COLLECT COUNT ")) {
                var lc = t.Replace ("COLLECT COUNT", string.Empty).Trim ();
                var coco = lc.Split (new [] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                if (levelData.Target == Target.CREATE) {
                    for (var i = 0; i < coco.Length; i++) {
                        levelData.CreateCountTargets [i] = int.Parse (coco [i]);
                    }
                } else if (levelData.Target == Target.COMBINE) {
                    for (var i = 0; i < coco.Length; i++) {
                        levelData.CombineCountTargets [i] = int.Parse (coco [i]);
                    }
                } else {
                    for (var i = 0; i < coco.Length; i++) {
                        levelData.IngrCountTarget [i] = int.Parse (coco [i]);
                    }
                }
            } else if (t.StartsWith ("COLLECT ITEMS ")) {
                var li = t.Replace ("COLLECT ITEMS", string.Empty).Trim ();
                var itms = li.Split (new [] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                // Item ids go to the array matching Target; any other target leaves all item
                // arrays unchanged.
                for (var i = 0; i < itms.Length; i++) {
                    if (levelData.Target == Target.INGREDIENT) {
                        levelData.IngrTarget [i] = (Ingredients)int.Parse (itms [i]);
                    } else if (levelData.Target == Target.COLLECT) {
                        levelData.CollectItems [i] = (CollectItems)int.Parse (itms [i]);
                    } else if (levelData.Target == Target.CREATE || levelData.Target == Target.COMBINE) {
                        levelData.CreateAndCombineTargets [i] = (CreateAndCombineItems)int.Parse (itms [i]);
                    }
                }
            } else {
                // A grid row of space-separated block:obstacle:item tokens; e.g. with MaxCols 9,
                // the fourth token of the third row (y 2, x 3) lands at index 21.
                var tokens = t.Split (new [] { " " }, StringSplitOptions.RemoveEmptyEntries);
                for (var x = 0; x < tokens.Length; x++) {
                    var deftokens = tokens [x].Split (':');
                    levelData.LevelSquaresFile [y * levelData.MaxCols + x].Block = (SquareTypes)int.Parse (deftokens [0]);
                    levelData.LevelSquaresFile [y * levelData.MaxCols + x].Obstacle = (SquareTypes)int.Parse (deftokens [1]);
                    levelData.LevelSquaresFile [y * levelData.MaxCols + x].ItemType = (ItemsTypes)int.Parse (deftokens [2]);
                }
                // y advances only on grid rows, so keyword lines may sit between rows without
                // shifting them.
                y++;
            }
        }
        return levelData;
    }

    /// <summary>
    /// Checks remote keys LevelData1 up to LevelDataN for the N levels in the list, so a remote
    /// update can change existing levels but never add one. Any failure skips that level and moves
    /// on.
    /// </summary>
    private void handleRemoteUpdate () {
        var level = 1;
        while (level <= levelDataList.Count) {
            try {
                if (RemoteSettings.HasKey ("LevelData" + level)) {
                    var localLevelData = levelDataList.Find (ld => ld.LevelNumber == level);
                    if (localLevelData != null) {
                        var levelDataString = RemoteSettings.GetString ("LevelData" + level);
                        // Remote strings use § in place of line breaks; the restored text is what
                        // gets stored for later loads.
                        levelDataString = levelDataString.Replace ("§", "\n");
                        var updatedLevelData = processGameDataFromString (levelDataString, level);
                        // Updating the existing object rather than replacing it lets code already
                        // holding this LevelData see the new values.
                        updateLocalLevelData (localLevelData, updatedLevelData);
                        // Stored only after parsing succeeded, so a string that fails to parse is
                        // never saved.
                        KawaiiDataManager.Instance.AddUpdatedLevelData (level, levelDataString);
                    }
                }
            } catch {
            }
            level += 1;
        }
    }

    /// <summary>
    /// Copies each parsed field; arrays are taken over by reference from the freshly parsed object,
    /// and LevelNumber and RewardMarker are left as they were.
    /// </summary>
    private void updateLocalLevelData (LevelData localLevelData, LevelData updatedLevelData) {
        localLevelData.Target = updatedLevelData.Target;
        localLevelData.MaxCols = updatedLevelData.MaxCols;
        localLevelData.MaxRows = updatedLevelData.MaxRows;
        localLevelData.SquaresArray = updatedLevelData.SquaresArray;
        localLevelData.LevelSquaresFile = updatedLevelData.LevelSquaresFile;
        localLevelData.LimitType = updatedLevelData.LimitType;
        localLevelData.Limit = updatedLevelData.Limit;
        localLevelData.ColorLimit = updatedLevelData.ColorLimit;
        localLevelData.FillLevelOnStart = updatedLevelData.FillLevelOnStart;
        localLevelData.BlockRefillFoxes = updatedLevelData.BlockRefillFoxes;
        localLevelData.Star1 = updatedLevelData.Star1;
        localLevelData.Star2 = updatedLevelData.Star2;
        localLevelData.Star3 = updatedLevelData.Star3;
        localLevelData.LockedExtraMovesBooster = updatedLevelData.LockedExtraMovesBooster;
        localLevelData.LockedHandsBooster = updatedLevelData.LockedHandsBooster;
        localLevelData.LockedRandom_colorBooster = updatedLevelData.LockedRandom_colorBooster;
        localLevelData.LockedBombBooster = updatedLevelData.LockedBombBooster;
        localLevelData.LockedPackagesBooster = updatedLevelData.LockedPackagesBooster;
        localLevelData.LockedStripesBooster = updatedLevelData.LockedStripesBooster;
        localLevelData.LockedColorfulBombBooster = updatedLevelData.LockedColorfulBombBooster;
        localLevelData.RewardType = updatedLevelData.RewardType;
        localLevelData.RewardAmount = updatedLevelData.RewardAmount;
        localLevelData.CharacterEventBefore = updatedLevelData.CharacterEventBefore;
        localLevelData.CharacterEventAfter = updatedLevelData.CharacterEventAfter;
        localLevelData.CreateCountTargets = updatedLevelData.CreateCountTargets;
        localLevelData.CombineCountTargets = updatedLevelData.CombineCountTargets;
        localLevelData.IngrCountTarget = updatedLevelData.IngrCountTarget;
        localLevelData.IngrTarget = updatedLevelData.IngrTarget;
        localLevelData.CollectItems = updatedLevelData.CollectItems;
        localLevelData.CreateAndCombineTargets = updatedLevelData.CreateAndCombineTargets;
    } 
}
