// Stand-in for the Unity engine (no renderer): WWW (real HTTP GET on this machine, file:// reads) and Ping (loopback only).
// UNITY_STANDIN_URL_MAP ("http://content.example=http://127.0.0.1:PORT;...") rewrites URL prefixes before a request, so the
// game's constants stay while requests go to this machine. Any other host is never contacted: the request fails as an
// unresolved host. While a loopback request is in flight a frame that reads isDone waits for it (bounded), so the engine
// clock does not run ahead of the server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly CancellationTokenSource _cancel = new CancellationTokenSource();
		readonly Task<(byte[] body, string error, string status)> _task;
		readonly int _frame = Time.frameCount;

		public string url { get; }

		public WWW(string url)
		{
			this.url = url;
			var target = Rewrite(url);
			Debug.Log("[WWW] GET " + url + (target != url ? " -> " + target : ""));
			_task = Fetch(target, _cancel.Token);
		}

		public bool isDone
		{
			get
			{
				if (Time.frameCount == _frame) return false;
				if (!_task.IsCompleted) _task.Wait(TimeSpan.FromSeconds(3));
				return _task.IsCompleted;
			}
		}
		public override bool keepWaiting { get { return !isDone; } }
		public string error { get { return isDone ? _task.Result.error : null; } }
		/// The server's status line under "STATUS" once a server answered; empty after a network error or a file read.
		public Dictionary<string, string> responseHeaders { get { return isDone && _task.Result.status != null ? new Dictionary<string, string> { { "STATUS", _task.Result.status } } : new Dictionary<string, string>(); } }
		public byte[] bytes { get { return isDone ? _task.Result.body ?? new byte[0] : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2); LoadImageIntoTexture(t); return t; } }
		public void LoadImageIntoTexture(Texture2D tex) { if (bytes.Length > 0) tex.LoadImage(bytes); }
		public void Dispose() { _cancel.Cancel(); }

		internal static string Rewrite(string url)
		{
			var map = Environment.GetEnvironmentVariable("UNITY_STANDIN_URL_MAP");
			if (string.IsNullOrEmpty(map) || url == null) return url;
			foreach (var pair in map.Split(';', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0 && url.StartsWith(pair.Substring(0, eq), StringComparison.OrdinalIgnoreCase)) return pair.Substring(eq + 1) + url.Substring(eq);
			}
			return url;
		}

		internal static bool IsLoopback(string host)
		{
			return host == "localhost" || IPAddress.TryParse(host.Trim('[', ']'), out var ip) && IPAddress.IsLoopback(ip);
		}

		static async Task<(byte[], string, string)> Fetch(string url, CancellationToken cancel)
		{
			if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)) return (null, "Malformed URL: " + url, null);
			try
			{
				if (uri.IsFile) return File.Exists(uri.LocalPath) ? (await File.ReadAllBytesAsync(uri.LocalPath, cancel), null, null) : (null, "Couldn't open file " + uri.LocalPath, null);
				if (!IsLoopback(uri.Host)) return (null, "Could not resolve host: " + uri.Host, null);
				using (var response = await Client.GetAsync(uri, cancel))
				{
					var body = await response.Content.ReadAsByteArrayAsync(cancel);
					string status = (int)response.StatusCode + " " + response.ReasonPhrase;
					return (body, response.IsSuccessStatusCode ? null : status, "HTTP/1.1 " + status);
				}
			}
			catch (Exception e) { return (null, e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host: " + e.Message, null); }
		}
	}

	public sealed class Ping
	{
		readonly bool _loopback;
		readonly int _frame = Time.frameCount;

		// No packet is sent: only a loopback address answers (after a frame, in 0 ms); any other stays unanswered (time -1).
		public Ping(string address) { _loopback = WWW.IsLoopback(address ?? ""); }
		public bool isDone { get { return _loopback && Time.frameCount > _frame; } }
		public int time { get { return isDone ? 0 : -1; } }
	}
}

namespace UnityEngine.Networking
{
	// The game imports this namespace without using a type from it; a namespace exists across assemblies only with a type in it.
	internal static class NetworkingNamespace { }
}
