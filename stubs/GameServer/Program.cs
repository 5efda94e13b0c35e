// Stand-in for the game's server (which is not available here): runs GameServer until killed.
using System;
using System.Runtime.InteropServices;
using System.Threading;

public static class Program {
	public static void Main () {
		string address = Environment.GetEnvironmentVariable ("GAME_SERVER");
		if (string.IsNullOrEmpty (address)) address = "http://127.0.0.1:5080";
		GameServer server = GameServer.Start (address);
		Console.WriteLine ("game server on " + address);
		ManualResetEvent done = new ManualResetEvent (false);
		Console.CancelKeyPress += (sender, e) => { e.Cancel = true; done.Set (); };
		using PosixSignalRegistration term = PosixSignalRegistration.Create (PosixSignal.SIGTERM, context => { context.Cancel = true; done.Set (); });
		done.WaitOne ();
		server.Stop ();
	}
}
