/// <summary>
/// Three ad kinds; TapjoyNoReward is value zero and so the default.
/// </summary>
public enum AdType
{
	TapjoyNoReward,
	TapjoyWithReward,
	TapjoyOfferwall
}
