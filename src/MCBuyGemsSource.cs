/// <summary>
/// Where a gem purchase was started. None is 0, so an unset source reads as none.
/// </summary>
public enum MCBuyGemsSource
{
	None = 0,
	GemsMenu,
	BoostMenu,
	PreFailed,
	LiveShop,
	FortuneWheel
}
