// Stand-in for Unity's WWW: a real HTTP GET, started at once; error is set when it fails.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public sealed class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		readonly Task<byte[]> request;

		public WWW(string url) {
			request = client.GetByteArrayAsync(url);
		}

		public bool isDone { get { return request.IsCompleted; } }
		public string error { get { return request.IsCompleted && !request.IsCompletedSuccessfully ? request.Exception?.GetBaseException().Message ?? "canceled" : null; } }
		public string text { get { return request.IsCompletedSuccessfully ? System.Text.Encoding.UTF8.GetString(request.Result) : ""; } }
	}
}
