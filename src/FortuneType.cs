/*
 * Serializable enum of four fortune kinds, with None at zero as default.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

[Serializable]
public enum FortuneType
{
	None,
	Special,
	Booster,
	Reward
}
