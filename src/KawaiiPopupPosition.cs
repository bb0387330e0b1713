/// <summary>
/// Bottom is 0 and the default; Top moves the popup to the centre of its canvas.
/// </summary>
public enum KawaiiPopupPosition
{
	Bottom,
	Top
}
