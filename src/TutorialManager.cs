using UnityEngine;

/// <summary>
/// Tells the hint hand (HandTutorial) where to move.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// The positions of the two items of a swap that makes a run; empty when the board has none.
	/// </summary>
	public Vector3[] GetItemsPositions()
	{
		if (!AI.Instance.FindTip())
		{
			return new Vector3[0];
		}

		Vector3 position = AI.Instance.tipItem.transform.position;
		return new Vector3[] { position, position + AI.Instance.vDirection };
	}
}
