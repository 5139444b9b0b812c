/// <summary>
/// Adds no members, so every behaviour comes from TutorialBaseScript.
/// </summary>
public class TutorialPvpScript : TutorialBaseScript
{
}
