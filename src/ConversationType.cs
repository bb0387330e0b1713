/// <summary>
/// Nineteen conversation types with implicit values, from None at zero to IntroductionTrashPandas
/// at eighteen; inserting a member mid-list shifts every later member's number.
/// </summary>
public enum ConversationType
{
	None,
	FirstStart,
	IntroductionBarriers,
	IntroductionBoostPortal,
	IntroductionBoostMoves,
	IntroductionBoostStripes,
	IntroductionBoostPackage,
	IntroductionBoostColorful_bomb,
	EnterSpiritWorld,
	IntroductionBoostHand,
	IntroductionBoostRandom_color,
	IntroductionCages,
    IntroductionMardukCorpGuys,
    EnterFoxVillage,
    IntroductionDoubleBarriers,
    EndChapter1,
    IntroductionMardukCorpPortal,
    IntroductionItemPortal,
    IntroductionTrashPandas
}
