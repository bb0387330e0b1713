/// <summary>
/// Four connection kinds; None is value zero, so an unset field reads None.
/// </summary>
public enum ConnectionType
{
	None,
	DeviceId,
	Account,
	Facebook
}
