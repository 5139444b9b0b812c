// Stand-in for NGUI's UIBasicSprite: the fill amount and direction shared by the sprite widgets.
public class UIBasicSprite : UIWidget
{
	/// <summary>
	/// NGUI also defines Horizontal, Vertical, Radial90 and Radial180.
	/// </summary>
	public enum FillDirection
	{
		Radial360
	}

	public float fillAmount = 1f;
	public FillDirection fillDirection = FillDirection.Radial360;
}
