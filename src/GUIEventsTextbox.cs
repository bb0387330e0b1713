using UnityEngine;
using System;

/// <summary>
/// User interface events for: Textboxes
/// </summary>
public class GUIEventsTextbox : MonoBehaviour {

	/// <summary>
	/// User interface object: Textbox.
	/// </summary>
	private GameObject textbox;

	/// <summary>
	/// Initialises a new textbox and populates it. 
	/// Will close any overlapping dialogues (others will be preserved)
	/// </summary>		
	public void ShowTextbox()
	{
	}

	/// <summary>
	/// Event that gets triggered after a conversation.
	/// </summary>
	void onConversationEvent(ConversationEventArgs e)
	{
		String eventType = e.Event.ToString();
	}
}
