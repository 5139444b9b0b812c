// Animations of the assistant on the loading screen, played by name.
public enum AssistLoading
{
	Base,
	Smile,
	Fun,
	Angry2,
}
