// Stand-in for NGUI's UILabel: keeps the text, colour, pivot and font size the game sets, so the start can print the screen.
public class UILabel : UIWidget
{
	string mText = "";
	public int fontSize = 16;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}
