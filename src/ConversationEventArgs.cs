/// <summary>
/// Pairs a ConversationEvent with optional string content, both read-only from outside; the
/// one-argument constructor leaves Content null.
/// </summary>
public class ConversationEventArgs
{
	public ConversationEvent Event { get; private set; }

	public string Content { get; private set; }

	public ConversationEventArgs(ConversationEvent conEvent) : this(conEvent, null)
	{
	}

	public ConversationEventArgs(ConversationEvent conEvent, string content)
	{
		Event   = conEvent;
		Content = content;
	}
}
