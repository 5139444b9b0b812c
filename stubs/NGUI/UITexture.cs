// Stand-in for NGUI's UITexture: keeps the texture the game shows.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}
