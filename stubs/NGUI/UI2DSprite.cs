// Stand-in for NGUI's UI2DSprite: keeps the Unity sprite the game shows.
using UnityEngine;

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D;
}
