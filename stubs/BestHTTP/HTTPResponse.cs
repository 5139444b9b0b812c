// Stand-in for BestHTTP's HTTPResponse: the status code and body of a finished request.
using System.Text;
using UnityEngine;

namespace BestHTTP
{
	public class HTTPResponse
	{
		public int StatusCode { get; private set; }
		public byte[] Data { get; private set; }

		public HTTPResponse(int statusCode, byte[] data)
		{
			StatusCode = statusCode;
			Data = data;
		}

		public bool IsSuccess
		{
			get { return StatusCode >= 200 && StatusCode < 300; }
		}

		public string DataAsText
		{
			get { return Encoding.UTF8.GetString(Data); }
		}

		public Texture2D DataAsTexture2D
		{
			get { return new Texture2D(0, 0); }
		}
	}
}
