using UnityEngine;

/// <summary>
/// The wheel's pointer. It is pushed aside by each sector's peg as the peg passes under it.
/// </summary>
public class FortuneWheelPointerManager : MonoBehaviour
{
	// The peg touches the pointer in the last degrees of a sector and bends it up to this angle.
	private const float pegZone = 10f;
	private const float maxTilt = 30f;

	/// <summary>
	/// pointerAngle is the wheel's angle inside the current 36-degree sector (0 to 36); the peg sits
	/// at 36. Outside the peg zone the pointer rests straight.
	/// </summary>
	public void UpdateRotation(float pointerAngle)
	{
		float tilt = 0f;
		if (pointerAngle > 36f - pegZone)
		{
			tilt = (pointerAngle - (36f - pegZone)) / pegZone * maxTilt;
		}

		transform.localRotation = Quaternion.Euler(0f, 0f, tilt);
	}
}
