/// <summary>
/// None is 0, so Normal is 1 and Scared 11; add new expressions at the end.
/// </summary>
public enum ExpressionLive2D
{
	None,
	/// <summary>Normal</summary>
	Normal,
	/// <summary>Happy</summary>
	Happy,
	/// <summary>Sad</summary>
	Sad,
	/// <summary>Excited</summary>
	Excited,
	/// <summary>Frown</summary>
	Frowning,
	/// <summary>Shocked</summary>
	Shocked,
	/// <summary>Worried</summary>
	Worried,
	/// <summary>Surprised</summary>
	Surprised,
	/// <summary>Angry</summary>
	Angry,
	/// <summary>Determined</summary>
	Determined,
	/// <summary>Scared</summary>
	Scared
}
