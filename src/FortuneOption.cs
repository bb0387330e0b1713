using System;

/// <summary>
/// One sector of the fortune wheel. Qty0 to Qty5 are the prize amounts at chain levels 0 to 5;
/// Chance is the sector's weight in the winner draw (a sector with twice the weight wins twice as
/// often).
/// </summary>
[Serializable]
public class FortuneOption
{
	public int Id;
	public FortuneType Type;
	/// <summary>
	/// A BoostType name for boosters, "Lifes" for the life reward, "Jackpot" for the special.
	/// </summary>
	public string Name;
	public int Qty0;
	public int Qty1;
	public int Qty2;
	public int Qty3;
	public int Qty4;
	public int Qty5;
	public float Chance;
}
