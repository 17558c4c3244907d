/*
 * Gathers machine status for display: Windows service and IIS states, disk free space, CPU load,
 * page-file and memory use, and ping reachability. Some methods read the local host. Others reach
 * a remote host through WMI with a user name and password. The static methods are independent of
 * one another, and many return strings with fixed Chinese labels and <br> separators, ready to
 * place in HTML. Most catch every exception and return an empty string, 0 or false, so a failure
 * looks like an empty result. CPUStatusByUse reads the one static processor counter shared by
 * every call.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Net;
using System.Management;	
using System.Text;
using System.ServiceProcess;

namespace SystemBase
{
	/// <summary>
	/// CheckSystem 的摘要描述。
	/// </summary>
	public class CheckSystem
	{
		/// <summary>
		/// Created once when the class is first used. If creating it fails, the first use of any
		/// static member fails with a type-initialization error.
		/// </summary>
		private static PerformanceCounter _oPerformanceCounter = new System.Diagnostics.PerformanceCounter("Processor","% Processor Time","_Total"); //宣告性能计数器

		public CheckSystem()
		{
		}	

        /// <summary>
        /// Sequential layout matches the field order GlobalMemoryStatusEx writes (MEMORYSTATUSEX);
        /// reordering or resizing these fields corrupts every value read back.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MEMORY_INFO
        {
            /// <summary>
            /// The sizes are 64-bit, so sizes of 4 GB and more are held whole. dwLength must be set
            /// to the struct's size before the call.
            /// </summary>
            public uint dwLength;
            public uint dwMemoryLoad;
            public ulong dwTotalPhys;
            public ulong dwAvailPhys;
            public ulong dwTotalPageFile;
            public ulong dwAvailPageFile;
            public ulong dwTotalVirtual;
            public ulong dwAvailVirtual;
            public ulong ullAvailExtendedVirtual;
        };
        /// <summary>
        /// EntryPoint binds this method name to GlobalMemoryStatusEx, so the extended MEMORY_INFO
        /// layout above is the struct to pass.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GlobalMemoryStatusEx")]
        public static extern void GlobalMemoryStatus(ref MEMORY_INFO meminfo);

        #region 查詢服務狀態
        /// <summary>
        ///  查詢服務狀態
        /// </summary>
        /// <param name="WinSName">服务名</param>
        /// <returns>运行状态</returns>
        public static string WinServiceStatus(string WinSName)
        {
            try
            {
                string strResult = "";
                ServiceController winService = new ServiceController(WinSName);
                ServiceController[] services = ServiceController.GetServices();
                int index = 0;
                // A service counts as present only when a DisplayName over all installed services
                // matches WinSName exactly. The state itself is read from winService, built from
                // the same string. Example: no matching display name leaves index at 0 and gives
                // the no-such-service label.
                for (int i = 0; i < services.Length; i++)
                {
                    // A matched service in a state other than Stopped, Running or Paused, such as a
                    // pending one, returns an empty string.
                    if (services[i].DisplayName == WinSName)
                    {
                        index++;
                        if (winService.Status.Equals(ServiceControllerStatus.Stopped))
                        {
                            strResult = "停止";
                        }
                        else if (winService.Status.Equals(ServiceControllerStatus.Running))
                        {
                            strResult = "运行";
                        }
                        else if (winService.Status.Equals(ServiceControllerStatus.Paused))
                        {
                            strResult = "暂停";
                        }
                    }

                }
                if (index == 0)
                {
                    strResult = "无该服务";
                }
                return strResult;
            }
            catch
            {
                // Any exception, for example from building or querying the controller, ends in an
                // empty string instead of a label.
                return string.Empty;
            }
        }
        #endregion

        #region 查詢IIS相關服務狀態
        /// <summary>
        /// 查詢IIS相關服務狀態
        /// </summary>
        /// <param name="IP">服务器IP</param>
        /// <returns></returns>
        public static string IISStatus(string IP)
        {

            string lsHost = GetHostAddress();
            // GetHostAddress joins every local address with a trailing underscore, so for
            // addresses A and B it gives "A_B_", which splits to {A, B, ""}. Any single address
            // passes. The IsNullOrEmpty test keeps an empty IP from matching the final empty
            // piece. Any other IP returns an empty string without checking the service.
            if (IP == lsHost || (!string.IsNullOrEmpty(IP) && Array.IndexOf(lsHost.Split('_'), IP) >= 0))
            {
                try
                {
                    string strResult = "";
                    // Only the iisadmin service is checked. A state other than Running, Paused or
                    // Stopped, such as a pending one, returns an empty string.
                    ServiceController winIIS = new ServiceController("iisadmin");
                    //启动停止暂停
                    if (winIIS.Status.Equals(ServiceControllerStatus.Running))
                    {
                        strResult = "启动";
                    }
                    else if (winIIS.Status.Equals(ServiceControllerStatus.Paused))
                    {
                        strResult = "暂停";
                    }
                    else if (winIIS.Status.Equals(ServiceControllerStatus.Stopped))
                    {
                        strResult = "停止";
                    }
                    return strResult;
                }
                catch
                {
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
        }
        #endregion

        #region 查詢本地硬碟各分割區可用空間
        /// <summary>
        /// 查詢本地硬碟各分割區可用空間
        /// </summary>
        /// <returns>分割區磁碟名稱和可用空間大小</returns>
        public static string HardDriveSpace()
        {
            try
            {
                System.Collections.Generic.List<string> strHardDrive = new System.Collections.Generic.List<string>();
                // Drives are listed only when they report more than 10000 bytes free.
                SelectQuery query = new SelectQuery("Select * From Win32_LogicalDisk WHERE FreeSpace > 10000");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
                foreach (ManagementObject disk in searcher.Get())
                {
                    // Bytes become GB through three divisions by 1024, rounded to two places; e.g.
                    // 1610612736 bytes gives 1.5.
                    decimal freeSpace = decimal.Round(decimal.Parse(disk["FreeSpace"].ToString())/1024/1024/1024,2);
                    decimal totalSize = decimal.Round(decimal.Parse(disk["Size"].ToString())/1024/1024/1024,2);
                    // Each entry ends with "G;<br> ", so the joined result can go straight into
                    // HTML.
                    strHardDrive.Add("磁盘名称："+ disk["Name"] + "  可用空间： " + freeSpace.ToString() + "G;<br> ");
                }
                string result = string.Empty;
                foreach (string str in strHardDrive)
                {
                    result += str;
                }
                return result;
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion

        #region  查詢各遠程伺服器之磁盤大小及可用空間

        /// <summary>
        /// 查詢各遠程伺服器之磁盤大小及可用空間
        /// </summary>
        public static string GetQuery(string strIP,string userName,string pwd)
        {

            long MB = 1048576;
            ConnectionOptions loConn = new ConnectionOptions();
            loConn.Username = userName;
            loConn.Password = pwd;
            try
            {
                // Builds the WMI path \\host\root\cimv2 with the given credentials. An unreachable
                // host or a refused login makes Connect throw, and the method returns an empty
                // string.
                ManagementScope loScope = new ManagementScope(@"\\" + strIP + @"\root\cimv2", loConn);
                loScope.Connect();
                // DriveType=3 limits the list to the host's local fixed disks, unlike the
                // free-space filter in HardDriveSpace.
                ObjectQuery loQuery = new ObjectQuery("select FreeSpace ,Size ,Name from Win32_LogicalDisk where DriveType=3");
                ManagementObjectSearcher loSearch = new ManagementObjectSearcher(loScope, loQuery);
                ManagementObjectCollection loCollection = loSearch.Get();
                string strReturn = string.Empty;
                foreach (ManagementObject loObject in loCollection)
                {
                    decimal totalSize = decimal.Round(decimal.Parse(loObject["Size"].ToString()) / 1024 / 1024 / 1024, 2);
                    decimal freeSpace = decimal.Round(decimal.Parse(loObject["FreeSpace"].ToString()) / 1024 / 1024 / 1024, 2);
                    decimal usedSpace = totalSize - freeSpace;
                    strReturn = strReturn + "磁盘名称：" + loObject["Name"].ToString() + "  可用空间：" + freeSpace + "G;<br>";
                }

                return strReturn;
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion

        #region  查詢主機CPU利用率

        /// <summary>
        /// 查詢CPU
        /// </summary>
        /// <returns></returns>
        public static decimal CPUStatusByUse()
        {
            try
            {
                // Rounded to a whole percent. The counter reports a rate since the previous
                // NextValue call, so the first reading after the counter is created is 0.
                return decimal.Round(decimal.Parse(_oPerformanceCounter.NextValue().ToString()), 0);
            }
            catch
            {
                return 0;
            }

        }
        #endregion

        #region  查詢遠程主機CPU利用率

        /// <summary>
        /// 遠程伺服器CPU狀態
        /// </summary>
        /// <param name="strIP"></param>
        /// <returns></returns>
        public static string GetServerCPU(string strIP,string userName,string pwd)
        {
            try
            {
                ConnectionOptions loConn = new ConnectionOptions();
                loConn.Username = userName;
                loConn.Password = pwd;                
                string strPath = "\\\\" + strIP + "\\root\\cimv2";
                ManagementScope loScope = new ManagementScope(strPath);
                // The credentials are put on the scope's Options before Connect so the remote
                // login uses them.
                loScope.Options = loConn;
                loScope.Connect();
                string strReturn = "";
                ManagementPath loPath = new ManagementPath(strPath + ":Win32_Processor");
                ManagementClass loClass = new ManagementClass(loScope, loPath, null);
                ManagementObjectCollection loColl = loClass.GetInstances();
                int lnLoad = 0, lnCount = 0;
                foreach (ManagementObject loObj in loColl)
                {
                    // Every processor's LoadPercentage counts: the host's load is their average,
                    // rounded to a whole percent. A null value throws and gives an empty string.
                    lnLoad += int.Parse(loObj.Properties["LoadPercentage"].Value.ToString());
                    lnCount++;
                }
                // Example: two processors at 30 and 45 give 75/2 = 37.5, which rounds half to even
                // as 38, returned as "38%". With no processor instances the result is just "%".
                if (lnCount > 0) strReturn = decimal.Round((decimal)lnLoad / lnCount, 0).ToString();
                strReturn = strReturn + "%";
                return strReturn;
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion


        #region  查詢本機分頁檔使用量

        /// <summary>
        /// 查詢本機已使用分頁檔大小(MB)
        /// </summary>
        /// <returns></returns>
        public static float MemoryStatusByUse()
        {
            try
            {
                MEMORY_INFO MemInfo = new MEMORY_INFO();
                MemInfo.dwLength = (uint)Marshal.SizeOf(typeof(MEMORY_INFO));
                GlobalMemoryStatus(ref  MemInfo);
                // Integer arithmetic on ulong: the difference is truncated to whole MB before the
                // float conversion, e.g. 3221225472 - 1073741824 bytes gives 2048.
                float result = (MemInfo.dwTotalPageFile - MemInfo.dwAvailPageFile) / 1024 / 1024 ;
                return result;
            }
            catch
            {
                return 0;
            }

        }
        #endregion

        #region 取得本機IP位址

        /// <summary>
        /// 取得本机IP
        /// </summary>
        /// <returns></returns>
        public static string GetHostAddress()
        {
            IPHostEntry ipHost = new IPHostEntry();
            // Resolves this machine's own name. Each address, IPv4 or IPv6, is followed by "_".
            // Nothing is caught here, so a resolution failure reaches the caller, including
            // IISStatus, where the call sits outside its try.
            ipHost = Dns.GetHostByName(Dns.GetHostName());
            string ip = string.Empty;
            for (int i = 0; i < ipHost.AddressList.Length; ++i)
            {
                ip = ip + ipHost.AddressList[i].ToString() + "_";
            }
            return ip;
        }
        #endregion

        #region 遠程查詢記憶體狀態
        /// <summary>
        /// 遠程查詢記憶體狀態
        /// </summary>
        /// <param name="strIP"></param>
        /// <returns></returns>
        public static string GetServerMem(string strIP,string userName,string pwd)
        {
            try
            {
                //設定連線帳號密碼
                ConnectionOptions loConn = new ConnectionOptions();
                loConn.Username = userName;
                loConn.Password = pwd;
                
                //連接格式為辦：\\IP地址\root\cimv2
                string strPath = @"\\" + strIP + @"\root\cimv2";
                ManagementScope loScope = new ManagementScope(strPath);
                loScope.Options = loConn;
                loScope.Connect();

                //Select查詢語句
                ObjectQuery loQuery = new ObjectQuery("Select * from CIM_OperatingSystem");
                ManagementObjectSearcher loSearch = new ManagementObjectSearcher(loScope, loQuery);
                // Both WMI values are in KB, so dividing by 1024 gives MB, and the result reads
                // used/total. E.g. 8388608 KB total with 2097152 KB free gives "6144/8192"; the
                // int casts drop any fraction.
                ulong lnMemTotal = 0;
                ulong lnMemFree = 0;
                // With several returned rows the last one's values are kept. With none, both stay
                // 0 and the result is "0/0".
                foreach (ManagementObject loMgt in loSearch.Get())
                {
                    lnMemTotal = (ulong)loMgt["TotalVisibleMemorySize"];
                    lnMemFree = (ulong)loMgt["FreePhysicalMemory"];

                }
                //注意占記憶體的部分是除以記憶體的總位『1024』
                return ((int)(System.Convert.ToDecimal(lnMemTotal - lnMemFree) / 1024)).ToString() + "/" + ((int)(System.Convert.ToDecimal(lnMemTotal) / 1024)).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion

        #region 查詢目前連接狀態
        /// <summary>
        /// 查詢目前連接狀態
        /// </summary>
        /// <param name="StrIP"></param>
        /// <returns></returns>
        public static bool IPConnectStatus(string StrIP)
        {
            try
            {
                //ping伺服器是否連線
                System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
                System.Net.NetworkInformation.PingOptions option = new System.Net.NetworkInformation.PingOptions();
                //定義方法如何進行發送（定義時間）
                option.DontFragment = true;
                //定義發送資料
                string data = "aa";
                //定義發送緩衝器
                byte[] buffer = Encoding.ASCII.GetBytes(data);
                //定義超時時間
                int time = 1000;
                // Send blocks for up to 1000 ms, with a two-byte payload and DontFragment set.
                System.Net.NetworkInformation.PingReply reply = ping.Send(StrIP, time, buffer, option);
                string status = reply.Status.ToString();
                // Only Success counts as reachable. TimedOut and every other status return false,
                // as does an exception such as an unresolvable host name.
                switch (status)
                {
                    case "TimedOut":
                        return false;
                    case "Success":
                        return true;
                    default:
                        return false;
                }




            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 取得反回的毫秒數
        /// </summary>
        /// <param name="StrIP">掃描的IP</param>
        /// <returns></returns>
        public static string GetIPPingValue(string StrIP)
        {

            try
            {
                //ping伺服器是否連線
                System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
                System.Net.NetworkInformation.PingOptions option = new System.Net.NetworkInformation.PingOptions();
                //定義方法如何進行發送（定義時間）
                option.DontFragment = true;
                //定義發送資料
                string data = "aa";
                //定義發送緩衝器
                byte[] buffer = Encoding.ASCII.GetBytes(data);
                //定義超時時間
                int time = 1000;
                System.Net.NetworkInformation.PingReply reply = ping.Send(StrIP, time, buffer, option);
                // The round-trip time is reported whatever the reply status. For a failed ping it
                // is 0, so "0ms" alone does not show that the host replied.
                return reply.RoundtripTime.ToString() + "ms";
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion

    }
}
