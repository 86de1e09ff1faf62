// Stand-in for the game's score server (not the server): keeps the scores in memory and answers
// the three pages the game asks for, on 127.0.0.1 at the port given (default 5080).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public class ScoreServer
{
	readonly List<KeyValuePair<string, int>> scores = new List<KeyValuePair<string, int>> ();
	readonly HttpListener listener = new HttpListener ();

	public static void Main (string[] args)
	{
		int port = args.Length > 0 ? int.Parse (args [0]) : 5080;
		Start (port);
		Console.WriteLine ("score server on http://127.0.0.1:" + port);
		Thread.Sleep (Timeout.Infinite);
	}

	public static ScoreServer Start (int port)
	{
		ScoreServer server = new ScoreServer ();
		server.listener.Prefixes.Add ("http://127.0.0.1:" + port + "/");
		server.listener.Start ();
		new Thread (server.Serve) { IsBackground = true }.Start ();
		return server;
	}

	public void Stop ()
	{
		listener.Close ();
	}

	void Serve ()
	{
		while (listener.IsListening) {
			HttpListenerContext context;
			try {
				context = listener.GetContext ();
			} catch (Exception) {
				return;
			}
			int status = 200;
			string body;
			try {
				body = Answer (context.Request.Url.AbsolutePath, context.Request.QueryString);
			} catch (FormatException) {
				status = 400;
				body = "bad request";
			}
			if (body == null) {
				status = 404;
				body = "not found";
			}
			byte[] bytes = Encoding.UTF8.GetBytes (body);
			context.Response.StatusCode = status;
			context.Response.OutputStream.Write (bytes, 0, bytes.Length);
			context.Response.Close ();
		}
	}

	string Answer (string path, System.Collections.Specialized.NameValueCollection query)
	{
		lock (scores) {
			switch (path) {
			case "/AddScore.php":
				scores.Add (new KeyValuePair<string, int> (query ["name"], int.Parse (query ["score"])));
				return "";
			case "/GetRank.php":
				// 1 is the best; the rank is that of the name's best score.
				int best = scores.Where (s => s.Key == query ["name"]).Select (s => s.Value).DefaultIfEmpty (-1).Max ();
				return (1 + scores.Count (s => s.Value > best)).ToString ();
			case "/TopScores.php":
				StringBuilder top = new StringBuilder ();
				foreach (KeyValuePair<string, int> s in scores.OrderByDescending (s => s.Value).Take (10)) top.Append (s.Key + "\t" + s.Value + "\n");
				return top.ToString ();
			}
			return null;
		}
	}
}
