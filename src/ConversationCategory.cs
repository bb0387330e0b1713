/// <summary>
/// Four conversation categories, with None at value zero as the default.
/// </summary>
public enum ConversationCategory
{
	None,
	Text,
	Event,
	Close
}
