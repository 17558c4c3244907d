/*
 * Tests standalone helpers: random codes, a PTZ control frame sent over TCP, and reading, editing
 * and deleting values in an XML file and in the registry. Each test builds its own listener,
 * temporary file or registry key and removes it in finally.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.Win32;
using Pelberia.Ludic.SystemBase;
using Xunit;

namespace SystemBase.Tests
{
	public class NetworkAndFileTests
	{
		[Fact]
		public void ValidCodeGivesUpperCaseLettersAndDigits()
		{
			// Six characters drawn from digits and upper-case letters; a length of 0 gives the
			// empty string.
			string lsCode = ValidCode.GetValidCode(6);
			Assert.Matches("^[0-9A-Z]{6}$", lsCode);
			Assert.Equal("", ValidCode.GetValidCode(0));
		}

		[Fact]
		public async Task PtzFrameReachesTcpListenerAndBadHexIsRefused()
		{
			// The frame string is compared literally, mixed case included; sending it yields one
			// byte per space-separated pair, as the received bytes show.
			string lsFrame = new SocketMessage().GetPTZCtl16Str("200", "02", 5, "00");
			Assert.Equal("57 54 4F 45 f6 02 80 48 05 00 4f", lsFrame);

			// Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
			TcpListener loListener = new TcpListener(IPAddress.Loopback, 0);
			loListener.Start();
			try
			{
				string lsPort = ((IPEndPoint)loListener.LocalEndpoint).Port.ToString();
				// Accepting runs on another task so the listener is waiting while SendMSG
				// connects; ReadAll returns only once the sender closes its end.
				Task<byte[]> loReceived = Task.Run(() => ReadAll(loListener.AcceptTcpClient()));
				new SocketManager().SendMSG("127.0.0.1", lsPort, lsFrame);
				Assert.Equal(new byte[] { 0x57, 0x54, 0x4F, 0x45, 0xF6, 0x02, 0x80, 0x48, 0x05, 0x00, 0x4F }, await loReceived);

				Task<byte[]> loRefused = Task.Run(() => ReadAll(loListener.AcceptTcpClient()));
				// A pair that is not hex makes SendMSG throw with its conversion-failure message.
				Exception loError = Assert.Throws<Exception>(() => new SocketManager().SendMSG("127.0.0.1", lsPort, "57 5G"));
				Assert.Equal("消息转换失败！", loError.Message);
			}
			finally
			{
				loListener.Stop();
			}
		}

		private static byte[] ReadAll(TcpClient poClient)
		{
			using (poClient)
			using (MemoryStream loBuffer = new MemoryStream())
			{
				poClient.GetStream().CopyTo(loBuffer);
				return loBuffer.ToArray();
			}
		}

		[Fact]
		public void XmlNodesAreEditedReadAndDeleted()
		{
			// A unique name in the temp folder keeps runs apart; the comment node before ip is
			// part of the test data.
			string lsPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
			File.WriteAllText(lsPath, "<config><server><!-- main --><ip>10.0.0.1</ip><port>80</port></server></config>");
			try
			{
				XMLControl loXml = new XMLControl();
				Assert.True(loXml.EditXML(lsPath, "/config/server/ip", "127.0.0.1"));
				Assert.Equal("127.0.0.1", loXml.ReadXMLNoteValue(lsPath, "/config/server", "ip"));
				// A missing path gives the empty string on read and false on edit.
				Assert.Equal("", loXml.ReadXMLNoteValue(lsPath, "/config/none", "ip"));
				Assert.False(loXml.EditXML(lsPath, "/config/none", "x"));
				Assert.True(loXml.DelXMLNotes(lsPath, "/config/server/port"));
				Assert.Equal("", loXml.ReadXMLNoteValue(lsPath, "/config/server", "port"));
			}
			finally
			{
				File.Delete(lsPath);
			}
		}

		[Fact]
		public void RegistryValueIsWrittenReadAndKeyDeleted()
		{
			// Mono keeps registry key names in lower case.
			string lsKey = "systembasetest" + Guid.NewGuid().ToString("N");
			// The key is created with a child subkey so DeleteRegist has a subkey to remove.
			Registry.CurrentUser.CreateSubKey("software\\" + lsKey + "\\child").Close();
			RegeditControl loReg = new RegeditControl();
			// RegeditControl takes the hive name and forward slashes as its path.
			string lsPath = "HKEY_CURRENT_USER/software/" + lsKey;
			try
			{
				Assert.True(loReg.SetRegistData(lsPath, "Server", "127.0.0.1"));
				Assert.Equal("127.0.0.1", loReg.GetRegistData(lsPath, "Server"));
				Assert.Equal("", loReg.GetRegistData(lsPath, "missing"));
				// DeleteRegist returns text: one string for a name with nothing to delete, another
				// once the child key is removed.
				Assert.Equal("没有键值", loReg.DeleteRegist(lsPath, "missing"));
				Assert.Equal("删除成功", loReg.DeleteRegist(lsPath, "child"));
			}
			finally
			{
				// Passing false lets the cleanup pass even if the key is already gone.
				Registry.CurrentUser.DeleteSubKeyTree("software\\" + lsKey, false);
			}
		}
	}
}
