// Notice categories, cast from the server's category number.
public enum NoticeType
{
	/// <summary>
	/// The order must match the server's numbers: Total 0, Notice 1, Event 2, Update 3.
	/// </summary>
	Total,
	Notice,
	Event,
	Update,
}
