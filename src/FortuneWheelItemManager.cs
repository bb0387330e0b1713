using UnityEngine;

/// <summary>
/// One sector of the fortune wheel: shows the sector's prize quantity for the chain level.
/// </summary>
public class FortuneWheelItemManager : MonoBehaviour
{
	public TMPro.TextMeshProUGUI QuantityText;

	public void Init(FortuneOption option, int chainLevel)
	{
		ChangeQuantity(option, chainLevel);
	}

	/// <summary>
	/// Shows "x" and the quantity; the jackpot's prize is fixed, so it shows none.
	/// </summary>
	public void ChangeQuantity(FortuneOption option, int chainLevel)
	{
		if (option.Type == FortuneType.Special)
		{
			QuantityText.text = string.Empty;
		}
		else
		{
			QuantityText.text = "x" + getQuantity(option, chainLevel);
		}
	}

	/// <summary>
	/// Same columns as the prize itself: any level outside 1 to 5 uses Qty0.
	/// </summary>
	int getQuantity(FortuneOption option, int chainLevel)
	{
		switch (chainLevel)
		{
			case 1:
				return option.Qty1;
			case 2:
				return option.Qty2;
			case 3:
				return option.Qty3;
			case 4:
				return option.Qty4;
			case 5:
				return option.Qty5;
			default:
				return option.Qty0;
		}
	}
}
