// Stand-in for Unity's asset types (TextAsset, Sprite, Texture, Texture2D, AudioClip): blank objects, a TextAsset holds its text.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data;

		public TextAsset() : this(new byte[0])
		{
		}

		internal TextAsset(byte[] data)
		{
			this.data = data;
		}

		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(data);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public override string ToString()
		{
			return text;
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D() : this(2, 2)
		{
		}

		public Texture2D(int width, int height)
		{
		}
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}
}
