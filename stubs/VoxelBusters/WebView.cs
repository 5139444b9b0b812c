// Stand-in for VoxelBusters' WebView component: a page loaded is written to standard error and reported loaded on the next frame;
// the device's back key (Escape) closes it.
using System;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class WebView : MonoBehaviour
	{
		public static event Action<WebView> DidFinishLoadEvent;
		public static event Action<WebView> DidHideEvent;
		public static event Action<WebView, string> DidFailLoadWithErrorEvent;

		bool shown;

		public void SetFullScreenFrame()
		{
		}

		public void LoadRequest(string url)
		{
			shown = true;
			Console.Error.WriteLine("[web view] " + url);
			Engine.Post(() =>
			{
				if (DidFinishLoadEvent != null)
				{
					DidFinishLoadEvent(this);
				}
			});
		}

		void Update()
		{
			if (shown && Input.GetKeyDown(KeyCode.Escape))
			{
				shown = false;
				if (DidHideEvent != null)
				{
					DidHideEvent(this);
				}
			}
		}
	}
}
