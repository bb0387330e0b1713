/// <summary>
/// Three feedback stages; Start is value zero and therefore the default.
/// </summary>
public enum FeedbackRequestState
{
	Start,
	RateApp,
	GetFeedback
}
