// Stand-in for NGUI's UISprite: keeps the atlas sprite name the game shows.
public class UISprite : UIBasicSprite
{
	public string spriteName = "";
}
