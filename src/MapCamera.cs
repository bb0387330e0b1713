using UnityEngine;

/// <summary>
/// Camera of the level map. ReceiveInput is false while a popup view is open, so taps and drags
/// then go to the view only.
/// </summary>
public class MapCamera : MonoBehaviour
{
	public bool ReceiveInput = true;
}
