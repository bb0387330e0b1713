/*
 * Spins its object around z at RotationDirection × RotationSpeed degrees per second while
 * AllowRotation is set, once Start caches the transform.
 */
using UnityEngine;

public class SimpleRotateManager : MonoBehaviour
{
	public bool AllowRotation;
	public float RotationSpeed;
	public int RotationDirection;
	Transform _tr;

	void Start()
	{
		_tr = transform;
	}

	// Update is called once per frame
	void Update()
	{
		if (AllowRotation && _tr != null)
		{
			_tr.Rotate(0f, 0f, RotationDirection * RotationSpeed * Time.deltaTime);

		}
	}
}
