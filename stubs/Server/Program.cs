// Stand-in for the game's servers: command line start, `<folder> <httpPort> <tcpPort>` or SERVER_FOLDER, SERVER_HTTP_PORT, SERVER_TCP_PORT.
using System;
using System.Threading;

namespace Server
{
	public static class Program
	{
		public static void Main (string[] args)
		{
			string folder = args.Length > 0 ? args [0] : Environment.GetEnvironmentVariable ("SERVER_FOLDER") ?? ".";
			int httpPort = int.Parse (args.Length > 1 ? args [1] : Environment.GetEnvironmentVariable ("SERVER_HTTP_PORT") ?? "8080");
			int tcpPort = int.Parse (args.Length > 2 ? args [2] : Environment.GetEnvironmentVariable ("SERVER_TCP_PORT") ?? "8081");
			StandInServer server = new StandInServer (folder, httpPort, tcpPort);
			server.Start ();
			Console.WriteLine ("serving " + server.folder + " on " + server.url + ", socket on 127.0.0.1:" + server.tcpPort);
			ManualResetEvent quit = new ManualResetEvent (false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set (); };
			quit.WaitOne ();
			server.Stop ();
		}
	}
}
