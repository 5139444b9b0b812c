// Stand-in for VoxelBusters' WebView component: nothing is shown; loading a page reports it loaded on the next frame.
using System;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class WebView : MonoBehaviour
	{
		public static event Action<WebView> DidFinishLoadEvent;
		public static event Action<WebView> DidHideEvent;
		public static event Action<WebView, string> DidFailLoadWithErrorEvent;

		public string URL { get; private set; }

		public void SetFullScreenFrame()
		{
		}

		public void LoadRequest(string url)
		{
			URL = url;
			Engine.Post(() =>
			{
				if (DidFinishLoadEvent != null)
				{
					DidFinishLoadEvent(this);
				}
			});
		}
	}
}
