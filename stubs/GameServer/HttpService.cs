// Game-server stand-in: its HTTP side on 127.0.0.1. GET <path of LocalSettings.ServerListUrl> gives the broker list
// as ServerListManager reads it: {"brokerList": {"<host>:<port>": <connected clients>}} with the list's time to live
// in "Cache-Control: max-age=<seconds>". POST /sso/<name>_api is the account service; GET /faq/<platform>/<language>
// the help page (faqHttpUrl), with a link of each form the game's web view callback handles; GET /content/... the
// content update's files (resourceUpdateURL, content.json "ContentUpdate"). Requests are answered
// one at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace GameServerStandIn
{
	sealed class HttpService
	{
		const int BrokerListTtl = 300;

		readonly GameServer server;
		readonly AccountService accountService;
		readonly HttpListener listener = new HttpListener();
		Thread thread;

		public HttpService(GameServer server)
		{
			this.server = server;
			accountService = new AccountService(server.Accounts);
			listener.Prefixes.Add(server.BaseUrl + "/");
		}

		public void Start()
		{
			listener.Start();
			thread = new Thread(Serve) { IsBackground = true, Name = "GameServer HTTP" };
			thread.Start();
		}

		public void Stop()
		{
			listener.Close();
			thread.Join();
		}

		void Serve()
		{
			while (true) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				}
				catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) {
					return;
				}
				try {
					Answer(context);
				}
				catch (Exception e) when (e is HttpListenerException || e is IOException) {
					GameServer.Log("HTTP " + context.Request.Url.AbsolutePath + " " + e.Message);
				}
			}
		}

		void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			HttpListenerResponse response = context.Response;
			string path = request.Url.AbsolutePath;
			string body = new StreamReader(request.InputStream).ReadToEnd();
			string contentType = "application/json";
			object reply = null;
			string text;
			lock (server.Gate) {
				if (request.HttpMethod == "GET" && path == GameServer.ServerListUrl.AbsolutePath) {
					response.AddHeader("Cache-Control", "max-age=" + BrokerListTtl);
					reply = new { brokerList = new Dictionary<string, int> { { server.SocketAddress, server.Sockets.Count } } };
				}
				else if (request.HttpMethod == "POST" && path.StartsWith("/sso/")) {
					reply = accountService.Answer(path.Substring("/sso/".Length), HttpUtility.ParseQueryString(body));
				}
			}
			string update = request.HttpMethod == "GET" && path.StartsWith("/content/") ? server.Content.UpdateFile(path.Substring("/content".Length)) : null;
			if (reply != null) {
				text = JsonSerializer.Serialize(reply);
			}
			else if (request.HttpMethod == "GET" && path.StartsWith("/faq/")) {
				contentType = "text/html";
				// One link of each form InstructionsScene.CallbackFromJS handles, sent through the web view's JS bridge.
				string page = server.BaseUrl + path;
				text = "<html><head><title>FAQ</title></head><body><h1>FAQ</h1><p>" + WebUtility.HtmlEncode(path.Substring("/faq/".Length)) + ": no questions on the stand-in server.</p>"
					+ "<p><a href=\"javascript:Unity.call('browser:" + page + "')\">Open in browser</a></p>"
					+ "<p><a href=\"javascript:Unity.call('browser_sso:" + page + "?sso=1')\">Support site</a></p>"
					+ "<p><a href=\"javascript:Unity.call('mailto:support@example.com')\">Mail support</a></p>"
					+ "<p><a href=\"javascript:Unity.call('onBack')\">Back</a></p></body></html>";
			}
			else if (update != null) {
				contentType = "text/plain";
				text = update;
			}
			else {
				response.StatusCode = 404;
				contentType = "text/plain";
				text = "not found";
			}
			GameServer.Log("HTTP " + request.HttpMethod + " " + path + " -> " + response.StatusCode + " " + text);
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			response.ContentType = contentType + "; charset=utf-8";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
			response.Close();
		}
	}
}
