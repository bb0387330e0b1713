/// <summary>
/// Kind of a notification row: a developer message opens the store, a promo code opens its
/// dialog, the two ask-for-life kinds grant a life when tapped.
/// </summary>
public enum KawaiiMessageType
{
	MessageFromDeveloper,
	VelroZaPromo,
	MessageAskForLifeReferrer,
	MessageAskForLifeReferred
}
