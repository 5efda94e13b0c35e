using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
	/// <summary>
	/// One game played through the host: its own PlayerPrefs file, the server stand-in on a free
	/// loopback port (or nothing listening there), the engine started afresh.
	/// </summary>
	public class Play : IDisposable {
		GameServer server;
		public readonly string prefs = Path.GetTempFileName();

		public Play (bool serverUp = true) {
			File.Delete(prefs);
			Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			string address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Environment.SetEnvironmentVariable("GAME_SERVER", address);
			if (serverUp) server = GameServer.Start(address);
			Engine.Reset();
			Engine.log.Clear();
			UnityEngine.Random.InitState(7);
			Example.Scenes.Register();
		}

		/// <summary>Builds the first scene, as the host's start does.</summary>
		public Play Start () {
			Example.Host.Start();
			return this;
		}

		/// <summary>Runs host commands; gives what the last show printed.</summary>
		public string Do (params string[] commands) {
			string shown = null;
			foreach (string c in commands) shown = Example.Host.Command(c) ?? shown;
			return shown;
		}

		public bool Logged (string text) {
			return Engine.log.Any(l => l.Contains(text));
		}

		public static GameObject Find (string name) {
			return GameObject.Find(name);
		}

		public void Dispose () {
			Engine.Reset();
			if (server != null) server.Stop();
			File.Delete(prefs);
		}
	}
}
