/// <summary>
/// Speaker of a conversation line. The names are read from the conversation XML and shown as the
/// name tag, so they must match the XML text exactly; Empty means nobody speaks.
/// </summary>
public enum KawaiiCharacter
{
	Empty,
	Riko
}
