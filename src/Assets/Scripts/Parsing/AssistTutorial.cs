// Animation of the assistant in a tutorial step ("Assist" of the tutorial table), played by name.
public enum AssistTutorial
{
	/// <summary>
	/// Names are played as animation names, so each must match an animation exactly.
	/// </summary>
	Base,
	Smile,
	Fun,
	Angry2,
}
