/*
 * Three single items, then all six unordered pairs of them; None is zero.
 */
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

public enum CreateAndCombineItems
{
	None,
	Stripes,
	Package,
	Rainbow,
	StripesAndStripes,
	StripesAndPackage,
	StripesAndRainbow,
	PackageAndPackage,
	PackageAndRainbow,
	RainbowAndRainbow
}
