// How a stage shows on the map.
public enum StageView
{
	/// <summary>
	/// View is 0, so a StageView field that is never assigned reads as View.
	/// </summary>
	View,
	NoClear,
	Clear,
	Boss,
}
