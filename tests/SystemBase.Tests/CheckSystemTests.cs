using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace SystemBase.Tests
{
	/// <summary>
	/// CheckSystem through the stand-ins of stubs/ (WMI, service control, kernel32), compared with what this
	/// machine reports. Starting services and adding an init script need root, as .ci/run has.
	/// </summary>
	public class CheckSystemTests
	{
		[Fact]
		public void ServiceStatusFollowsTheService()
		{
			// A service of its own: its init script reports "running" while a flag file is there.
			string lsName = OrgData.NewKey("systembase-test-");
			string lsScript = "/etc/init.d/" + lsName, lsFlag = Path.Combine(Path.GetTempPath(), lsName + ".running");
			File.WriteAllText(lsScript, "#!/bin/sh\ntest -e " + lsFlag + "\n");
			try
			{
				Run("chmod", "+x " + lsScript);
				File.WriteAllText(lsFlag, "");
				Assert.Equal("运行", CheckSystem.WinServiceStatus(lsName));
				File.Delete(lsFlag);
				Assert.Equal("停止", CheckSystem.WinServiceStatus(lsName));
				Assert.Equal("无该服务", CheckSystem.WinServiceStatus("NoSuchService"));
			}
			finally
			{
				File.Delete(lsScript);
				File.Delete(lsFlag);
			}
		}

		[Fact]
		public void IisStatusAnswersForThisHostOnly()
		{
			// This host has no IIS Admin service; an init script that reports "running" stands in for one.
			string lsScript = "/etc/init.d/iisadmin";
			string lsHost = CheckSystem.GetHostAddress().Split('_')[0];
			File.WriteAllText(lsScript, "#!/bin/sh\nexit 0\n");
			try
			{
				Run("chmod", "+x " + lsScript);
				Assert.Equal("启动", CheckSystem.IISStatus(lsHost));
				Assert.Equal("", CheckSystem.IISStatus("203.0.113.9"));
			}
			finally
			{
				File.Delete(lsScript);
			}
			Assert.Equal("", CheckSystem.IISStatus(lsHost));
		}

		[Fact]
		public void DisksAreListedWithTheFreeSpaceDfReports()
		{
			string lsLocal = CheckSystem.HardDriveSpace();
			string lsQuery = CheckSystem.GetQuery("127.0.0.1", null, null);
			DriveInfo[] laDisks = DriveInfo.GetDrives().Where(loDrive => loDrive.DriveType == DriveType.Fixed && loDrive.IsReady).ToArray();
			Assert.NotEmpty(laDisks);
			foreach (DriveInfo loDisk in laDisks)
			{
				// df: free = size - used, in bytes.
				decimal[] laDf = Output("df", "-B1 --output=size,used " + loDisk.Name).Split('\n')[1]
					.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(decimal.Parse).ToArray();
				decimal ldFreeGB = (laDf[0] - laDf[1]) / 1024 / 1024 / 1024;
				string lsName = Regex.Escape(loDisk.Name);
				Assert.InRange(Number(lsLocal, "磁盘名称：" + lsName + "  可用空间： ([0-9.]+)G;"), ldFreeGB - 0.05m, ldFreeGB + 0.05m);
				Assert.InRange(Number(lsQuery, "磁盘名称：" + lsName + "  可用空间：([0-9.]+)G;"), ldFreeGB - 0.05m, ldFreeGB + 0.05m);
			}
			Assert.Equal(laDisks.Length, Regex.Matches(lsQuery, "磁盘名称：").Count);
			Assert.Equal("", CheckSystem.GetQuery("203.0.113.9", null, null));
		}

		[Fact]
		public void CpuLoadMatchesProcStat()
		{
			CheckSystem.CPUStatusByUse();	// the counter's first read is 0; a later one averages since the last
			long[] laBefore = CpuTimes();
			string lsServer = CheckSystem.GetServerCPU("127.0.0.1", null, null);
			long[] laAfter = CpuTimes();
			decimal ldLocal = CheckSystem.CPUStatusByUse();
			decimal ldMachine = 100m * (1 - (decimal)(laAfter[1] - laBefore[1]) / (laAfter[0] - laBefore[0]));
			Assert.Matches("^[0-9]+%$", lsServer);
			Assert.InRange(decimal.Parse(lsServer.TrimEnd('%')), ldMachine - 15, ldMachine + 15);
			Assert.InRange(ldLocal, ldMachine - 15, ldMachine + 15);
		}

		[Fact]
		public void MemoryFiguresFollowProcMeminfo()
		{
			Dictionary<string, ulong> loKB = File.ReadAllLines("/proc/meminfo").Select(lsLine => lsLine.Split(':'))
				.ToDictionary(laPart => laPart[0], laPart => ulong.Parse(laPart[1].Trim().Split(' ')[0]));
			string[] laServer = CheckSystem.GetServerMem("127.0.0.1", null, null).Split('/');
			Assert.Equal((loKB["MemTotal"] / 1024).ToString(), laServer[1]);
			Assert.InRange(decimal.Parse(laServer[0]), (loKB["MemTotal"] - loKB["MemAvailable"]) / 1024m - 64, (loKB["MemTotal"] - loKB["MemAvailable"]) / 1024m + 64);

			// The used page file is the used commit limit: RAM plus swap, less what is available of both.
			decimal ldUsedMB = (loKB["MemTotal"] + loKB["SwapTotal"] - loKB["MemAvailable"] - loKB["SwapFree"]) / 1024m;
			Assert.InRange((decimal)CheckSystem.MemoryStatusByUse(), ldUsedMB - 64, ldUsedMB + 64);
		}

		[Fact]
		public void HostAddressAndPing()
		{
			string[] laAddresses = Output("hostname", "-I").Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries)
				.Where(lsAddress => !lsAddress.Contains(":")).ToArray();
			Assert.Equal(laAddresses.OrderBy(lsAddress => lsAddress), CheckSystem.GetHostAddress().TrimEnd('_').Split('_').OrderBy(lsAddress => lsAddress));
			Assert.True(CheckSystem.IPConnectStatus("127.0.0.1"));
			Assert.Matches("^[0-9]+ms$", CheckSystem.GetIPPingValue("127.0.0.1"));
		}

		/// <summary>Total and idle (idle + iowait) jiffies of the "cpu" line of /proc/stat.</summary>
		private static long[] CpuTimes()
		{
			long[] laTimes = File.ReadLines("/proc/stat").First().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
				.Skip(1).Take(8).Select(long.Parse).ToArray();
			return new[] { laTimes.Sum(), laTimes[3] + laTimes[4] };
		}

		private static decimal Number(string psText, string psPattern)
		{
			Match loMatch = Regex.Match(psText, psPattern);
			Assert.True(loMatch.Success, psPattern + " in " + psText);
			return decimal.Parse(loMatch.Groups[1].Value, CultureInfo.InvariantCulture);
		}

		private static int Run(string psFile, string psArgs)
		{
			using (Process loProcess = Process.Start(new ProcessStartInfo(psFile, psArgs) { UseShellExecute = false }))
			{
				loProcess.WaitForExit();
				return loProcess.ExitCode;
			}
		}

		private static string Output(string psFile, string psArgs)
		{
			using (Process loProcess = Process.Start(new ProcessStartInfo(psFile, psArgs) { UseShellExecute = false, RedirectStandardOutput = true }))
			{
				return loProcess.StandardOutput.ReadToEnd();
			}
		}
	}
}
