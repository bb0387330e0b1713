/*
 * Six fox colors in alphabetical order; Blue is zero and the default.
 */
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

public enum FoxColor
{
	Blue,
	Green,
	Orange,
	Purple,
	Red,
	Yellow
}
