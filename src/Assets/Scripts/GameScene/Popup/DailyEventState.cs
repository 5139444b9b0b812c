// Kind of login event, cast from the server's login_event_type; Non = 0 is none.
public enum DailyEventState
{
	/// <summary>
	/// The order must match the server's numbers: Non 0, Daily 1, New 2, ComeBack 3.
	/// </summary>
	Non,
	Daily,
	New,
	ComeBack,
}
