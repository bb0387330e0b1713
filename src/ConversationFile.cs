/*
 * The enum's only member, Riko, is value zero and also the default.
 */
using UnityEngine;

public enum ConversationFile
{
	Riko
}
