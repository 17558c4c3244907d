// Stand-in for the framework's System.ServiceProcess.ServiceController, which Mono does not implement: the
// members CheckSystem uses, answered from this machine's services, its init scripts (/etc/init.d). A service
// is Running when `/etc/init.d/NAME status` exits 0 (LSB: "running") and Stopped otherwise. A Linux service has
// one name, so DisplayName is the service name. A service that isn't there throws InvalidOperationException
// on Status and DisplayName, as on Windows.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace System.ServiceProcess
{
	public enum ServiceControllerStatus
	{
		Stopped = 1, StartPending = 2, StopPending = 3, Running = 4, ContinuePending = 5, PausePending = 6, Paused = 7
	}

	public class ServiceController
	{
		private const string INIT_DIR = "/etc/init.d";

		public ServiceController(string psName) { ServiceName = psName; }

		public string ServiceName { get; private set; }

		public string DisplayName
		{
			get
			{
				CheckExists();
				return ServiceName;
			}
		}

		public ServiceControllerStatus Status
		{
			get
			{
				CheckExists();
				ProcessStartInfo loInfo = new ProcessStartInfo(Path.Combine(INIT_DIR, ServiceName), "status");
				loInfo.UseShellExecute = false;
				loInfo.RedirectStandardOutput = true;
				loInfo.RedirectStandardError = true;
				using (Process loProcess = Process.Start(loInfo))
				{
					loProcess.StandardError.ReadToEndAsync();
					loProcess.StandardOutput.ReadToEnd();
					loProcess.WaitForExit();
					return loProcess.ExitCode == 0 ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;
				}
			}
		}

		public static ServiceController[] GetServices()
		{
			return Directory.GetFiles(INIT_DIR).Select(lsPath => new ServiceController(Path.GetFileName(lsPath))).ToArray();
		}

		private void CheckExists()
		{
			if (string.IsNullOrEmpty(ServiceName) || ServiceName.Contains("/") || !File.Exists(Path.Combine(INIT_DIR, ServiceName)))
				throw new InvalidOperationException("Service '" + ServiceName + "' was not found on computer '.'.");
		}
	}
}
