// Stand-in for VoxelBusters' UI: toasts and alert dialogs are written to standard error, nothing else.
using System;

namespace VoxelBusters.NativePlugins
{
	public enum eToastMessageLength
	{
		LONG
	}

	public class UI
	{
		public delegate void AlertDialogCompletion(string _buttonPressed);

		public void ShowToast(string message, eToastMessageLength length)
		{
			Console.Error.WriteLine("[toast] " + message);
		}

		public void ShowAlertDialogWithMultipleButtons(string title, string message, string[] buttons, AlertDialogCompletion onCompletion)
		{
			Console.Error.WriteLine("[alert] " + title + ": " + message + " [" + string.Join(" | ", buttons) + "]");
		}
	}
}
