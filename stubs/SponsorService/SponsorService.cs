// Stand-in for the sponsor web service the game talks to. It serves the feedback-form questions
// from the questions.json file it ships, keeps and prints every answered form posted to it, and
// serves a blank placeholder sponsor image. It listens on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public class SponsorService : IDisposable
{
	public const int DEFAULT_PORT = 8765;

	readonly HttpListener mListener = new HttpListener();
	readonly string mFolder = AppContext.BaseDirectory;

	/// <summary>Every body posted to /answers, in order.</summary>
	public readonly List<string> Answers = new List<string>();

	public SponsorService(int port = DEFAULT_PORT)
	{
		mListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		mListener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
		Console.WriteLine("[sponsor service] listening on http://127.0.0.1:" + port + "/");
	}

	void Serve()
	{
		while (mListener.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = mListener.GetContext(); }
			catch (Exception) { return; }
			try { Handle(ctx); }
			catch (Exception e) { Console.WriteLine("[sponsor service] " + e.Message); }
		}
	}

	void Handle(HttpListenerContext ctx)
	{
		string path = ctx.Request.Url.AbsolutePath;
		byte[] body;
		int status = 200;
		string type = "application/json";
		if (ctx.Request.HttpMethod == "GET" && path == "/questions")
		{
			body = File.ReadAllBytes(Path.Combine(mFolder, "questions.json"));
		}
		else if (ctx.Request.HttpMethod == "GET" && path == "/sponsor.png")
		{
			body = File.ReadAllBytes(Path.Combine(mFolder, "sponsor.png"));
			type = "image/png";
		}
		else if (ctx.Request.HttpMethod == "POST" && path == "/answers")
		{
			string posted = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
			lock (Answers) Answers.Add(posted);
			Console.WriteLine("[sponsor service] answers received: " + posted);
			body = Encoding.UTF8.GetBytes("{\"Result\":\"OK\"}");
		}
		else
		{
			status = 404;
			body = Encoding.UTF8.GetBytes("{\"Result\":\"Not found\"}");
		}
		ctx.Response.StatusCode = status;
		ctx.Response.ContentType = type;
		ctx.Response.OutputStream.Write(body, 0, body.Length);
		ctx.Response.Close();
	}

	public void Dispose()
	{
		mListener.Stop();
		mListener.Close();
	}

	static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : DEFAULT_PORT;
		using (new SponsorService(port))
		{
			Console.WriteLine("[sponsor service] press Ctrl+C to stop");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
