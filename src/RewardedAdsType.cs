/// <summary>
/// Reward granted after the next finished video. None is 0, so a video shown without a reward
/// grants nothing.
/// </summary>
public enum RewardedAdsType
{
	None = 0,
	GetLifes,
	GetGoOn,
	LevelWithFreeBoost,
	DoubleReward
}
