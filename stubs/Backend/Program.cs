// Stand-in for the maker's remote web back end (apiBaseUri of DaldaraWebApi): starts BackendServer.
// Usage: mono DALDARA.Backend.Stub.exe <port> [seed.json]
using System;
using System.Threading;

namespace DALDARA.Backend.Stub
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length < 1 || !int.TryParse(args[0], out int port))
			{
				Console.Error.WriteLine("Usage: DALDARA.Backend.Stub.exe <port> [seed.json]");
				return 2;
			}

			var server = new BackendServer(port, args.Length > 1 ? args[1] : null);
			try
			{
				server.Start();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine($"Cannot listen on 127.0.0.1:{port}: {e.Message}");
				return 1;
			}
			Console.WriteLine($"Back-end stand-in listening on http://127.0.0.1:{port}/ (Ctrl+C stops it)");
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
