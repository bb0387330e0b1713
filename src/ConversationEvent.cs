/// <summary>
/// Five conversation events; None is zero and Close is value four.
/// </summary>
public enum ConversationEvent
{
	None,
	StartLevel,
	ShowTutorial,
	ShowBoost,
	Close
}
