/// <summary>
/// Data for one conversation line: its category and text, the left and right characters with their
/// Live2D expressions, and which character is talking.
/// </summary>
public class Conversation
{
	public ConversationCategory Category { set; get; }

	public string Text { set; get; }

	public KawaiiCharacter CharacterLeft { get; set; }

	public KawaiiCharacter CharacterRight { get; set; }

	public KawaiiCharacter CharacterTalking { get; set; }

	public ExpressionLive2D ExpressionLeft { get; set; }

	public ExpressionLive2D ExpressionRight { get; set; }
}
