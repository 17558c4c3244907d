// Stands in for SQL Server: listens for TDS clients on 127.0.0.1 (port from SQLSERVER_STUB_PORT,
// default 1433) and gives each one its own session on the private MariaDB whose socket lies in
// the run folder SQLSERVER_STUB_RUN (set by start.sh).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStub
{
	public static class Program
	{
		public static int Main()
		{
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
			string lsRun = Environment.GetEnvironmentVariable("SQLSERVER_STUB_RUN");
			if (string.IsNullOrEmpty(lsRun))
			{
				Console.Error.WriteLine("SQLSERVER_STUB_RUN is not set (start.sh sets it).");
				return 2;
			}
			int lnPort = int.Parse(Environment.GetEnvironmentVariable("SQLSERVER_STUB_PORT") ?? "1433");
			string lsSocket = Path.Combine(Path.GetFullPath(lsRun), "mysqld.sock");
			TcpListener loListener = new TcpListener(IPAddress.Loopback, lnPort);
			loListener.Start();
			Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + lnPort + ", MariaDB at " + lsSocket);
			while (true)
			{
				TcpClient loClient = loListener.AcceptTcpClient();
				loClient.NoDelay = true;
				new Thread(new TdsSession(loClient, lsSocket).Run) { IsBackground = true }.Start();
			}
		}
	}
}
