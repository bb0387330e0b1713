/// <summary>
/// Holds the key strings that views pass to LanguageManager.GetTextValue, as LoginFailedViewScript
/// does, grouped under comments that name the views using them. Each value is identical to its
/// field name, so a lookup only works if the language data has an entry under that exact string.
/// The fields are public static but neither const nor readonly, so any code can reassign one at
/// runtime, and every later lookup through that field would use the new string. Renaming a field
/// without changing its value keeps existing translations working; changing a value needs a
/// matching entry in the localization data.
/// </summary>
public static class MCLocalizeKeys
{
    //MessageScript, BestScore and TargetLabelScript
    public static string WorkInProgressText = "WorkInProgressText";
    /// <summary>
    /// Keys in this first group are shared by the several views named in the group comment, so
    /// editing one changes text in each of them.
    /// </summary>
    public static string MainMenuPlayFB = "MainMenuPlayFB";
    public static string StoreHeader = "StoreHeader";
    public static string LifeStoreHeader = "LifeStoreHeader";
    public static string LifeStoreRefillLifesAd = "LifeStoreRefillLifesAd";
    public static string LifeStoreRefillLifesBuy = "LifeStoreRefillLifesBuy";
    public static string PlayMenuChooseBoosterText = "PlayMenuChooseBoosterText";
    public static string PlayMenuPlayWithBoostButton = "PlayMenuPlayWithBoostButton";

    //BoosterInfoAndBuy
    public static string BoosterInfoHeader = "BoosterInfoHeader";
    /// <summary>
    /// Each of these keys is a separate string; a header and its gems variant are looked up
    /// independently.
    /// </summary>
    public static string BoostShopHeader = "BoostShopHeader";
    public static string BoostShopGemsHeader = "BoostShopGemsHeader";

    //CompleteMenu, PauseMenu, and LevelFailedViewScript
    public static string MenuCompleteText = "MenuCompleteText";
    /// <summary>
    /// One key for each menu listed in the group comment above.
    /// </summary>
    public static string MenuPauseHeader = "MenuPauseHeader";
    public static string MenuLevelFailedHeader = "MenuLevelFailedHeader";

    //ConnectionCheck
    public static string NoConnectionHeader = "NoConnectionHeader";
    /// <summary>
    /// The header and the message text are separate keys and are fetched separately.
    /// </summary>
    public static string NoConnectionMessageText = "NoConnectionMessageText";

    //ErrorViewScript
    public static string SDCardWritingIssueText = "SDCardWritingIssueText";

    //IAPManager
    public static string InAppStoreNotInitializedText = "InAppStoreNotInitializedText";

    //TapjoyManager
    public static string TapjoyExchangeMinAmountText = "TapjoyExchangeMinAmountText";

    //TapjoyOfferView
    public static string TapjoyInfoText1 = "TapjoyInfoText1";
    /// <summary>
    /// The numbered suffixes 1 to 3 are distinct keys, not one key with a parameter; each piece of
    /// text needs its own entry.
    /// </summary>
    public static string TapjoyInfoText2 = "TapjoyInfoText2";
    public static string TapjoyInfoText3 = "TapjoyInfoText3";

    //ExitView
    public static string ExitHeader = "ExitHeader";
    /// <summary>
    /// Each exit-view label has its own key, so the button and the stay option can be translated
    /// independently.
    /// </summary>
    public static string ExitHeaderText = "ExitHeaderText";
    public static string ExitButtonText = "ExitButtonText";
    public static string ExitStayText = "ExitStayText";

    //MenuSettingsScript
    public static string SettingsHeader = "SettingsHeader";
    /// <summary>
    /// One key for each settings row header, plus a separate key for the not-connected account
    /// text.
    /// </summary>
    public static string SettingsShowHintsHeader = "SettingsShowHintsHeader";
    public static string SettingsShowPushHeader = "SettingsShowPushHeader";
    public static string SettingsRateHeader = "SettingsRateHeader";
    public static string SettingsAccountIdHeader = "SettingsAccountIdHeader";
    public static string SettingsAccountIdNotConnected = "SettingsAccountIdNotConnected";

    //TargetLabelScript
    public static string BestScore = "BestScore";
    /// <summary>
    /// Numbered pairs such as CollectScoreLong1 and CollectScoreLong2 are separate entries; a view
    /// showing both must fetch each one.
    /// </summary>
    public static string CollectScoreLong1 = "CollectScoreLong1";
    public static string CollectScoreLong2 = "CollectScoreLong2";
    public static string CollectAllBlocksLong = "CollectAllBlocksLong";
    public static string CollectIngredientsLong = "CollectIngredientsLong";
    public static string CollectItemsLong = "CollectItemsLong";
    public static string CollectAllCombineStripesLong = "CollectAllCombineStripesLong";
    public static string CollectAllCreateStripesLong = "CollectAllCreateStripesLong";
    /// <summary>
    /// The Moves and Time endings are alternative keys; the caller picks one, and nothing here
    /// links them.
    /// </summary>
    public static string CollectScoreMovesEnding = "CollectScoreMovesEnding";
    public static string CollectScoreTimeEnding = "CollectScoreTimeEnding";

    //InGameMenuScript
    public static string TargetDescOneStar = "TargetDescOneStar";
    /// <summary>
    /// Score has a numbered pair here too, while each other target kind has a single key.
    /// </summary>
    public static string TargetDescScore1 = "TargetDescScore1";
    public static string TargetDescScore2 = "TargetDescScore2";
    public static string TargetDescAllBlocks = "TargetDescAllBlocks";
    public static string TargetDescIngredients = "TargetDescIngredients";
    public static string TargetDescItems = "TargetDescItems";
    public static string TargetDescSwapStripes = "TargetDescSwapStripes";
    public static string TargetDescCreateStripes = "TargetDescCreateStripes";

    //MessageScript
    public static string PlayMenuBoosterNotAvailableText = "PlayMenuBoosterNotAvailableText";
    /// <summary>
    /// The special-level text is a separate key from the general not-available text.
    /// </summary>
    public static string PlayMenuBoosterNotAvailableSpecialLevelText = "PlayMenuBoosterNotAvailableSpecialLevelText";

    //LevelTargetModel
    public static string LevelTargetBlocksDesc = "LevelTargetBlocksDesc";
    /// <summary>
    /// One description key per level-target kind, all ending in Desc.
    /// </summary>
    public static string LevelTargetCollectDesc = "LevelTargetCollectDesc";
    public static string LevelTargetCombineDesc = "LevelTargetCombineDesc";
    public static string LevelTargetCreateDesc = "LevelTargetCreateDesc";
    public static string LevelTargetIngredientDesc = "LevelTargetIngredientDesc";
    public static string LevelTargetScoreDesc = "LevelTargetScoreDesc";

    /// <summary>
    /// Sits outside any group comment but follows the same rule that the value equals the name.
    /// </summary>
    public static string TutorialBeginning = "TutorialBeginning";

    //Lifes
    public static string LifesFull = "LifesFull";

    //FortuneWheel
    public static string FortuneWheelTitleFree = "FortuneWheelTitleFree";
    /// <summary>
    /// Free and Pay titles are two keys; the caller chooses between them.
    /// </summary>
    public static string FortuneWheelTitlePay = "FortuneWheelTitlePay";
    public static string FortuneWheelNextFreeSpinHeader = "FortuneWheelNextFreeSpinHeader";
    public static string FortuneWheelSliderHeader = "FortuneWheelSliderHeader";
    public static string FortuneWheelHeaderWithTime = "FortuneWheelHeaderWithTime";
    /// <summary>
    /// WithTime and WithoutTime are alternatives for the same header, chosen by the caller.
    /// </summary>
    public static string FortuneWheelHeaderWithoutTime = "FortuneWheelHeaderWithoutTime";
    public static string FortuneWheelSubHeader = "FortuneWheelSubHeader";
    public static string FortuneWheelResetChainLevel = "FortuneWheelResetChainLevel";

    //BoosterManager
    public static string BoosterDescStripes = "BoosterDescStripes";
    /// <summary>
    /// One booster description key for each booster kind listed, each prefixed BoosterDesc.
    /// </summary>
    public static string BoosterDescPackage = "BoosterDescPackage";
    public static string BoosterDescRainbow = "BoosterDescRainbow";
    public static string BoosterDescExtraMoves = "BoosterDescExtraMoves";
    public static string BoosterDescExtraTime = "BoosterDescExtraTime";
    public static string BoosterDescHand = "BoosterDescHand";
    public static string BoosterDescBomb = "BoosterDescBomb";
    public static string BoosterDescRandomColor = "BoosterDescRandomColor";

    //LoginFailedViewScript
    public static string LoginFailedMainHeader = "LoginFailedMainHeader";
    /// <summary>
    /// Used in LoginFailedViewScript: the main header in Start, the Facebook, Account and
    /// Unexpected header and message pairs in SetFailedInformation, and the try-login and
    /// skip-login button labels in setButtonPositions.
    /// </summary>
    public static string LoginFailedFacebookHeader = "LoginFailedFacebookHeader";
    public static string LoginFailedFacebookMessage = "LoginFailedFacebookMessage";
    public static string LoginFailedAccountHeader = "LoginFailedAccountHeader";
    public static string LoginFailedAccountMessage = "LoginFailedAccountMessage";
    public static string LoginFailedAccountTryLoginButton = "LoginFailedAccountTryLoginButton";
    public static string LoginFailedAccountSkipLoginButton = "LoginFailedAccountSkipLoginButton";
    public static string LoginFailedUnexpectedHeader = "LoginFailedUnexpectedHeader";
    public static string LoginFailedUnexpectedMessage = "LoginFailedUnexpectedMessage";

    //Reward
    public static string RewardViewWheel1 = "RewardViewWheel1";
    /// <summary>
    /// Singular, Plural and WithoutItem are alternative forms of the same line, kept as separate
    /// keys so each language can phrase them itself.
    /// </summary>
    public static string RewardViewWheel2Singular = "RewardViewWheel2Singular";
    public static string RewardViewWheel2Plural = "RewardViewWheel2Plural";
    public static string RewardViewWheel2WithoutItem = "RewardViewWheel2WithoutItem";
    /// <summary>
    /// AfterGame and Coins keys come in numbered pairs, each part looked up separately.
    /// </summary>
    public static string RewardAfterGame1 = "RewardAfterGame1";
    public static string RewardAfterGame2 = "RewardAfterGame2";
    public static string RewardCoins1 = "RewardCoins1";
    public static string RewardCoins2 = "RewardCoins2";
    public static string RewardRestore1Life = "RewardRestore1Life";

    //Generic
    public static string GenericJackpot = "GenericJackpot";
    /// <summary>
    /// Generic keys are shared across views; for example GenericContinue supplies the single-button
    /// label in LoginFailedViewScript.
    /// </summary>
    public static string GenericBomb = "GenericBomb";
    public static string GenericPackage = "GenericPackage";
    public static string GenericLifes = "GenericLifes";
    public static string GenericRandomColor = "GenericRandomColor";
    public static string GenericHand = "GenericHand";
    public static string GenericExtraMoves = "GenericExtraMoves";
    public static string GenericExtraTime = "GenericExtraTime";
    public static string GenericCoins = "GenericCoins";
    public static string GenericColorfulBomb = "GenericColorfulBomb";
    public static string GenericStripes = "GenericStripes";
    public static string GenericPopular = "GenericPopular";
    public static string GenericBestDeal = "GenericBestDeal";
    public static string GenericNotAvailable = "GenericNotAvailable";
    public static string GenericNotAvailableShort = "GenericNotAvailableShort";
    public static string GenericBuy = "GenericBuy";
    public static string GenericThe = "GenericThe";
    public static string GenericMoves = "GenericMoves";
    public static string GenericTime = "GenericTime";
    public static string GenericScore = "GenericScore";
    public static string GenericTarget = "GenericTarget";
    public static string GenericLevel = "GenericLevel";
    public static string GenericPlay = "GenericPlay";
    public static string GenericNext = "GenericNext";
    public static string GenericAgain = "GenericAgain";
    /// <summary>
    /// LoginFailedViewScript also writes this to the skip button text for an account failure before
    /// setButtonPositions replaces it.
    /// </summary>
    public static string GenericContinue = "GenericContinue";
    public static string GenericRestart = "GenericRestart";
    public static string GenericOk = "GenericOk";
    public static string GenericGiveUp = "GenericGiveUp";
    public static string GenericLoadingWithDots = "GenericLoadingWithDots";
    public static string GenericSomethingWentWrongText = "GenericSomethingWentWrongText";
    public static string GenericClose = "GenericClose";
    public static string GenericLater = "GenericLater";
    public static string GenericContactUs = "GenericContactUs";
    public static string GenericFAQ = "GenericFAQ";
    public static string GenericAnonymous = "GenericAnonymous";
    public static string GenericYes = "GenericYes";
    public static string GenericNo = "GenericNo";
    public static string GenericShare = "GenericShare";
    
    //Referral
    public static string ReferralOverviewTitle = "ReferralOverviewTitle";
    /// <summary>
    /// Referral overview keys cover the title, the count, the invite button and the info texts,
    /// with separate "You" and "Friend" pairs.
    /// </summary>
    public static string ReferralOverviewCountText = "ReferralOverviewCountText";
    public static string ReferralOverviewInviteButton = "ReferralOverviewInviteButton";
    public static string ReferralOverviewInfoText = "ReferralOverviewInfoText";
    public static string ReferralOverviewInfoYouText = "ReferralOverviewInfoYouText";
    public static string ReferralOverviewInfoYouDetailText = "ReferralOverviewInfoYouDetailText";
    public static string ReferralOverviewInfoFriendText = "ReferralOverviewInfoFriendText";
    public static string ReferralOverviewInfoFriendDetailText = "ReferralOverviewInfoFriendDetailText";

    /// <summary>
    /// The share header and share text come after the overview keys, and the collect-button keys
    /// form a numbered pair.
    /// </summary>
    public static string ReferralShareHeader = "ReferralShareHeader";
    public static string ReferralShareText = "ReferralShareText";
    public static string ReferralOverviewCollectButton1 = "ReferralOverviewCollectButton1";
    public static string ReferralOverviewCollectButton2 = "ReferralOverviewCollectButton2";

    //AskForLifes
    public static string AskForLifesHeader = "AskForLifesHeader";
    /// <summary>
    /// Header and text are separate keys; the second AskForLifes group further down uses different,
    /// Message-prefixed names.
    /// </summary>
    public static string AskForLifesText = "AskForLifesText";

    //EnterNameView
    public static string EnterNameViewHeader = "EnterNameViewHeader";
    /// <summary>
    /// The placeholder is looked up like any other key, so it needs its own translated entry.
    /// </summary>
    public static string EnterNameViewMessage = "EnterNameViewMessage";
    public static string EnterNameViewPlaceholder = "EnterNameViewPlaceholder";

    //AccountView
    public static string AccountViewHeader = "AccountViewHeader";
    /// <summary>
    /// Account view keys include three separate failure messages, one each for the mail check,
    /// account creation and login.
    /// </summary>
    public static string AccountViewMessageHeader = "AccountViewMessageHeader";
    public static string AccountViewMessage = "AccountViewMessage";
    public static string AccountViewMailPlaceholder = "AccountViewMailPlaceholder";
    public static string AccountViewPasswordPlaceholder = "AccountViewPasswordPlaceholder";
    public static string AccountViewCreateButton = "AccountViewCreateButton";
    public static string AccountViewLoginButton = "AccountViewLoginButton";
    public static string AccountViewCheckMailFailed = "AccountViewCheckMailFailed";
    public static string AccountViewCreateFailed = "AccountViewCreateFailed";
    public static string AccountViewLoginFailed = "AccountViewLoginFailed";

    //FeedbackRequest
    public static string FeedbackRequestHeader = "FeedbackRequestHeader";
    /// <summary>
    /// The positive and negative messages each have a numbered pair of button keys.
    /// </summary>
    public static string FeedbackRequestMessageMain = "FeedbackRequestMessageMain";
    public static string FeedbackRequestMessagePositive = "FeedbackRequestMessagePositive";
    public static string FeedbackRequestMessageNegative = "FeedbackRequestMessageNegative";
    public static string FeedbackRequestMessagePositiveButton1 = "FeedbackRequestMessagePositiveButton1";
    public static string FeedbackRequestMessagePositiveButton2 = "FeedbackRequestMessagePositiveButton2";
    public static string FeedbackRequestMessageNegativeButton1 = "FeedbackRequestMessageNegativeButton1";
    public static string FeedbackRequestMessageNegativeButton2 = "FeedbackRequestMessageNegativeButton2";

    //VelroZaPromoCodeDialog
    public static string VelroZaPromoCodeDialogHeader = "VelroZaPromoCodeDialogHeader";
    /// <summary>
    /// The header and the text are separate keys for the dialog named in the group comment.
    /// </summary>
    public static string VelroZaPromoCodeDialogText = "VelroZaPromoCodeDialogText";

    //PushNotifications
    public static string NotificationAppUpdateHeader = "NotificationAppUpdateHeader";
    /// <summary>
    /// Header and text keys for the app-update notification.
    /// </summary>
    public static string NotificationAppUpdateText = "NotificationAppUpdateText";

    //AskForLifes
    public static string MessageAskForLifeReferrerHeader = "MessageAskForLifeReferrerHeader";
    /// <summary>
    /// Referrer and Referred each have their own header and text key.
    /// </summary>
    public static string MessageAskForLifeReferrerText = "MessageAskForLifeReferrerText";
    public static string MessageAskForLifeReferredHeader = "MessageAskForLifeReferredHeader";
    public static string MessageAskForLifeReferredText = "MessageAskForLifeReferredText";

    //Tutorials
    public static string Tutorial0 = "Tutorial0";
    /// <summary>
    /// Tutorial0 to Tutorial8 are nine separate fields rather than an array, so code choosing one
    /// by number has to map the number to the field or build the matching string.
    /// </summary>
    public static string Tutorial1 = "Tutorial1";
    public static string Tutorial2 = "Tutorial2";
    public static string Tutorial3 = "Tutorial3";
    public static string Tutorial4 = "Tutorial4";
    public static string Tutorial5 = "Tutorial5";
    public static string Tutorial6 = "Tutorial6";
    public static string Tutorial7 = "Tutorial7";
    public static string Tutorial8 = "Tutorial8";
}
