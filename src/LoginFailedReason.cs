/// <summary>
/// Why a sign-in failed; Unexpected takes the dialog's generic texts.
/// </summary>
public enum LoginFailedReason
{
	FacebookLoginFailed,
	AccountLoginFailed,
	Unexpected
}
