/// <summary>
/// Picture of the info view, in the order of its sprites: Confused is 0 and the default.
/// </summary>
public enum InfoSpriteType
{
	Confused,
	AyeSir,
	WorkInProgress
}
