/*
 * Ten boost kinds; None is value eight, so the default is ExtraMoves.
 */
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

public enum BoostType
{
	ExtraMoves,
	Packages,
	Stripes,
	ExtraTime,
	Bomb,
	Colorful_bomb,
	Hand,
	Random_color,
	None,
	Coins
}
