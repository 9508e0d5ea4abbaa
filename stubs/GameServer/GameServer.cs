// Stand-in for the game's server (manager.php): an HTTP listener on 127.0.0.1 that checks, decrypts and answers WWWRequest's posts.
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web;
using ServerCom;
using UnityEngine;

// A request method that needs no session (the player is not known yet); it gets player null.
[AttributeUsage(AttributeTargets.Method)]
public class NoSessionAttribute : Attribute
{
}

// Thrown by a request method: the answer is {"error": reason}.
public class ServerError : Exception
{
	public ServerError(string reason) : base(reason)
	{
	}
}

public partial class GameServer
{
	private readonly string dataDir;
	private readonly object sync = new object();
	private HttpListener listener;

	public GameServer(string dataDir)
	{
		this.dataDir = dataDir;
		Directory.CreateDirectory(Path.Combine(dataDir, "players"));
	}

	// The server's clock (UTC).
	public DateTime Now
	{
		get { return DateTime.UtcNow; }
	}

	public static void Main(string[] args)
	{
		GameServer server = new GameServer(args.Length > 1 ? args[1] : "ServerData");
		int port = server.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
		Console.WriteLine("GameServer on http://127.0.0.1:" + port + "/ (data in " + server.dataDir + "); Enter or Ctrl-C stops it");
		if (Console.ReadLine() == null)
			Thread.Sleep(Timeout.Infinite);
		server.Stop();
	}

	// Binds http://127.0.0.1:port/ (0 = a free port) and serves on a background thread; returns the port.
	public int Start(int port = 0)
	{
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Thread thread = new Thread(Serve);
		thread.IsBackground = true;
		thread.Start();
		return port;
	}

	public void Stop()
	{
		listener.Close();
	}

	private void Serve()
	{
		while (true)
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
				string body;
				using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
					body = reader.ReadToEnd();
				string answer;
				lock (sync)
					answer = Answer(body);
				byte[] bytes = Encoding.UTF8.GetBytes(answer);
				context.Response.ContentType = "application/json; charset=utf-8";
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				context.Response.StatusCode = 500;
			}
			context.Response.Close();
		}
	}

	// One form post (fields action and sign) -> {"data": encrypted answer, "sign": its HMAC}.
	private string Answer(string formBody)
	{
		Hashtable form = new Hashtable();
		foreach (string pair in formBody.Split('&'))
		{
			int eq = pair.IndexOf('=');
			if (eq > 0)
				form[HttpUtility.UrlDecode(pair.Substring(0, eq), Encoding.UTF8)] = HttpUtility.UrlDecode(pair.Substring(eq + 1), Encoding.UTF8);
		}

		Hashtable request = null;
		try
		{
			string plain = AndroidActivity.Decrypt((string)form["action"]);
			if (AndroidActivity.CheckHMAC(plain, (string)form["sign"]))
				request = NGUIJson.jsonDecode(plain) as Hashtable;
		}
		catch (Exception)
		{
		}

		Hashtable result;
		if (request == null)
		{
			result = new Hashtable();
			result["error"] = "invalid_sign";
		}
		else
		{
			result = Dispatch(request);
		}
		if (!result.ContainsKey("error"))
			result["error"] = "";

		string json = NGUIJson.jsonEncode(result);
		Hashtable answer = new Hashtable();
		answer["data"] = AndroidActivity.Encrypt(json);
		answer["sign"] = AndroidActivity.CalcHMAC(json);
		return NGUIJson.jsonEncode(answer);
	}

	// Calls the request method named after the Methods member: Hashtable <Name>(ServerPlayer player, Hashtable prms).
	private Hashtable Dispatch(Hashtable request)
	{
		Methods method = (Methods)Convert.ToInt32(request["method"]);
		MethodInfo handler = GetType().GetMethod(method.ToString(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
			null, new Type[] { typeof(ServerPlayer), typeof(Hashtable) }, null);
		Hashtable error = new Hashtable();
		if (handler == null)
		{
			error["error"] = "unknown_method";
			return error;
		}

		ServerPlayer player = null;
		if (!handler.IsDefined(typeof(NoSessionAttribute), false))
		{
			player = Load(request["player_id"] as string);
			if (player == null || player.sessionID != request["session_id"] as string || player.authToken != request["auth_token"] as string)
			{
				error["error"] = "session_has_expired";
				return error;
			}
		}

		Hashtable prms = request["params"] as Hashtable ?? new Hashtable();
		Hashtable result;
		try
		{
			result = (Hashtable)handler.Invoke(this, new object[] { player, prms }) ?? new Hashtable();
		}
		catch (TargetInvocationException e) when (e.InnerException is ServerError)
		{
			error["error"] = e.InnerException.Message;
			return error;
		}
		// RemovePlayer deletes the player's file: nothing to save then.
		if (player != null && File.Exists(PlayerPath(player.playerID)))
			Save(player);
		return result;
	}
}
