/*
 * WWWRequest is tested without GameTest: each test builds its own GameServer in a new temporary
 * directory, points MOTM_SERVER_HOST at its loopback port, and steps PlayerLoop by hand so queued
 * requests are sent and answered. Callbacks append the raw answer text to answers, which tests
 * decode with NGUIJson and compare with what the server saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ServerCom;
using UnityEngine;
using Xunit;

// The game's own WWWRequest against the game-server stand-in, over loopback HTTP.
[Collection("PlayerLoop")]
public class ServerLinkTests : IDisposable
{
	/// <summary>
	/// A GUID in the name keeps runs from sharing a data directory.
	/// </summary>
	readonly string dataDir = Path.Combine(Path.GetTempPath(), "motm-serverlink-" + Guid.NewGuid().ToString("N"));
	readonly GameServer server;
	readonly WWWRequest link;
	readonly List<string> answers = new List<string>();

	public ServerLinkTests()
	{
		// Clears loop state left by earlier tests; the shared PlayerLoop collection keeps these
		// classes from running in parallel.
		PlayerLoop.Reset();
		Application.platform = RuntimePlatform.Android;
		server = new GameServer(dataDir);
		// Start returns the port the server listens on, which the host variable carries to the
		// link.
		Environment.SetEnvironmentVariable("MOTM_SERVER_HOST", "127.0.0.1:" + server.Start());
		link = new GameObject("WWWRequest").AddComponent<WWWRequest>();
		// One step runs the new component's first frame before any request is pushed.
		PlayerLoop.Step();
	}

	public void Dispose()
	{
		server.Stop();
		// Recursive delete removes the server's saved players with the directory.
		Directory.Delete(dataDir, true);
	}

	void Register(string name)
	{
		link.PushRequestToQueue(answers.Add, Methods.RegisterNewPlayer, true, new CParam("name", name));
	}

	void RunFrames()
	{
		PlayerLoop.Run(1f);
		// Exceptions thrown inside frames are collected rather than raised, so any of them fails
		// the test here.
		Assert.Empty(PlayerLoop.Exceptions);
	}

	static Hashtable Json(string text)
	{
		return (Hashtable)NGUIJson.jsonDecode(text);
	}

	[Fact]
	public void PushedRequestReachesServerAndCallbackGetsDecryptedAnswer()
	{
		Register("Hero");
		RunFrames();

		Hashtable answer = Json(Assert.Single(answers));
		Assert.Equal("", answer["error"]);
		ServerPlayer stored = server.Load((string)answer["player_id"]);
		Assert.Equal("Hero", stored.userName);
		Assert.Equal(stored.sessionID, answer["session_id"]);
	}

	[Fact]
	public void QueuedRequestsAreAnsweredInOrder()
	{
		Register("First");
		Register("Second");
		RunFrames();

		Assert.Equal(2, answers.Count);
		Assert.Equal("First", server.Load((string)Json(answers[0])["player_id"]).userName);
		Assert.Equal("Second", server.Load((string)Json(answers[1])["player_id"]).userName);
	}

	[Fact]
	public void AFailedRequestLetsTheNextOneGo()
	{
		string host = Environment.GetEnvironmentVariable("MOTM_SERVER_HOST");
		// Loopback port 1 refuses the connection, so the first request fails.
		Environment.SetEnvironmentVariable("MOTM_SERVER_HOST", "127.0.0.1:1");
		Register("Lost");
		// Both requests are pushed before any frame runs, so the failing one must keep the host it
		// was pushed with.
		Environment.SetEnvironmentVariable("MOTM_SERVER_HOST", host);
		Register("Second");
		RunFrames();

		Assert.Equal("Second", server.Load((string)Json(Assert.Single(answers))["player_id"]).userName);
	}

	[Fact]
	public void AnswerWithWrongSignGoesBackToPlayerLoginWithoutReachingItsCaller()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		// Binding port 0 yields a free port, released so the HTTP listener can take it.
		probe.Stop();
		HttpListener forger = new HttpListener();
		forger.Prefixes.Add("http://127.0.0.1:" + port + "/");
		forger.Start();
		Task.Run(delegate
		{
			HttpListenerContext context = forger.GetContext();
			// The data encrypts correctly, but its signature is computed over different text, so
			// the signature check must reject it.
			string body = "{\"data\":\"" + AndroidActivity.Encrypt("{\"error\":\"\"}") + "\",\"sign\":\"" + AndroidActivity.CalcHMAC("forged") + "\"}";
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		});
		Environment.SetEnvironmentVariable("MOTM_SERVER_HOST", "127.0.0.1:" + port);

		// Makes the levels loadable here, so the return to PlayerLogin can take place in a test
		// without GameTest.
		UnityPlayer.Levels.Register();

		Register("Hero");
		RunFrames();
		forger.Close();

		Assert.Equal("PlayerLogin", Application.loadedLevelName);
		Assert.Empty(answers);
	}

	[Fact]
	public void ExpiredSessionIsReportedToSystemCallback()
	{
		List<WWWSystemState> states = new List<WWWSystemState>();
		link.SetSystemCallbackFunc(states.Add);
		// Session values the server does not hold, so it answers that the session has expired.
		link.UpdateParams("1", "stale-session", "stale-token");

		link.PushRequestToQueue(answers.Add, Methods.RemovePlayer, false);
		RunFrames();

		// The expiry is reported to the system callback before the request is marked finished, and
		// the caller still receives the error answer.
		Assert.Equal(new[] { WWWSystemState.SessionExpired, WWWSystemState.RequestFinished }, states);
		Assert.Equal("session_has_expired", Json(Assert.Single(answers))["error"]);
	}
}
