// Stand-in for the framework's System.Management (WMI), which Mono does not implement: only the members
// CheckSystem uses and only the classes and properties its queries name, read from this machine:
//   Win32_LogicalDisk    Name, FreeSpace, Size (bytes), DriveType   from its mounted disks (DriveInfo)
//   Win32_Processor      LoadPercentage, busy share of all CPUs over one second   from /proc/stat
//   CIM_OperatingSystem  TotalVisibleMemorySize, FreePhysicalMemory (KB)   MemTotal, MemAvailable of /proc/meminfo
// Queries are "select ... from Class [where Property =|<|> number]". Only this machine answers: a scope on
// another host fails as an unreachable RPC server does. There is no WMI account here: credentials go unchecked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;

namespace System.Management
{
	public class ManagementException : Exception
	{
		public ManagementException(string psMessage) : base(psMessage) { }
	}

	public class ConnectionOptions
	{
		public string Username { get; set; }
		public string Password { get; set; }
	}

	public class ObjectGetOptions { }

	public class ManagementPath
	{
		public ManagementPath(string psPath) { Path = psPath; }
		public string Path { get; set; }
	}

	public class ObjectQuery
	{
		public ObjectQuery(string psQuery) { QueryString = psQuery; }
		public string QueryString { get; set; }
	}

	public class SelectQuery : ObjectQuery
	{
		public SelectQuery(string psQuery) : base(psQuery) { }
	}

	public class ManagementScope
	{
		private string m_sPath;

		public ManagementScope(string psPath) : this(psPath, null) { }

		public ManagementScope(string psPath, ConnectionOptions poOptions)
		{
			m_sPath = psPath;
			Options = poOptions;
		}

		public ConnectionOptions Options { get; set; }

		public void Connect()
		{
			// \\host\root\cimv2
			string lsHost = m_sPath.TrimStart('\\').Split('\\')[0];
			IPAddress loAddress;
			bool lbLocal = lsHost == "." || lsHost.Equals("localhost", StringComparison.OrdinalIgnoreCase)
				|| lsHost.Equals(Dns.GetHostName(), StringComparison.OrdinalIgnoreCase)
				|| (IPAddress.TryParse(lsHost, out loAddress)
					&& (IPAddress.IsLoopback(loAddress) || Dns.GetHostAddresses(Dns.GetHostName()).Contains(loAddress)));
			if (!lbLocal)
				throw new COMException("The RPC server is unavailable.", unchecked((int)0x800706BA));
		}
	}

	public class ManagementObjectSearcher
	{
		private ManagementScope m_oScope;
		private ObjectQuery m_oQuery;

		public ManagementObjectSearcher(ObjectQuery poQuery) : this(new ManagementScope(@"\\.\root\cimv2"), poQuery) { }

		public ManagementObjectSearcher(ManagementScope poScope, ObjectQuery poQuery)
		{
			m_oScope = poScope;
			m_oQuery = poQuery;
		}

		public ManagementObjectCollection Get()
		{
			m_oScope.Connect();
			Match loMatch = Regex.Match(m_oQuery.QueryString,
				@"^\s*select\s+.+?\s+from\s+(\w+)(?:\s+where\s+(\w+)\s*([=<>])\s*(\d+))?\s*$", RegexOptions.IgnoreCase);
			if (!loMatch.Success)
				throw new ManagementException("Invalid query");
			IEnumerable<ManagementObject> loObjects = ManagementClass.Instances(loMatch.Groups[1].Value);
			if (loMatch.Groups[2].Success)
			{
				string lsProperty = loMatch.Groups[2].Value, lsOp = loMatch.Groups[3].Value;
				decimal ldValue = decimal.Parse(loMatch.Groups[4].Value);
				// A null property matches no condition, as in WQL; '<', '=', '>' ask for the sign -1, 0, 1.
				loObjects = loObjects.Where(loObject => loObject[lsProperty] != null
					&& Math.Sign(Convert.ToDecimal(loObject[lsProperty]).CompareTo(ldValue)) == "<=>".IndexOf(lsOp[0]) - 1);
			}
			return new ManagementObjectCollection(loObjects);
		}
	}

	/// <summary>
	/// Unlike the framework's collection, which is also an ICollection with Count and is
	/// IDisposable, this one only enumerates, over a list taken once when it is built.
	/// </summary>
	public class ManagementObjectCollection : IEnumerable
	{
		private List<ManagementObject> m_oObjects;

		internal ManagementObjectCollection(IEnumerable<ManagementObject> poObjects) { m_oObjects = poObjects.ToList(); }

		public IEnumerator GetEnumerator() { return m_oObjects.GetEnumerator(); }
	}

	public class ManagementObject
	{
		private Dictionary<string, object> m_oValues;

		internal ManagementObject(Dictionary<string, object> poValues) { m_oValues = poValues; }

		protected ManagementObject() { }

		public object this[string psName]
		{
			get
			{
				object loValue;
				if (!m_oValues.TryGetValue(psName, out loValue))
					throw new ManagementException("Not found");
				return loValue;
			}
		}

		public PropertyDataCollection Properties { get { return new PropertyDataCollection(this); } }
	}

	public class PropertyDataCollection
	{
		private ManagementObject m_oObject;

		internal PropertyDataCollection(ManagementObject poObject) { m_oObject = poObject; }

		public PropertyData this[string psName] { get { return new PropertyData(m_oObject[psName]); } }
	}

	public class PropertyData
	{
		internal PropertyData(object poValue) { Value = poValue; }
		public object Value { get; private set; }
	}

	public class ManagementClass : ManagementObject
	{
		private ManagementScope m_oScope;
		private string m_sClass;

		/// <summary>The path is \\host\root\cimv2:ClassName.</summary>
		public ManagementClass(ManagementScope poScope, ManagementPath poPath, ObjectGetOptions poOptions)
		{
			// The ObjectGetOptions argument is ignored.
			m_oScope = poScope;
			m_sClass = poPath.Path.Substring(poPath.Path.LastIndexOf(':') + 1);
		}

		public ManagementObjectCollection GetInstances()
		{
			m_oScope.Connect();
			return new ManagementObjectCollection(Instances(m_sClass));
		}

		internal static IEnumerable<ManagementObject> Instances(string psClass)
		{
			if (psClass.Equals("Win32_LogicalDisk", StringComparison.OrdinalIgnoreCase))
				return DriveInfo.GetDrives().Select(loDrive => new ManagementObject(new Dictionary<string, object> {
					{ "Name", loDrive.Name },
					{ "DriveType", (uint)loDrive.DriveType },	// System.IO.DriveType has Win32's numbers: 3 = local disk
					{ "FreeSpace", loDrive.IsReady ? (object)(ulong)loDrive.TotalFreeSpace : null },
					{ "Size", loDrive.IsReady ? (object)(ulong)loDrive.TotalSize : null } })).ToList();
			if (psClass.Equals("Win32_Processor", StringComparison.OrdinalIgnoreCase))
			{
				long[] laBefore = CpuTimes();
				Thread.Sleep(1000);
				long[] laAfter = CpuTimes();
				long lnTotal = laAfter[0] - laBefore[0], lnIdle = laAfter[1] - laBefore[1];
				ushort lnLoad = (ushort)(lnTotal > 0 ? 100 * (lnTotal - lnIdle) / lnTotal : 0);
				// One instance stands for all CPUs together, whereas WMI gives one Win32_Processor
				// instance per processor.
				return new[] { new ManagementObject(new Dictionary<string, object> { { "LoadPercentage", lnLoad } }) };
			}
			if (psClass.Equals("CIM_OperatingSystem", StringComparison.OrdinalIgnoreCase))
			{
				Dictionary<string, ulong> loInfo = File.ReadAllLines("/proc/meminfo").Select(lsLine => lsLine.Split(':'))
					.ToDictionary(laPart => laPart[0], laPart => ulong.Parse(laPart[1].Trim().Split(' ')[0]));
				return new[] { new ManagementObject(new Dictionary<string, object> {
					{ "TotalVisibleMemorySize", loInfo["MemTotal"] },
					{ "FreePhysicalMemory", loInfo["MemAvailable"] } }) };
			}
			throw new ManagementException("Invalid class");
		}

		/// <summary>All and idle (idle + iowait) jiffies of the "cpu" line of /proc/stat.</summary>
		private static long[] CpuTimes()
		{
			long[] laTimes = File.ReadLines("/proc/stat").First().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
				.Skip(1).Take(8).Select(long.Parse).ToArray();
			return new[] { laTimes.Sum(), laTimes[3] + laTimes[4] };
		}
	}
}
