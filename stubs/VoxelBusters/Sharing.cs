// Stand-in for VoxelBusters' Sharing and MailShareComposer: the mail composed is written to standard error, nothing is sent.
using System;

namespace VoxelBusters.NativePlugins
{
	public class MailShareComposer
	{
		public string Subject { get; set; }
		public string Body { get; set; }
		public bool IsHTMLBody { get; set; }
		public string[] ToRecipients { get; set; }
		public string[] CCRecipients { get; set; }
		public string[] BCCRecipients { get; set; }
	}

	public class Sharing
	{
		public void ShowView(MailShareComposer composer, Action onCompletion)
		{
			Console.Error.WriteLine("[mail] to " + string.Join(", ", composer.ToRecipients) + ": " + composer.Subject.Replace("\n", " / "));
		}
	}
}
