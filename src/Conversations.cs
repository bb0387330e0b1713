/*
 * Groups conversations of one type; each list item serializes as a Conversation XML element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class Conversations
{
	[XmlElement("Conversation")]
	public List<Conversation> Conversation { get; set; }
	public ConversationType ConType { set; get; }
}
