/*
 * Stands in for the game's web server: GET /NAME serves FOLDER/NAME (404 when absent); POST /
 * records every form field (repeated ones kept) as one line appended to FOLDER/scores.log, prints
 * it and answers 200. It binds to 127.0.0.1 only.
 * Run: dotnet run --project stubs/GameServer -- [PORT] [FOLDER]; the defaults are the port in
 * Assets/WebServerSetUp.xml and this project's files/ folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;

public static class GameServer
{
	public static HttpListener Start(int port, string folder)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(() => serve(listener, folder)) { IsBackground = true }.Start();
		return listener;
	}

	static void serve(HttpListener listener, string folder)
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			try
			{
				answer(context, folder);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
			}
			context.Response.Close();
		}
	}

	static void answer(HttpListenerContext context, string folder)
	{
		HttpListenerRequest request = context.Request;
		if (request.HttpMethod == "POST")
		{
			string body = new StreamReader(request.InputStream).ReadToEnd();
			string line = string.Join(" ", body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(WebUtility.UrlDecode));
			lock (typeof(GameServer)) File.AppendAllText(Path.Combine(folder, "scores.log"), line + Environment.NewLine);
			Console.WriteLine("score: " + line);
			return;
		}
		string name = Uri.UnescapeDataString(request.Url.AbsolutePath.TrimStart('/'));
		string path = Path.Combine(folder, name);
		if (name.Length == 0 || name.Contains("..") || !File.Exists(path))
		{
			context.Response.StatusCode = 404;
			return;
		}
		byte[] content = File.ReadAllBytes(path);
		context.Response.ContentLength64 = content.Length;
		context.Response.OutputStream.Write(content, 0, content.Length);
	}

	static void Main(string[] args)
	{
		string here = AppContext.BaseDirectory;
		string project = Path.GetFullPath(Path.Combine(here, "../../.."));
		int port = args.Length > 0 ? int.Parse(args[0]) : portFromSetUp(Path.Combine(project, "../../Assets/WebServerSetUp.xml"));
		string folder = args.Length > 1 ? Path.GetFullPath(args[1]) : Path.Combine(project, "files");
		Start(port, folder);
		Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/ serving " + folder);
		Thread.Sleep(Timeout.Infinite);
	}

	static int portFromSetUp(string setUpFile)
	{
		Match match = Regex.Match(File.ReadAllText(setUpFile), @":(\d+)");
		return int.Parse(match.Groups[1].Value);
	}
}
