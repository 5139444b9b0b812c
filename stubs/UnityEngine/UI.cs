// Stand-in for UnityEngine.UI's Text and Image: they keep the text, colour and fill the game sets.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		public virtual string text { get; set; } = "";
	}

	public class Image : Graphic
	{
		public float fillAmount { get; set; } = 1f;
	}
}
