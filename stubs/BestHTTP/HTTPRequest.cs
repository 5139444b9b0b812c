// Stand-in for BestHTTP's HTTPRequest: sends the request through System.Net.Http and calls back on the engine's frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
	public class HTTPRequest
	{
		static readonly HttpRequestOptionsKey<TimeSpan> ConnectLimit = new HttpRequestOptionsKey<TimeSpan>("ConnectTimeout");
		static readonly HttpClient Client = new HttpClient(new SocketsHttpHandler { ConnectCallback = Connect, UseCookies = false })
		{
			Timeout = System.Threading.Timeout.InfiniteTimeSpan
		};

		public Uri Uri { get; private set; }
		public HTTPMethods MethodType { get; set; }
		public OnRequestFinishedDelegate Callback { get; set; }
		public OnDownloadProgressDelegate OnProgress { get; set; }
		public TimeSpan ConnectTimeout { get; set; }
		public TimeSpan Timeout { get; set; }
		public HTTPRequestStates State { get; private set; }
		public HTTPResponse Response { get; private set; }

		readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
		byte[] body;

		public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback)
		{
		}

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			Uri = uri;
			MethodType = methodType;
			Callback = callback;
			ConnectTimeout = HTTPManager.ConnectTimeout;
			Timeout = TimeSpan.FromSeconds(60);
			State = HTTPRequestStates.Initial;
		}

		public void SetHeader(string name, string value)
		{
			headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
			headers.Add(new KeyValuePair<string, string>(name, value));
		}

		public void SetFields(WWWForm form)
		{
			body = form.data;
		}

		public HTTPRequest Send()
		{
			State = HTTPRequestStates.Processing;
			Response = null;
			HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri);
			foreach (KeyValuePair<string, string> header in headers)
			{
				message.Headers.TryAddWithoutValidation(header.Key, header.Value);
			}
			if (body != null)
			{
				message.Content = new ByteArrayContent(body);
				message.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			message.Options.Set(ConnectLimit, ConnectTimeout);
			Task<HTTPRequestStates> task = Run(message, Timeout);
			Engine.Track(task, () => Finish(task.Result));
			return this;
		}

		async Task<HTTPRequestStates> Run(HttpRequestMessage message, TimeSpan timeout)
		{
			using (CancellationTokenSource limit = new CancellationTokenSource(timeout))
			{
				try
				{
					using (HttpResponseMessage answer = await Client.SendAsync(message, limit.Token))
					{
						byte[] data = await answer.Content.ReadAsByteArrayAsync(limit.Token);
						Response = new HTTPResponse((int)answer.StatusCode, data);
						return HTTPRequestStates.Finished;
					}
				}
				catch (Exception e)
				{
					for (Exception inner = e; inner != null; inner = inner.InnerException)
					{
						if (inner is TimeoutException)
						{
							return HTTPRequestStates.ConnectionTimedOut;
						}
					}
					return limit.IsCancellationRequested ? HTTPRequestStates.TimedOut : HTTPRequestStates.Error;
				}
			}
		}

		void Finish(HTTPRequestStates state)
		{
			State = state;
			if (OnProgress != null && Response != null)
			{
				// Progress comes once here, when the request ends, with downloaded equal to the
				// whole length; BestHTTP reports it while the body arrives.
				OnProgress(this, Response.Data.Length, Response.Data.Length);
			}
			if (Callback != null)
			{
				Callback(this, Response);
			}
		}

		static async ValueTask<Stream> Connect(SocketsHttpConnectionContext context, CancellationToken token)
		{
			TimeSpan timeout;
			if (!context.InitialRequestMessage.Options.TryGetValue(ConnectLimit, out timeout))
			{
				timeout = HTTPManager.ConnectTimeout;
			}
			Socket socket = new Socket(SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
			using (CancellationTokenSource limit = CancellationTokenSource.CreateLinkedTokenSource(token))
			{
				limit.CancelAfter(timeout);
				try
				{
					await socket.ConnectAsync(context.DnsEndPoint, limit.Token);
				}
				catch (OperationCanceledException) when (!token.IsCancellationRequested)
				{
					socket.Dispose();
					throw new TimeoutException("The connection timed out: " + context.DnsEndPoint);
				}
				catch
				{
					socket.Dispose();
					throw;
				}
			}
			return new NetworkStream(socket, true);
		}
	}
}
